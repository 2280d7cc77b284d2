/*
 * Builds the Assemble ribbon tab. Its buttons edit settings kept with the active worksheet and
 * start the report and update jobs. Every click goes through Run, so an exception reaches the user
 * as a message box instead of escaping into Excel. The connection is stored as JSON in a worksheet
 * custom property, the report header as a sheet-level name over the selected cells, and each
 * column's mapping as JSON in the comment of its header cell. GetAssembleConnection,
 * FindWorkSheetName and GetExceptionMessage are internal so the report jobs and tests read those
 * settings back from the same active sheet.
 */
using System;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

namespace AssembleExcelAddIn
{
    /// <summary>
    /// The Assemble tab: a button for each job, and the helpers that reach the active sheet's report
    /// settings.
    /// </summary>
    public class RibbonAssemble : RibbonBase
    {
        /// <summary>
        /// Key of the custom property holding the connection JSON; EditConnection writes it and
        /// GetAssembleConnection reads it, so both must use this one name.
        /// </summary>
        private const string _ConnectionName = "AssembleConnection";
        /// <summary>
        /// Sheet-level name that the Report Header button puts over the selection and that
        /// FindWorkSheetName looks up.
        /// </summary>
        private const string _ReportHeaderName = "AssembleReportHeader";

        /// <summary>
        /// The buttons are internal fields, and the tests reach them and call PerformClick on them
        /// directly.
        /// </summary>
        internal RibbonButton buttonConnection = new RibbonButton { Label = "Connection" };
        internal RibbonButton buttonReportHeader = new RibbonButton { Label = "Report Header" };
        internal RibbonButton buttonMapColumn = new RibbonButton { Label = "Map Column" };
        internal RibbonButton buttonRunReport = new RibbonButton { Label = "Run Report" };
        internal RibbonButton buttonUpdateAssemble = new RibbonButton { Label = "Update Assemble" };

        public RibbonAssemble()
        {
            buttonConnection.Click += (sender, e) => Run(EditConnection);
            // The selection is read at click time, so the header cells must be selected before the
            // button is pressed; the name is added through the active sheet's Names, which scopes
            // it to that sheet.
            buttonReportHeader.Click += (sender, e) => Run(() => ActiveSheet.Names.Add(_ReportHeaderName, Globals.ThisAddIn.Application.Selection));
            buttonMapColumn.Click += (sender, e) => Run(MapColumn);
            // A new processor is built inside the handler, so each click starts from a fresh
            // instance.
            buttonRunReport.Click += (sender, e) => Run(new ReportDataProcessor().Process);
            buttonUpdateAssemble.Click += (sender, e) => Run(new UpdateDataProcessor().Process);
        }

        /// <summary>
        /// The cast is needed because the interop ActiveSheet is typed as object; a chart sheet
        /// being active makes it throw, and Run reports that.
        /// </summary>
        private static Excel.Worksheet ActiveSheet => (Excel.Worksheet)Globals.ThisAddIn.Application.ActiveSheet;

        /// <summary>
        /// Shows a failure to the user rather than throwing it at Excel.
        /// </summary>
        private static void Run(Action action)
        {
            // Nothing is rethrown: a failed job ends in one error dialog and leaves the sheet as
            // the action left it.
            try
            {
                action();
            }
            catch (Exception exc)
            {
                // GetExceptionMessage peels off AggregateException layers so the dialog shows the
                // underlying cause.
                MessageBox.Show(GetExceptionMessage(exc), "Error Occurred", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static void EditConnection()
        {
            using (var form = new FormAssembleConnection())
            {
                // The dialog is prefilled with the connection already saved on this sheet; on a
                // sheet without one the form keeps its defaults.
                var connection = GetAssembleConnection(_ConnectionName);
                if (connection != null)
                {
                    form.SetAssembleConnection(connection);
                }
                // Cancelling leaves the stored property untouched.
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                // The JSON is written so that GetAssembleConnection can deserialize it back into
                // the same type.
                var json = new JavaScriptSerializer().Serialize(form.GetAssembleConnection());
                // An existing property is overwritten in place so FindCustomProperty, which
                // returns the first match, always sees the latest JSON.
                var property = FindCustomProperty(_ConnectionName);
                if (property == null)
                {
                    ActiveSheet.CustomProperties.Add(_ConnectionName, json);
                }
                else
                {
                    property.Value = json;
                }
            }
        }

        /// <summary>
        /// Edits the mapping that the active cell's comment holds as JSON.
        /// </summary>
        private static void MapColumn()
        {
            // The mapping belongs to whichever cell is active, normally the column's header cell,
            // and that cell's text is shown as the column name.
            var cell = Globals.ThisAddIn.Application.ActiveCell;
            var serializer = new JavaScriptSerializer();
            using (var form = new FormMapColumn())
            {
                form.SetColumnName(cell.Text.ToString());
                if (cell.Comment != null)
                {
                    // A comment that is not valid JSON makes Deserialize throw, and Run shows that
                    // as an error.
                    form.SetColumnMapping(serializer.Deserialize<ColumnMappings>(cell.Comment.Text()));
                }
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The old comment is cleared first because a cell holds only one comment and
                    // AddComment fails when one is already there.
                    cell.ClearComments();
                    cell.AddComment(serializer.Serialize(form.GetColumnMapping()));
                }
            }
        }

        private static Excel.CustomProperty FindCustomProperty(string name)
        {
            // This is a linear search with an exact, case-sensitive compare, and the first match
            // wins.
            foreach (Excel.CustomProperty property in ActiveSheet.CustomProperties)
            {
                if (property.Name == name)
                {
                    return property;
                }
            }
            return null;
        }

        /// <summary>
        /// The connection saved with the active sheet under that name, or null.
        /// </summary>
        internal static AssembleConnection GetAssembleConnection(string name)
        {
            var property = FindCustomProperty(name);
            // Value comes back as an object, so it is turned into a string before being
            // deserialized.
            return property == null ? null : new JavaScriptSerializer().Deserialize<AssembleConnection>(property.Value.ToString());
        }

        /// <summary>
        /// The active sheet's sheet-level name, which Excel shows as "Sheet!name", or null.
        /// </summary>
        internal static Excel.Name FindWorkSheetName(string name)
        {
            foreach (Excel.Name sheetName in ActiveSheet.Names)
            {
                // Matching on "!" plus the name skips workbook-level names and longer names with
                // the same ending, e.g. "Sheet1!AssembleReportHeader" matches while
                // "Sheet1!MyAssembleReportHeader" does not.
                if (sheetName.Name.EndsWith("!" + name))
                {
                    return sheetName;
                }
            }
            return null;
        }

        /// <summary>
        /// The message a user should read: the innermost cause of the AggregateExceptions that
        /// blocking on a task wraps around a failure.
        /// </summary>
        internal static string GetExceptionMessage(Exception exception)
        {
            // Only AggregateException layers are stripped. For example, an AggregateException
            // around an InvalidOperationException with message "x" gives "x", while another
            // exception type with an inner one keeps its own message. An AggregateException with
            // no inner exception shows its own message.
            while (exception is AggregateException && exception.InnerException != null)
            {
                exception = exception.InnerException;
            }
            return exception.Message;
        }
    }
}
