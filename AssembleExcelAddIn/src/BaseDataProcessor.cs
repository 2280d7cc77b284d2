/*
 * Pulls rows from the Assemble grid and merges them into the worksheet below a named report
 * header, with subclasses supplying the actual cell writes and calculations. Process reads column
 * mappings from JSON stored in header-cell comments and checks that exactly one key column exists.
 * It then fetches and filters grid rows into a dictionary keyed by the key column's text and walks
 * the existing sheet rows downward from the header. Matched rows are updated and removed from the
 * dictionary, unmatched rows are marked deleted, and the leftovers go to ProcessNewData. Updates
 * are flushed after the walk, and PostProcessReport runs in a finally block whenever cell
 * preparation is on.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Assemble.Public.Data.Grid;
using Assemble.Public.Data.Projects;
using AssembleExcelAddIn.Models;
using Excel = Microsoft.Office.Interop.Excel;

namespace AssembleExcelAddIn {
    abstract class BaseDataProcessor : IDataProcessor {

        protected abstract void ProcessConnectionData(Excel.Range hdrRange);

        /// <summary>
        /// Receives both the new mapped row and the row already on the sheet, so a subclass can
        /// derive values from the two.
        /// </summary>
        protected abstract void PerformRowCalcs(List<object> newRow, List<object> existingRow, List<ColumnMappingEx> cms);

        /// <summary>
        /// Called with the header's first column as col when a sheet key no longer appears in the
        /// fetched data.
        /// </summary>
        protected abstract void SetDateDeleted(List<ColumnMappingEx> cms, int row, int col, Excel.Range hdrRng);

        protected abstract void ValidateProcessorSpecificAssembleMappings(List<ColumnMappingEx> cms);

        protected abstract bool IsValidProcessorColumn(ColumnMappingEx cm);

        /// <summary>
        /// Runs before the mapped row is stored under key, so a subclass can still read an earlier
        /// row that had the same key in results.
        /// </summary>
        protected abstract void PerformCalcs(List<ColumnMappingEx> cms, Dictionary<string, List<object>> results, List<object> mappedRow, string key);

        protected abstract void SetAssembleUpdateIndex(string key, Dictionary<string, string> cleanRow);

        /// <summary>
        /// insertMode is false when called from UpdateReportData for a row that already exists on
        /// the sheet.
        /// </summary>
        protected abstract void ProcessRow(List<object> sourceData, Excel.Range hdrRng, int row, List<ColumnMappingEx> cms, string keyValue, bool insertMode);

        /// <summary>
        /// Receives only keys that matched no sheet row, plus the first blank row below the
        /// existing data.
        /// </summary>
        protected abstract int ProcessNewData(List<ColumnMappingEx> cms, Dictionary<string, List<object>> sourceData, Excel.Range hdrRng, int row);

        protected abstract void PerformUpdates();

        protected abstract void ValidateUserAuthorized();

        protected abstract void PreProcessReport(Excel.Range hdrRange);

        protected abstract void PostProcessReport();

        /// <summary>
        /// Order matters: the connection must be set before mappings are read, because mapping
        /// lookup already queries Assemble properties.
        /// </summary>
        public void Process() {
            AssembleData.SetConnection(RibbonAssemble.GetAssembleConnection("AssembleConnection"));
            var name = RibbonAssemble.FindWorkSheetName("AssembleReportHeader");
            if (name == null) {
                MessageBox.Show("There is no Report Header defined in this Sheet. Please configure a Report Header and Column Mappings or switch to a Sheet with a report configured.", "Incomplete report configuration.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            var cms = GetColumnMappings("Assemble Connection", name.RefersToRange);
            if (cms == null) {
                return;
            }
            try {
                // The matching finally block runs PostProcessReport even when validation or
                // fetching throws, so a prepared sheet is always post-processed.
                if (ThisAddIn.PrepareCellsForUpdate) {
                    PreProcessReport(name.RefersToRange);
                }
                ValidateAssembleMappings(cms);
                ValidateProcessorSpecificAssembleMappings(cms);
                // Running the async fetch through Task.Run and blocking on Result keeps its
                // continuations off the Excel UI thread's context; any failure arrives wrapped in
                // an AggregateException.
                var sourceData = Task.Run(() => GetAssembleDataAsync(cms)).Result;
                ProcessReportData(cms, sourceData);
                PerformUpdates();
                ProcessConnectionData(name.RefersToRange);
            } finally {
                if (ThisAddIn.PrepareCellsForUpdate) {
                    PostProcessReport();
                }
            }
        }

        /// <summary>
        /// Returns null rather than an empty list when no header column qualifies, and Process then
        /// stops without a message. ColumnPosn counts only kept columns, so it indexes the mapped
        /// row; ColumnOffset is the sheet distance, e.g. a header starting at column C (3) with a
        /// mapped column in E (5) gives offset 2.
        /// </summary>
        internal List<ColumnMappingEx> GetColumnMappings(string connectionName, Excel.Range hdrRange) {
            List<ColumnMappingEx> cms = null;
            var properties = Task.Run(() => AssembleData.GetAssembleIdToPropertiesDictAsync()).Result;
            var position = 0;
            foreach (Excel.Range col in hdrRange.Columns) {
                var cm = GetColumnMappings(connectionName, col, properties);
                if (cm != null && IsValidProcessorColumn(cm)) {
                    if (cms == null) {
                        cms = new List<ColumnMappingEx>();
                    }
                    cm.ColumnPosn = position++;
                    cm.ColumnOffset = col.Column - hdrRange.Column;
                    cms.Add(cm);
                }
            }
            return cms;
        }

        /// <summary>
        /// A header cell without a comment, or whose JSON has no entry for connectionName, is not a
        /// mapped column. Invalid JSON makes the serializer throw ArgumentException, which is
        /// logged, and the column is skipped; AssembleReportException is not caught and aborts the
        /// run.
        /// </summary>
        static ColumnMappingEx GetColumnMappings(string connectionName, Excel.Range rng, Dictionary<string, Property> props) {
            if (rng.Comment == null) {
                return null;
            }
            try {
                var serializer = new JavaScriptSerializer();
                var cmJson = rng.Comment.Text();
                ColumnMappings mapping = serializer.Deserialize<ColumnMappings>(cmJson);
                if (!mapping.Mapping.ContainsKey(connectionName)) {
                    return null;
                }
                Property updateProperty = null;
                // A blank UpdatePropertyId leaves updateProperty null; a non-blank id that is not
                // a known property aborts the whole report.
                if (!String.IsNullOrWhiteSpace(mapping.UpdatePropertyId) && !props.TryGetValue(mapping.UpdatePropertyId, out updateProperty)) {
                    throw new AssembleReportException(String.Format("Update Assemble Property {0} not found for Column {1}.", mapping.UpdatePropertyId, rng.Value2?.ToString()));
                }
                return new ColumnMappingEx(mapping.Mapping[connectionName], mapping.Type, rng.Value2.ToString(), updateProperty);
            } catch (ArgumentException e) {
                _logger.Error(e);
                return null;
            }
        }

        /// <summary>
        /// Later code picks the key column with Single and Find, so exactly one mapping marked
        /// IsKey must exist.
        /// </summary>
        void ValidateAssembleMappings(List<ColumnMappingEx> cms) {
            if (cms == null) {
                throw new Exception("No assemble mappings found.");
            }
            if (cms.FindAll(c => c.IsKey == true).Count > 1) {
                throw new AssembleReportException("More then one Key column defined. Please reconfigure mappings to use one.");
            }
            if (cms.FindAll(c => c.IsKey == true).Count == 0) {
                throw new AssembleReportException("No Key column has been defined. Please map a key column.");
            }
        }

        /// <summary>
        /// Authorization is checked before any data is fetched. Rows with a blank key are dropped.
        /// When two grid rows share a key, the later one replaces the earlier one in results after
        /// PerformCalcs has seen both.
        /// </summary>
        async Task<Dictionary<string, List<object>>> GetAssembleDataAsync(List<ColumnMappingEx> cms) {
            var results = new Dictionary<string, List<object>>();
            ValidateUserAuthorized();
            var props = await GetAddPropsAsync(cms);
            var grd = await AssembleData.GetGridDataAsynch(props);
            foreach (Dictionary<string, string> databaseRow in grd.Rows) {
                var row = AssembleData.GetRowWithCleanNames(databaseRow);
                if (RowPassesFilters(row, cms)) {
                    var mappedRow = GetMappedRow(row, cms);
                    var key = cms.Single(cm => cm.IsKey).ColumnPosn;
                    var keyValue = mappedRow[key];
                    if (!String.IsNullOrWhiteSpace(keyValue.ToString())) {
                        PerformCalcs(cms, results, mappedRow, keyValue.ToString());
                        results[keyValue.ToString()] = mappedRow;
                        SetAssembleUpdateIndex(keyValue.ToString(), row);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Only non-update mappings ask for data, one FederatedColumn per source column in mapping
        /// order; the same property is added again if several columns use it.
        /// </summary>
        protected async Task<List<FederatedColumn>> GetAddPropsAsync(List<ColumnMappingEx> cms) {
            var properties = await AssembleData.GetAssembleIdToPropertiesDictAsync();
            var result = new List<FederatedColumn>();
            foreach (var cm in cms) {
                if (!cm.IsUpdate) {
                    foreach (var col in cm.Columns) {
                        GetAddProps(properties, result, col.PropertyID, cm.ReportColumnName);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Throws when a mapped property id is unknown, naming the report column so the user can
        /// fix that mapping.
        /// </summary>
        static void GetAddProps(Dictionary<string, Property> props, List<FederatedColumn> fcs, string propId, string reportColumnName) {
            Property prop;
            if (!props.TryGetValue(propId, out prop)) {
                throw new AssembleReportException("Assemble Property " + propId + " not found for Column " + reportColumnName + ".");
            }
            var fc = new FederatedColumn {
                Id = prop.Id,
                Type = prop.Type
            };
            fcs.Add(fc);
        }

        /// <summary>
        /// Keys are compared as exact text of the cell's Value2. Removing a matched key is what
        /// keeps ProcessNewData from inserting a row that already exists.
        /// </summary>
        protected void UpdateReportData(Excel.Range keyCell, Dictionary<string, List<object>> sourceData, Excel.Range hdrRng, int row, List<ColumnMappingEx> cms) {
            string cellValue = keyCell.Value2.ToString();
            if (sourceData.ContainsKey(cellValue)) {
                ProcessRow(sourceData[cellValue], hdrRng, row, cms, cellValue, false);
                sourceData.Remove(cellValue);
            } else {
                SetDateDeleted(cms, row, hdrRng.Column, hdrRng);
            }
        }

        /// <summary>
        /// Scans the key column from the row below the header and stops at the first blank key
        /// cell, so an empty row ends the existing data. row then points at that blank row, where
        /// new data begins.
        /// </summary>
        protected void ProcessReportData(List<ColumnMappingEx> cms, Dictionary<string, List<object>> sourceData) {
            var headerRange = RibbonAssemble.FindWorkSheetName("AssembleReportHeader").RefersToRange;
            var row = headerRange.Row;
            var offSet = cms.Find(cm => cm.IsKey == true).ColumnOffset;
            Excel.Range cell = null;
            while (true) {
                // Pre-incrementing row skips the header row itself; the column is the header's
                // first column plus the key mapping's offset.
                cell = headerRange.Worksheet.Cells[++row, (headerRange.Column + offSet)];
                if (String.IsNullOrWhiteSpace(cell.Value2?.ToString())) {
                    break;
                }
                UpdateReportData(cell, sourceData, headerRange, row, cms);
            }
            row = ProcessNewData(cms, sourceData, headerRange, row);
        }

        /// <summary>
        /// Builds one value per mapping in mapping order, so each position matches a mapping's
        /// ColumnPosn.
        /// </summary>
        protected static List<object> GetMappedRow(OleDbDataReader row, List<ColumnMappingEx> cms) {
            var mappedRow = new List<object>();
            foreach (ColumnMappingEx cm in cms) {
                mappedRow.Add(BuildColumnValue(row, cm, false));
            }
            return mappedRow;
        }

        List<object> GetMappedRow(Dictionary<string, string> row, List<ColumnMappingEx> cms) {
            var mappedRow = new List<object>();
            foreach (ColumnMappingEx cm in cms) {
                mappedRow.Add(BuildColumnValue(row, cm, false));
            }
            return mappedRow;
        }

        /// <summary>
        /// Joins the source columns of one mapping, adding the next delimiter only once text has
        /// built up. With delimiters ["-"] and values "", "b", "c", the first empty value adds no
        /// delimiter, giving "b", then "b-c"; once delimiters run out, the remaining values are
        /// joined directly.
        /// </summary>
        static string BuildColumnValue(OleDbDataReader row, ColumnMapping cm, Boolean rawValue) {
            var colValue = "";
            var i = 0;
            foreach (Column column in cm.Columns) {
                if (colValue.Length > 0 && cm.Delimiters.Count > i) {
                    colValue += cm.Delimiters[i++];
                }
                colValue += row[column.PropertyID]?.ToString();
            }
            return BuildColumnValue(cm, rawValue, colValue);
        }

        static string BuildColumnValue(Dictionary<string, string> row, ColumnMapping cm, Boolean rawValue) {
            var colValue = "";
            var i = 0;
            foreach (Column column in cm.Columns) {
                if (colValue.Length > 0 && cm.Delimiters.Count > i) {
                    colValue += cm.Delimiters[i++];
                }
                // The dictionary indexer throws KeyNotFoundException if a property id is missing
                // from the row.
                colValue += row[column.PropertyID];
            }
            return BuildColumnValue(cm, rawValue, colValue);
        }

        /// <summary>
        /// Filters pass rawValue true, so they test the joined text before any replacement. Without
        /// Replace the value is unchanged. Otherwise Pattern is used, or the regex filter
        /// expression; text that does not match becomes "". For example, Pattern "(\d+)-(\d+)" with
        /// Replace "$2" turns "12-34" into "34" and "abc" into "".
        /// </summary>
        static string BuildColumnValue(ColumnMapping cm, Boolean rawValue, string colValue) {
            if (rawValue) {
                return colValue;
            }
            if (String.IsNullOrWhiteSpace(cm.Replace)) {
                return colValue;
            }
            string regExpFindString;
            if (!String.IsNullOrWhiteSpace(cm.Pattern)) {
                regExpFindString = cm.Pattern;
            } else if (cm.FilterType == "Regex Exp. e.g. ^\\w-\\w$" && !String.IsNullOrWhiteSpace(cm.FilterExp)) {
                regExpFindString = cm.FilterExp;
            } else {
                return colValue;
            }
            if (!Regex.IsMatch(colValue, regExpFindString, RegexOptions.IgnoreCase)) {
                return "";
            }
            return Regex.Replace(colValue, regExpFindString, cm.Replace, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Every mapping must pass for the row to be kept; this reader overload has no RowType
        /// check.
        /// </summary>
        protected static Boolean RowPassesFilters(OleDbDataReader row, List<ColumnMappingEx> cms) {
            foreach (var cm in cms) {
                if (!ColumnPassesFilter(row, cm)) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Blank or whitespace-only text fails any filter here before the regex is tried.
        /// </summary>
        static Boolean ColumnPassesFilter(OleDbDataReader row, ColumnMapping cm) {
            if (String.IsNullOrEmpty(cm.FilterType) || cm.FilterType == "None") {
                return true;
            }
            var regexFilter = GetRegexFilter(cm);
            var data = BuildColumnValue(row, cm, true);
            if (String.IsNullOrWhiteSpace(data)) {
                return false;
            }
            if (Regex.IsMatch(data, regexFilter, RegexOptions.IgnoreCase)) {
                return true;
            }
            return false;
        }

        static Boolean RowPassesFilters(Dictionary<string, string> row, List<ColumnMappingEx> cms) {
            // Only rows whose RowType is "instance" are kept; any other row is dropped before the
            // column filters run.
            if (row["RowType"] != "instance") {
                return false;
            }
            foreach (var cm in cms) {
                if (!ColumnPassesFilter(row, cm)) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The raw text is matched even when it is empty, so "Is Empty" accepts a blank value here.
        /// </summary>
        static Boolean ColumnPassesFilter(Dictionary<string, string> row, ColumnMapping cm) {
            if (String.IsNullOrEmpty(cm.FilterType) || cm.FilterType == "None") {
                return true;
            }
            var regexFilter = GetRegexFilter(cm);
            if (Regex.IsMatch(BuildColumnValue(row, cm, true), regexFilter, RegexOptions.IgnoreCase)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// FilterExp is inserted without escaping, so regex symbols in it keep their meaning; e.g.
        /// "Equals" with "a.b" also matches "axb". Callers match case-insensitively, and an unknown
        /// filter type throws.
        /// </summary>
        static string GetRegexFilter(ColumnMapping cm) {
            switch (cm.FilterType) {
                case "Is Not Empty":
                    return ".+";
                case "Is Empty":
                    return "^$";
                case "Contains":
                    return "^.*" + cm.FilterExp + ".*$";
                case "Equals":
                    return "^" + cm.FilterExp + "$";
                case "Starts With":
                    return "^" + cm.FilterExp + ".*$";
                case "Ends With":
                    return "^.*" + cm.FilterExp + "$";
                case "SQL Like e.g %-%":
                    return GetSQLFilterRegex(cm.FilterExp);
                case "Regex Exp. e.g. ^\\w-\\w$":
                    return cm.FilterExp;
                default:
                    throw new AssembleReportException("Unexpected result in filter processing");
            }
        }

        /// <summary>
        /// Turns a SQL LIKE pattern into an anchored regex; e.g. "A_%[^0-9]" becomes
        /// "^A..*[^0-9]$".
        /// </summary>
        static string GetSQLFilterRegex(string filter) {
            //Take the filter pattern, replacing wildcard characters with special characters
            string result = Regex.Replace(filter, @"[%_]" + //Replace the % and _ characters with special values (.* . respectively)
                    @"|\[[^]]*\]" + //Replace character groups, but save for processing later
                    @"|[^%_[]+" +   //Select symbols which are not '%', '_', or '['
                    @"|[\s]*" +     //Select symbols which not part of other patterns and are whitespace
                    ""
                , m => {
                    // Runs of plain text are regex-escaped, and an escaped space or tab is turned
                    // into \s, so "a b" becomes "a\sb".
                    if (m.Value == "%")
                        //Replace the wildcard matching all with a regex expression for matching all
                        return ".*";
                    else if (m.Value == "_")
                        //Replace the wildcard matching single with a regex expression for matching a single
                        return ".";
                    else if (m.Value.StartsWith("[") && m.Value.EndsWith("]")) {
                        //This is the only tricky one, we save the contents to process
                        //Select the part of the pattern between the "[" and the "]"
                        var content = m.Value.Substring(1, m.Value.Length - 2);
                        if (content.StartsWith("^")) {
                            //"[^" at the beginning of a character class is a negation modifier for that class
                            content = content.Substring(1, content.Length - 1);
                            //Create a character class with negation in regex
                            return "[^" + Regex.Escape(content) + "]";
                        } else {
                            //Create a normal character class in regex
                            return "[" + Regex.Escape(content) + "]";
                        }
                    } else
                        return new Regex(@"\\\s|\\t").Replace(Regex.Escape(m.Value), @"\s");
                });

            //Since a sql like pattern should match enter string, place the pattern boundaries
            return "^" + result + "$";
        }

        /// <summary>
        /// Shared by all processors; records mapping JSON that fails to deserialize.
        /// </summary>
        static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
