/*
 * Builds report rows on a worksheet from the workbook's OLE DB connections. Each connection whose
 * columns map onto the header range is queried, and the rows that pass the filters are grouped by
 * the mapped key column. Each column is aggregated per key: a row count, a numeric sum, a set of
 * distinct values, the first non-empty value, or simply the latest value. The results dictionary
 * holds a running aggregate per key: every new row for a key is combined with the stored row and
 * then replaces it. The grouped rows are then written into cells. That step handles the built-in
 * date columns, joins sets with commas and stores recognised date strings as Excel serial dates.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;
using System.Linq;
using System.Data.OleDb;
using System;
using System.Text.RegularExpressions;

namespace AssembleExcelAddIn
{
    class ReportDataProcessor : BaseDataProcessor
    {
        protected override void ProcessConnectionData(Range hdrRange)
        {
            foreach (WorkbookConnection wbc in Globals.ThisAddIn.Application.ActiveWorkbook.Connections)
            {
                List<ColumnMappingEx> cms;
                // Connections for which no column mappings come back are skipped entirely, so only
                // mapped connections are queried.
                if ((cms = GetColumnMappings(wbc.Name, hdrRange)) != null)
                {
                    var results = GetConnectionData(cms, wbc);
                    ProcessReportData(cms, results);
                }
            }
        }

        protected override void SetDateDeleted(List<ColumnMappingEx> cms, int row, int col, Range hdrRng)
        {
            // Only rows that already carry a Date Created value get stamped, and an existing Date
            // Deleted value is kept rather than overwritten.
            var cm = cms.FirstOrDefault(c => c.BuiltIn.Type == "Date Created");
            if (cm == null)
                return;

            Range rngKey = hdrRng.Worksheet.Cells[row, hdrRng.Column + cm.ColumnOffset];
            if (string.IsNullOrWhiteSpace(rngKey.Value2?.ToString()))
                return;

            cm = cms.FirstOrDefault(c => c.BuiltIn.Type == "Date Deleted");
            if (cm == null)
                return;

            Range rngDelete = hdrRng.Worksheet.Cells[row, hdrRng.Column + cm.ColumnOffset];
            if (string.IsNullOrWhiteSpace(rngDelete.Value2?.ToString()))
                rngDelete.Value2 = DateTime.Today;
        }

        private Dictionary<string, List<object>> GetConnectionData(List<ColumnMappingEx> cms, WorkbookConnection wbc)
        {
            Dictionary<string, List<object>> results = new Dictionary<string, List<object>>();

            // Drops the six-character prefix Excel stores ahead of the OLE DB provider string. The
            // command text is bracket-quoted, with any ']' doubled, so it is queried as a single
            // table name.
            using (OleDbConnection oleCnn = new OleDbConnection(wbc.OLEDBConnection.Connection.ToString().Substring(6)))
            using (OleDbCommand cmd = new OleDbCommand(string.Format("select * from [{0}]", wbc.OLEDBConnection.CommandText.ToString().Replace("]", "]]")), oleCnn))
            {
                oleCnn.Open();
                OleDbDataReader rdr = cmd.ExecuteReader();
                // SingleOrDefault throws if more than one mapping is flagged as the key.
                ColumnMappingEx keyCm = cms.SingleOrDefault(cm => cm.IsKey);
                while (rdr.Read())
                {
                    if (RowPassesFilters(rdr, cms))
                    {
                        var mappedRow = GetMappedRow(rdr, cms);
                        // The missing-key error is raised only once a row passes the filters, so a
                        // source with no qualifying rows returns an empty result without
                        // complaint.
                        if (keyCm == null)
                        {
                            string columnNames = "";
                            cms.ForEach(cm => columnNames += "[" + cm.ReportColumnName + "]");
                            throw new AssembleReportException("Key field not mapped for Connection " + wbc.Name + ". Either map key field or clear mappings for columns " + columnNames + ".");
                        }
                        string key = mappedRow[keyCm.ColumnPosn].ToString();

                        // A later row with the same key is folded into the stored aggregate, and
                        // then becomes the stored row itself.
                        if (results.ContainsKey(key))
                            PerformRowCalcs(mappedRow, results[key], cms);
                        else
                            PerformRowCalcs(mappedRow, null, cms);

                        results[key] = mappedRow;
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Applies each column's calculation in turn. A null existingRow marks the first row seen
        /// for a key.
        /// </summary>
        protected override void PerformRowCalcs(List<object> newRow, List<object> existingRow, List<ColumnMappingEx> cms)
        {
            foreach (ColumnMappingEx cm in cms)
            {
                PerformRowCalcs(newRow, existingRow, cm);
            }
        }

        private static void PerformRowCalcs(List<object> newRow, List<object> existingRow, ColumnMappingEx cm)
        {
            switch (cm.BuiltIn.Type)
            {
                // Count ignores the source value. For example, three rows with key A yield 1, then
                // 2, then 3.
                case "Count":
                    if (existingRow != null)
                    {
                        newRow[cm.ColumnPosn] = ((int)existingRow[cm.ColumnPosn]) + 1;
                    }
                    else
                    {
                        newRow[cm.ColumnPosn] = 1;
                    }
                    break;
                default:
                    switch (cm.GroupingType)
                    {
                        // With no grouping, the newest row's value is simply left in place, so the
                        // last row for a key wins. The unmatched default case behaves the same
                        // way.
                        case "None":
                            break;
                        case "First Non Empty Value":
                            // The earlier row's value wins when it is not empty, so the first
                            // non-empty value of the key is carried on.
                            if (existingRow != null && !(existingRow[cm.ColumnPosn] == null || string.IsNullOrEmpty(existingRow[cm.ColumnPosn].ToString())))
                            {
                                newRow[cm.ColumnPosn] = existingRow[cm.ColumnPosn];
                            }
                            break;
                        // The set object is carried from row to row, so it collects every distinct
                        // non-empty value for the key. Null and empty values are not added, and
                        // duplicates collapse.
                        case "List All Values":
                            {
                                string s = null;
                                if (!(newRow[cm.ColumnPosn] == null))
                                {
                                    s = newRow[cm.ColumnPosn].ToString();
                                }

                                if (existingRow != null)
                                {
                                    newRow[cm.ColumnPosn] = existingRow[cm.ColumnPosn];
                                }
                                else
                                {
                                    newRow[cm.ColumnPosn] = new HashSet<string>();
                                }

                                if (!string.IsNullOrEmpty(s))
                                {
                                    ((HashSet<string>)newRow[cm.ColumnPosn]).Add(s);
                                }
                                break;
                            }
                        // Despite its name, existingTotal holds the new row's parsed value. A
                        // value that fails to parse counts as 0, and it is then added to the
                        // running total. For example, the values 2.5, abc and 4 give 2.5, 2.5 and
                        // 6.5.
                        case "Sum Numeric Value":
                            {
                                double existingTotal = 0;
                                if (!(newRow[cm.ColumnPosn] == null))
                                {
                                    Double.TryParse(newRow[cm.ColumnPosn].ToString(), System.Globalization.NumberStyles.Float, ThisAddIn.NumberFormatCulture, out existingTotal);
                                }

                                if (existingRow != null)
                                {
                                    newRow[cm.ColumnPosn] = existingRow[cm.ColumnPosn];
                                }
                                else
                                {
                                    newRow[cm.ColumnPosn] = 0.0;
                                }
                                newRow[cm.ColumnPosn] = existingTotal + ((double)newRow[cm.ColumnPosn]);
                                break;
                            }
                        default:
                            break;
                    }
                    break;
            }
        }

        protected override void ValidateProcessorSpecificAssembleMappings(List<ColumnMappingEx> cms)
        {
            //None for now
        }

        /// <summary>
        /// Only the key column and non-update columns take part in this processor.
        /// </summary>
        protected override bool IsValidProcessorColumn(ColumnMappingEx cm)
        {
            return (cm.IsKey || !cm.IsUpdate);
        }

        /// <summary>
        /// Repeats the per-key combine step from GetConnectionData for the base class's own
        /// processing path.
        /// </summary>
        protected override void PerformCalcs(List<ColumnMappingEx> cms, Dictionary<string, List<object>> results, List<object> mappedRow, string key)
        {
            if (results.ContainsKey(key))
                PerformRowCalcs(mappedRow, results[key], cms);
            else
                PerformRowCalcs(mappedRow, null, cms);
        }
        protected override void SetAssembleUpdateIndex(string key, Dictionary<string, string> cleanRow)
        {
            //NoOp
        }

        protected override void ProcessRow(List<object> sourceData, Range hdrRng, int row, List<ColumnMappingEx> cms, string keyValue, bool insertMode)
        {
            foreach(ColumnMappingEx cm in cms)
                ProcessCell(hdrRng, row, sourceData, cm, insertMode);
        }

        protected void ProcessCell(Range hdrRng, int row, List<object> rowValues, ColumnMappingEx cm, bool insertMode)
        {
            Range cell = hdrRng.Worksheet.Cells[row, hdrRng.Column + cm.ColumnOffset];
            // In insert mode, any non-empty target cell stops processing so existing report data
            // is not overwritten.
            if (insertMode && !string.IsNullOrEmpty(cell.Value2?.ToString()))
            {
                string addr = cell.get_Address(Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
                throw new AssembleReportException(string.Format("Inserting data cell {0} value {1} would overwrite existing report data. An empty key cell converted processing from update to insert mode.", addr, cell.Text)); 
            }
            // Date Created is stamped only when blank, so a row keeps its original creation date
            // on later runs.
            if (cm.BuiltIn.Type == "Date Created")
            {
                if (string.IsNullOrWhiteSpace(cell.Value2?.ToString()))
                    cell.Value2 = DateTime.Today;
                return;
            }
            if (cm.BuiltIn.Type == "Date Deleted")
            {
                // A row present in the source is current, so any deletion date is cleared.
                cell.Value2 = null;
                return;
            }
            if (rowValues[cm.ColumnPosn] is HashSet<string>)
            {
                // The set's items are joined with commas in the order the set enumerates them.
                string s = "";
                foreach (string item in (HashSet<string>)rowValues[cm.ColumnPosn])
                {
                    if (s.Length > 0)
                    {
                        s = s + ",";
                    }
                    s = s + item;
                }
                cell.Value2 = s;
            }
            else if (IsDateString(rowValues[cm.ColumnPosn].ToString()))
            {
                DateTime dt = DateTime.Parse(rowValues[cm.ColumnPosn].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                cell.Value2 = dt.ToOADate();
                // The cell is given a date format only while it still has General format, so the
                // serial number displays as a date without replacing a user-chosen format.
                if (cell.NumberFormat?.Equals("General") == true)
                {
                    cell.NumberFormat = "m/d/yyyy";
                }
            }
            else
            {
                cell.Value2 = rowValues[cm.ColumnPosn];
            }
        }

        private bool IsDateString(string value)
        {
            // Accepts two forms: an English month name or its three-letter abbreviation, then a
            // day of 1 to 31 and a four-digit year, separated by whitespace; or a numeric
            // month/day/year with a two- or four-digit year. The whole string must match.
            string pattern = @"(^(Jan(uary)?|Feb(ruary)?|Mar(ch)?|Apr(il)?|May|Jun(e)?|Jul(y)?|Aug(ust)?|Sep(tember)?|Oct(ober)?|Nov(ember)?|Dec(ember)?)\s+(0?[1-9]|[12][0-9]|3[01])\s+\d{4}$)|(^(0?[1-9]|1[0-2])/(0?[1-9]|[12][0-9]|3[01])/(?:[0-9]{2})?[0-9]{2}$)";
            if (Regex.Match(value, pattern).Success)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes each keyed entry on consecutive rows starting at row, in insert mode, and returns
        /// the next free row. An empty dictionary returns row unchanged.
        /// </summary>
        protected override int ProcessNewData(List<ColumnMappingEx> cms, Dictionary<string, List<object>> sourceData, Range hdrRng, int row)
        {
            foreach(var item in sourceData)
            {
                ProcessRow(item.Value, hdrRng, row, cms, item.Key, true);
                row++;
            }
            return row;
        }

        protected override void PerformUpdates()
        {
            //NoOp
        }

        protected override void ValidateUserAuthorized()
        {
            //NoOp
        }

        protected override void PreProcessReport(Range hdrRange)
        {
            //NoOp
        }

        protected override void PostProcessReport()
        {
            //NoOp
        }
    }
}
