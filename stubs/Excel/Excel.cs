// Stand-in for Excel's object model (Microsoft.Office.Interop.Excel): the members that the add-in, its
// ribbon and ExcelHost call, over one workbook kept in a JSON file that a user can edit by hand.
// Where the add-in relies on Excel's behaviour it is kept: values are read back as Excel stores them
// (numbers as double, a DateTime as its OLE Automation date, in a date format where the cell had
// none), and Text is the value as the cell shows it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlReferenceStyle
    {
        xlA1 = 1,
        xlR1C1 = -4150
    }

    /// <summary>
    /// Excel with one open workbook, its first sheet active.
    /// </summary>
    public class Application
    {
        /// <summary>
        /// Opens the workbook saved at path, or a new one-sheet workbook that will be saved there.
        /// </summary>
        public Application(string path)
        {
            ActiveWorkbook = File.Exists(path)
                ? JsonConvert.DeserializeObject<Workbook>(File.ReadAllText(path))
                : new Workbook { Sheets = { new Worksheet { Name = "Sheet1" } } };
            ActiveWorkbook.Path = path;
            ActiveWorkbook.Application = this;
            ActiveWorkbook.Sheets.ForEach(sheet => sheet.Workbook = ActiveWorkbook);
            ActiveSheet.get_Range("A1").Select();
        }

        public Workbook ActiveWorkbook { get; }
        public Worksheet ActiveSheet => ActiveWorkbook.Sheets[0];
        public object Selection { get; internal set; }
        public Range ActiveCell { get; internal set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class Workbook
    {
        [JsonProperty]
        internal List<Worksheet> Sheets = new List<Worksheet>();

        [JsonProperty]
        public List<WorkbookConnection> Connections { get; } = new List<WorkbookConnection>();

        internal string Path;
        internal Application Application;

        public void Save()
        {
            File.WriteAllText(Path, JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }

    public class WorkbookConnection
    {
        public string Name { get; set; }
        public OLEDBConnection OLEDBConnection { get; set; }
    }

    public class OLEDBConnection
    {
        /// <summary>
        /// The provider's connection string behind Excel's "OLEDB;" prefix.
        /// </summary>
        public object Connection { get; set; }
        public object CommandText { get; set; }
    }

    /// <summary>
    /// A sheet: cell values, comments and number formats by address, sheet-level names and custom
    /// properties. Column widths and hidden columns live only while the workbook is open.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Worksheet
    {
        internal const double StandardWidth = 8.43;

        [JsonProperty]
        public string Name { get; internal set; }

        [JsonProperty("Cells")]
        internal Dictionary<string, object> Values = new Dictionary<string, object>();

        [JsonProperty]
        internal Dictionary<string, string> Comments = new Dictionary<string, string>();

        [JsonProperty]
        internal Dictionary<string, string> NumberFormats = new Dictionary<string, string>();

        [JsonProperty("Names")]
        internal Dictionary<string, string> NameAddresses = new Dictionary<string, string>();

        [JsonProperty("Properties")]
        internal Dictionary<string, string> PropertyValues = new Dictionary<string, string>();

        internal Dictionary<int, double> Widths = new Dictionary<int, double>();
        internal HashSet<int> HiddenColumns = new HashSet<int>();
        internal Workbook Workbook;

        public Range Cells => new Range(this, 1, 1, 1048576, 16384);
        public Names Names => new Names(this);
        public CustomProperties CustomProperties => new CustomProperties(this);

        /// <summary>
        /// The range at an A1 address such as "B2" or "A1:E1".
        /// </summary>
        public Range get_Range(object Cell1)
        {
            var corners = Cell1.ToString().Split(':').Select(Range.ParseCell).ToList();
            return new Range(this, corners[0].Item1, corners[0].Item2, corners.Last().Item1, corners.Last().Item2);
        }

        /// <summary>
        /// From A1 to the last row and the last column that hold a value.
        /// </summary>
        public Range UsedRange
        {
            get
            {
                var cells = Values.Keys.Select(Range.ParseCell).ToList();
                return new Range(this, 1, 1, cells.Select(c => c.Item1).DefaultIfEmpty(1).Max(), cells.Select(c => c.Item2).DefaultIfEmpty(1).Max());
            }
        }
    }

    public class Range
    {
        readonly Worksheet _sheet;
        readonly int _lastRow, _lastColumn;

        internal Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
        {
            _sheet = sheet;
            Row = row;
            Column = column;
            _lastRow = lastRow;
            _lastColumn = lastColumn;
        }

        public Worksheet Worksheet => _sheet;
        public int Row { get; }
        public int Column { get; }

        /// <summary>
        /// The cell at a row and column counted from this range's first cell, from 1.
        /// </summary>
        public Range this[int RowIndex, int ColumnIndex] => new Range(_sheet, Row + RowIndex - 1, Column + ColumnIndex - 1, Row + RowIndex - 1, Column + ColumnIndex - 1);

        public IEnumerable<Range> Rows => Enumerable.Range(Row, _lastRow - Row + 1).Select(r => new Range(_sheet, r, Column, r, _lastColumn));

        public IEnumerable<Range> Columns => Enumerable.Range(Column, _lastColumn - Column + 1).Select(c => new Range(_sheet, Row, c, _lastRow, c));

        public Range EntireColumn => new Range(_sheet, 1, Column, 1048576, _lastColumn);

        string Key => ColumnLetters(Column) + Row;

        /// <summary>
        /// The value of the first cell, as Excel stores it: text, a double or a bool; null when empty.
        /// </summary>
        public object Value2
        {
            get
            {
                _sheet.Values.TryGetValue(Key, out var value);
                return value is long number ? (double)number : value;
            }
            set
            {
                if (value is DateTime date)
                {
                    value = date.ToOADate();
                    NumberFormat = NumberFormat.Equals("General") ? "m/d/yyyy" : NumberFormat;
                }
                else if (value is int || value is long || value is short || value is decimal || value is float)
                {
                    value = Convert.ToDouble(value);
                }
                if (value == null || value as string == "")
                {
                    _sheet.Values.Remove(Key);
                }
                else
                {
                    _sheet.Values[Key] = value;
                }
            }
        }

        public object NumberFormat
        {
            get => _sheet.NumberFormats.TryGetValue(Key, out var format) ? format : "General";
            set => _sheet.NumberFormats[Key] = value.ToString();
        }

        /// <summary>
        /// The first cell as it shows: a number through its date format, if it has one.
        /// </summary>
        public object Text
        {
            get
            {
                var value = Value2;
                var format = NumberFormat.ToString();
                if (value is double number)
                {
                    return format.Contains("y")
                        ? DateTime.FromOADate(number).ToString(format.Replace('m', 'M'), CultureInfo.InvariantCulture)
                        : number.ToString(CultureInfo.CurrentCulture);
                }
                return value?.ToString() ?? "";
            }
        }

        public Comment Comment => _sheet.Comments.TryGetValue(Key, out var text) ? new Comment(text) : null;

        public Comment AddComment(string Text)
        {
            _sheet.Comments[Key] = Text;
            return Comment;
        }

        public void ClearComments()
        {
            _sheet.Comments.Remove(Key);
        }

        /// <summary>
        /// Whether the first column is hidden; setting it hides or shows every column of the range.
        /// </summary>
        public object Hidden
        {
            get => _sheet.HiddenColumns.Contains(Column);
            set
            {
                foreach (var column in Enumerable.Range(Column, _lastColumn - Column + 1))
                {
                    if ((bool)value) { _sheet.HiddenColumns.Add(column); } else { _sheet.HiddenColumns.Remove(column); }
                }
            }
        }

        /// <summary>
        /// The width of the first column in characters; setting it sets every column of the range.
        /// </summary>
        public object ColumnWidth
        {
            get => _sheet.Widths.TryGetValue(Column, out var width) ? width : Worksheet.StandardWidth;
            set
            {
                foreach (var column in Enumerable.Range(Column, _lastColumn - Column + 1))
                {
                    _sheet.Widths[column] = Convert.ToDouble(value);
                }
            }
        }

        /// <summary>
        /// Widens or narrows each column of the range to its longest shown value.
        /// </summary>
        public object AutoFit()
        {
            foreach (var column in Columns)
            {
                var lengths = _sheet.Values.Keys.Select(ParseCell).Where(c => c.Item2 == column.Column)
                    .Select(c => _sheet.Cells[c.Item1, c.Item2].Text.ToString().Length).ToList();
                if (lengths.Count > 0)
                {
                    column.ColumnWidth = lengths.Max() + 1.0;
                }
            }
            return true;
        }

        public string Address => get_Address();

        public string get_Address(object RowAbsolute = null, object ColumnAbsolute = null, XlReferenceStyle ReferenceStyle = XlReferenceStyle.xlA1, object External = null, object RelativeTo = null)
        {
            var first = "$" + ColumnLetters(Column) + "$" + Row;
            return Row == _lastRow && Column == _lastColumn ? first : first + ":$" + ColumnLetters(_lastColumn) + "$" + _lastRow;
        }

        /// <summary>
        /// Makes the range the selection and its first cell the active cell.
        /// </summary>
        public void Select()
        {
            var application = _sheet.Workbook.Application;
            application.Selection = this;
            application.ActiveCell = this[1, 1];
        }

        internal static Tuple<int, int> ParseCell(string address)
        {
            var match = Regex.Match(address.ToUpperInvariant(), @"^\$?([A-Z]+)\$?(\d+)$");
            if (!match.Success)
            {
                throw new ArgumentException("Not a cell address: " + address);
            }
            var column = match.Groups[1].Value.Aggregate(0, (sum, letter) => sum * 26 + letter - 'A' + 1);
            return Tuple.Create(int.Parse(match.Groups[2].Value), column);
        }

        static string ColumnLetters(int column)
        {
            var letters = "";
            for (; column > 0; column = (column - 1) / 26)
            {
                letters = (char)('A' + (column - 1) % 26) + letters;
            }
            return letters;
        }
    }

    public class Comment
    {
        readonly string _text;

        internal Comment(string text)
        {
            _text = text;
        }

        public string Text()
        {
            return _text;
        }
    }

    /// <summary>
    /// A sheet-level name; like Excel, its Name carries the sheet's name in front, e.g. "Sheet1!Header".
    /// </summary>
    public interface Name
    {
        string Name { get; }
        Range RefersToRange { get; }
    }

    /// <summary>
    /// The sheet-level names of a sheet.
    /// </summary>
    public class Names : IEnumerable
    {
        readonly Worksheet _sheet;

        internal Names(Worksheet sheet)
        {
            _sheet = sheet;
        }

        /// <summary>
        /// Names a range, replacing what the name referred to before.
        /// </summary>
        public Name Add(string Name, object RefersTo)
        {
            _sheet.NameAddresses[Name] = ((Range)RefersTo).get_Address().Replace("$", "");
            return new SheetName(_sheet, Name);
        }

        public IEnumerator GetEnumerator()
        {
            return _sheet.NameAddresses.Keys.Select(name => new SheetName(_sheet, name)).ToList().GetEnumerator();
        }

        class SheetName : Name
        {
            readonly Worksheet _sheet;
            readonly string _name;

            internal SheetName(Worksheet sheet, string name)
            {
                _sheet = sheet;
                _name = name;
            }

            public string Name => _sheet.Name + "!" + _name;
            public Range RefersToRange => _sheet.get_Range(_sheet.NameAddresses[_name]);
        }
    }

    /// <summary>
    /// Text values that a sheet keeps under a name.
    /// </summary>
    public class CustomProperties : IEnumerable
    {
        readonly Worksheet _sheet;

        internal CustomProperties(Worksheet sheet)
        {
            _sheet = sheet;
        }

        public CustomProperty Add(string Name, object Value)
        {
            _sheet.PropertyValues[Name] = Value.ToString();
            return new CustomProperty(_sheet, Name);
        }

        public IEnumerator GetEnumerator()
        {
            return _sheet.PropertyValues.Keys.Select(name => new CustomProperty(_sheet, name)).ToList().GetEnumerator();
        }
    }

    public class CustomProperty
    {
        readonly Worksheet _sheet;

        internal CustomProperty(Worksheet sheet, string name)
        {
            _sheet = sheet;
            Name = name;
        }

        public string Name { get; }

        public object Value
        {
            get => _sheet.PropertyValues[Name];
            set => _sheet.PropertyValues[Name] = value.ToString();
        }
    }
}
