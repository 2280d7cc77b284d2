using System;
using Excel = Microsoft.Office.Interop.Excel;

namespace AssembleExcelAddIn.Models
{
    /// <summary>
    /// safe short term storage for ListObject column width and hidden status
    /// </summary>
    class HeaderColumnInfo
    {

        #region Private Fields

        private bool _hidden;

        private double _width;

        private Excel.Range _cell;

        #endregion

        #region Constructor

        /// <summary>
        /// Snapshots hidden state and width at construction, so create this before
        /// PrepareForUpdate. The casts expect one header cell and throw if the range reports a
        /// mixed value.
        /// </summary>
        internal HeaderColumnInfo(Excel.Range headerCell)
        {
            this._cell = headerCell;
            this._hidden = (bool)headerCell.Hidden;
            this._width = (double)headerCell.ColumnWidth;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Unhides the whole column and auto-fits it. The original state stays in the fields until
        /// Restore.
        /// </summary>
        internal void PrepareForUpdate()
        {
            this._cell.EntireColumn.Hidden = false; //must be visible for AutoFit to work
            this._cell.EntireColumn.AutoFit();
        }

        /// <summary>
        /// Puts back the hidden state and width captured at construction, undoing PrepareForUpdate.
        /// </summary>
        internal void Restore()
        {
            this._cell.EntireColumn.Hidden = this._hidden;
            this._cell.EntireColumn.ColumnWidth = this._width;
        }

        #endregion

    }
}
