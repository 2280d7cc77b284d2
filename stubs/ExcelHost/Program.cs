// Does Excel's part for the add-in and no more: opens a workbook, starts the add-in, selects a range,
// clicks one ribbon button, saves the workbook and prints the active sheet.
using System;
using System.Linq;
using System.Reflection;
using AssembleExcelAddIn;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelHost
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: ExcelHost BOOK.json BUTTON [RANGE]");
                return 2;
            }
            // Excel's interop Application is created with no arguments; this host's constructor is
            // given the book file from the command line instead.
            var application = new Excel.Application(args[0]);
            var addIn = new ThisAddIn(application);
            if (args.Length > 2)
            {
                application.ActiveSheet.get_Range(args[2]).Select();
            }
            var button = addIn.CreateRibbonObjects()
                .SelectMany(ribbon => ribbon.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(field => field.FieldType == typeof(RibbonButton))
                    .Select(field => (RibbonButton)field.GetValue(ribbon)))
                .FirstOrDefault(b => string.Equals(b.Label, args[1], StringComparison.OrdinalIgnoreCase));
            if (button == null)
            {
                Console.Error.WriteLine("No ribbon button is labelled " + args[1] + ".");
                return 2;
            }
            button.PerformClick();
            application.ActiveWorkbook.Save();
            foreach (var row in application.ActiveSheet.UsedRange.Rows)
            {
                Console.WriteLine(string.Join("\t", row.Columns.Select(cell => cell.Text)));
            }
            return 0;
        }
    }
}
