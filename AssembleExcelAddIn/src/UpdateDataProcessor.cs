/*
 * Turns worksheet rows into grouped update requests. SetAssembleUpdateIndex records row
 * identifiers under each key. ProcessRow reads the update-mapped cells of a row into an
 * AssembleUpdate and files that key's identifiers under it. PerformUpdates then sends the whole
 * map in one call. ProcessRow needs SetAssembleUpdateIndex to have run for its key first, or the
 * lookup of _keyToAssembleRowDict[keyValue] throws.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Assemble.Desktop.Common.Models;
using AssembleExcelAddIn.Models;
using Microsoft.Office.Interop.Excel;

namespace AssembleExcelAddIn
{
	class UpdateDataProcessor : BaseDataProcessor
	{
		/// <summary>
		/// Several rows can share a key, so each key collects every identifier added for it, in
		/// arrival order.
		/// </summary>
		private Dictionary<string, List<AssembleUpdateId>> _keyToAssembleRowDict =
			new Dictionary<string, List<AssembleUpdateId>>();

		private Dictionary<AssembleUpdate, List<AssembleUpdateId>> _updates =
			new Dictionary<AssembleUpdate, List<AssembleUpdateId>>();

		/// <summary>
		/// Built by PreProcessReport; PostProcessReport walks it, so it needs PreProcessReport to
		/// have run first.
		/// </summary>
		private List<HeaderColumnInfo> _headColumnsInfo;

		protected override void PerformRowCalcs(List<object> newRow, List<object> existingRow, List<ColumnMappingEx> cms)
		{
		}

		protected override void ProcessConnectionData(Range hdrRange)
		{
		}

		protected override void SetDateDeleted(List<ColumnMappingEx> cms, int row, int col, Range hdrRng)
		{

		}

		protected override void ValidateProcessorSpecificAssembleMappings(List<ColumnMappingEx> cms)
		{
			// A mapping with only key columns has nothing to write, so it is rejected before any
			// row is read.
			var mappingUpdate = cms.FirstOrDefault(cm => cm.IsUpdate);
			if (mappingUpdate == null) { throw new AssembleReportException("No Update Columns located."); }
		}

		protected override bool IsValidProcessorColumn(ColumnMappingEx cm)
		{
			return cm.IsKey || cm.IsUpdate;
		}

		protected override void PerformCalcs(List<ColumnMappingEx> cms, Dictionary<string, List<object>> results, List<object> mappedRow, string key)
		{
		}

		protected override void SetAssembleUpdateIndex(string key, Dictionary<string, string> cleanRow)
		{
			var assembleRowId = new AssembleUpdateId(cleanRow);
			if (_keyToAssembleRowDict.TryGetValue(key, out var rows))
			{ rows.Add(assembleRowId); }
			else { _keyToAssembleRowDict[key] = new List<AssembleUpdateId> { assembleRowId }; }
		}

		protected override void ProcessRow(List<object> sourceData, Range hdrRng, int row, List<ColumnMappingEx> cms,
			string keyValue, bool insertMode)
		{
			var update = new AssembleUpdate();
			foreach (var cm in cms)
			{
				// Key columns are skipped here; they only pick which identifiers the update
				// applies to.
				if (!cm.IsUpdate) { continue; }

				// The cell column is relative to the header; a header starting at column 3 with
				// offset 2 reads column 5.
				var cell = (Range)hdrRng.Worksheet.Cells[row, hdrRng.Column + cm.ColumnOffset];
				var dataType = PropertyDataType.GetDataType(cm.UpdateProperty);
				// Currency and Integer are checked as numbers and DateTime is reformatted; every
				// other type falls through to the cell's displayed text.
				switch (dataType)
				{
					case DataType.Currency:
					case DataType.Integer:
						AddNumericType(update, cm, cell);
						continue;

					case DataType.DateTime:
						AddDateType(update, cm, cell);
						continue;
				}

				// The first column mapped to a property wins; later columns for the same property
				// are ignored.
				if (!update.Updates.ContainsKey(cm.UpdateProperty.Id)) { update.Add(cm.UpdateProperty.Id, cell.Text.ToString()); }
			}

			// Identical updates share one dictionary entry, so every row with the same set of
			// values is sent together. This relies on AssembleUpdate equality; each entry holds its
			// own copy of the key's row list.
			if (_updates.TryGetValue(update, out var assembleRows))
			{ assembleRows.AddRange(_keyToAssembleRowDict[keyValue]); }
			else { _updates.Add(update, new List<AssembleUpdateId>(_keyToAssembleRowDict[keyValue])); }
		}

		private static void AddDateType(AssembleUpdate update, ColumnMappingEx cm, dynamic cell)
		{
			// An empty cell stores null for the property rather than being skipped.
			if (cell.Value2 == null || string.IsNullOrEmpty(cell.Value2.ToString()))
			{
				if (!update.Updates.ContainsKey(cm.UpdateProperty.Id)) { update.Add(cm.UpdateProperty.Id, null); }
				return;
			}

			DateTime value = DateTime.Now;
			try
			{
				// Text is parsed with the current culture; numeric values are read as OLE
				// Automation date serials, and FromOADate's ArgumentException on out-of-range
				// serials gets the same message.
				if (cell.Value2 is string)
				{
					if(!DateTime.TryParse(cell.Value2, out value))
					{ throw new Exception(string.Format("Unable to parse cell {0} value[{1}] into a date/time.", cell.Address, cell.Text)); }
				}
				else
				{ value = DateTime.FromOADate(cell.Value2); }
			}
			catch (ArgumentException)
			{ throw new Exception(string.Format("Unable to parse cell {0} value[{1}] into a date/time.", cell.Address, cell.Text)); }

			if (!update.Updates.ContainsKey(cm.UpdateProperty.Id))
			{
				var provider = new CultureInfo("en-US");
				// Always written in en-US as abbreviated month, two-digit day, four-digit year and
				// 12-hour time with AM/PM, whatever the user's culture.
				var dateString = value.ToString("MMM dd yyyy hh:mmtt", provider);
				update.Add(cm.UpdateProperty.Id, dateString);
			}
		}

		private static void AddNumericType(AssembleUpdate update, ColumnMappingEx cm, dynamic cell)
		{
			int intVal;
			double doubleVal;

			if (cell.Value2 == null || string.IsNullOrEmpty(cell.Value2.ToString()))
			{
				if (!update.Updates.ContainsKey(cm.UpdateProperty.Id)) { update.Add(cm.UpdateProperty.Id, null); }
				return;
			}

			// The parses only check the value: "12.5" fails int but passes double, and the
			// unparsed Value2 string is what gets stored.
			if (!int.TryParse(cell.Value2.ToString(), out intVal) &&
				!double.TryParse(cell.Value2.ToString(), NumberStyles.Float, ThisAddIn.NumberFormatCulture, out doubleVal))
			{ throw new Exception(string.Format("Unable to parse cell {0} value[{1}] into a number.", cell.Address, cell.Text)); }

			if (!update.Updates.ContainsKey(cm.UpdateProperty.Id)) { update.Add(cm.UpdateProperty.Id, cell.Value2.ToString()); }
		}

		protected override int ProcessNewData(List<ColumnMappingEx> cms, Dictionary<string, List<object>> sourceData, Range hdrRng, int row)
		{
			// Returns the row unchanged, so no new rows are added.
			return row;
		}

		protected override void PerformUpdates()
		{ AssembleData.PerformUpdates(_updates); }

		protected override void ValidateUserAuthorized()
		{
			// Blocks until the authorization check completes.
			if (!Task.Run(() => AssembleData.IsUserAuthorizedToPublish()).Result)
			{ throw new AssembleReportException("You are not authorized to update Assemble data."); }
		}

		protected override void PreProcessReport(Range hdrRange)
		{
			// Each header column is prepared before rows are read and restored in
			// PostProcessReport.
			_headColumnsInfo = new List<HeaderColumnInfo>();

			foreach (Range column in hdrRange.Columns)
			{
				var headerColumnInfo = new HeaderColumnInfo(column);
				headerColumnInfo.PrepareForUpdate();
				_headColumnsInfo.Add(headerColumnInfo);
			}
		}

		protected override void PostProcessReport()
		{
			foreach (var headerColumnInfo in _headColumnsInfo)
			{ headerColumnInfo.Restore(); }
		}
	}
}
