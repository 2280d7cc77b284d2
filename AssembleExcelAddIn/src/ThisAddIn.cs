using System.Globalization;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

namespace AssembleExcelAddIn
{
    /// <summary>
    /// The add-in that Excel starts: it keeps the Excel that started it and gives Excel its ribbon.
    /// </summary>
    public partial class ThisAddIn
    {
        public ThisAddIn(Excel.Application application)
        {
            Application = application;
            Globals.ThisAddIn = this;
        }

        internal Excel.Application Application { get; }

        /// <summary>
        /// Unhide and auto-fit the header columns while an update reads them, so that cell.Text shows
        /// whole values rather than #s.
        /// </summary>
        internal static bool PrepareCellsForUpdate { get; set; } = true;

        /// <summary>
        /// The culture that numbers typed in the sheet are read with.
        /// </summary>
        internal static CultureInfo NumberFormatCulture => CultureInfo.CurrentCulture;

        public RibbonBase[] CreateRibbonObjects()
        {
            return new RibbonBase[] { new RibbonAssemble() };
        }
    }

    internal static class Globals
    {
        internal static ThisAddIn ThisAddIn { get; set; }
    }
}
