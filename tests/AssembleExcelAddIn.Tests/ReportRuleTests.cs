/*
 * Checks the rules that ReportDataProcessor applies. Each test builds a fresh report over the
 * sample site's model with NewReport and then runs Process directly or through the ribbon. Column
 * builds one header mapping of a type (Key, Data or Built In) over the given property ids. A test
 * can adjust a mapping's filter, pattern, replace or delimiters before handing it to NewReport.
 * Calling Process directly lets a thrown AssembleReportException be asserted, while the ribbon
 * path turns it into a shown message. Results are read back through Keys and Row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AssembleExcelAddIn.Models;
using Xunit;

namespace AssembleExcelAddIn.Tests
{
    /// <summary>
    /// The rules a report rests on, over the sample site's model (latest version: Design Development).
    /// </summary>
    public class ReportRuleTests : AddInTest
    {
        /// <summary>
        /// This is the version value the connection uses for the latest version, the value the
        /// sample book saves.
        /// </summary>
        const int Latest = -2;

        /// <summary>
        /// A Built In column takes a value the report supplies rather than a model property; the
        /// type names it, e.g. Count or Date Created.
        /// </summary>
        static Tuple<string, ColumnMapping> BuiltInColumn(string type)
        {
            var column = Column("Built In");
            column.Item2.BuiltIn = new BuiltIn(type);
            return column;
        }

        /// <summary>
        /// SQL Like follows LIKE wildcards. _ is one character, % is any run, and [LC] is one of
        /// the listed characters, so W1_x2% keeps W10x22 and W12x26 but not W14x30.
        /// </summary>
        [Theory]
        [InlineData("TypeName", "Equals", "l4x4", "L4x4")]
        [InlineData("TypeName", "Starts With", "W1", "W10x22,W12x26,W14x30")]
        [InlineData("TypeName", "Ends With", "x6", "HSS6x6")]
        [InlineData("TypeName", "Contains", "4x", "L4x4,W14x30")]
        [InlineData("TypeName", "SQL Like e.g %-%", "W1_x2%", "W10x22,W12x26")]
        [InlineData("TypeName", "SQL Like e.g %-%", "[LC]%", "C8x11.5,L4x4")]
        [InlineData("TypeName", @"Regex Exp. e.g. ^\w-\w$", @"^(HSS|C)\d", "C8x11.5,HSS6x6")]
        [InlineData("Notes", "Is Not Empty", "", "HSS6x6,W12x26")]
        [InlineData("UnitCost", "Is Empty", "", "C8x11.5,HSS6x6,W10x22,W12x26,W14x30")]
        public void Filters_keep_the_rows_whose_value_passes(string propertyId, string filterType, string expression, string keys)
        {
            // Only the Data column carries the filter, and a row stays when that property passes.
            // For example, Equals "l4x4" keeps L4x4, so Equals ignores case.
            var filtered = Column("Data", propertyId);
            filtered.Item2.FilterType = filterType;
            filtered.Item2.FilterExp = expression;
            NewReport(Latest, Column("Key", "TypeName"), filtered);

            new ReportDataProcessor().Process();

            // Keys are sorted ordinally because only the set of kept keys is checked.
            Assert.Equal(keys.Split(','), Keys().OrderBy(k => k, StringComparer.Ordinal));
        }

        [Fact]
        public void Columns_join_with_their_delimiters_then_a_pattern_replaces_or_empties_the_value()
        {
            // The key joins three properties with a single delimiter. The first two parts are
            // joined by it and the third follows directly, so "W12x26", "Level 1" and "4" give
            // "W12x26 / Level 14".
            var key = Column("Key", "TypeName", "Level", "Quantity");
            key.Item2.Delimiters.Add(" / ");
            var level = Column("Data", "Level");
            // The group is kept by $1, so "Level 1" becomes "L1".
            level.Item2.Pattern = @"^Level (\d+)$";
            level.Item2.Replace = "L$1";
            var notes = Column("Data", "Notes");
            // "Shop primed" becomes "Shop P", while row 3, where the pattern finds nothing, gets
            // an empty cell.
            notes.Item2.Pattern = "primed";
            notes.Item2.Replace = "P";
            var wide = Column("Data", "TypeName");
            // With no pattern, the regex filter's match "W1" is what gets replaced, turning W12x26
            // into "Wide 12x26".
            wide.Item2.FilterType = @"Regex Exp. e.g. ^\w-\w$";
            wide.Item2.FilterExp = "^W1";
            wide.Item2.Replace = "Wide 1";
            NewReport(Latest, key, level, notes, wide);

            new ReportDataProcessor().Process();

            // Once the delimiters run out, the remaining parts join directly; a value the pattern
            // does not find becomes empty; with no pattern, a regex filter is what is replaced.
            Assert.Equal(new[] { "W12x26 / Level 14", "L1", "Shop P", "Wide 12x26" }, Row(2, 4));
            Assert.Equal(new[] { "W12x26 / Level 26", "L2", "", "Wide 12x26" }, Row(3, 4));
        }

        [Fact]
        public void Date_created_stays_and_date_deleted_marks_the_keys_gone_from_the_version()
        {
            NewReport(Latest, Column("Key", "TypeName"), BuiltInColumn("Date Created"), BuiltInColumn("Date Deleted"));
            new ReportDataProcessor().Process();
            // Keys are listed from row 2 on, so the index is offset by two.
            var row = Keys().IndexOf("W10x22") + 2;
            // A date typed into Date Created must survive later runs.
            Sheet.Cells[row, 2].Value2 = new DateTime(2024, 1, 2);

            // Version 101 lacks W10x22, so that row gets today's date in Date Deleted while row
            // 2's cell stays empty.
            Connect(101);
            new ReportDataProcessor().Process();
            var today = DateTime.Today.ToString("M/d/yyyy", CultureInfo.InvariantCulture);
            Assert.Equal(new[] { "W10x22", "1/2/2024", today }, Row(row, 3));
            Assert.Equal("", Row(2, 3)[2]);

            // On the latest version W10x22 is present again, so its Date Deleted is cleared.
            Connect(Latest);
            new ReportDataProcessor().Process();
            Assert.Equal(new[] { "W10x22", "1/2/2024", "" }, Row(row, 3));
        }

        [Fact]
        public void A_report_needs_exactly_one_key_column()
        {
            NewReport(Latest, Column("Data", "TypeName"));
            Assert.Equal("No Key column has been defined. Please map a key column.",
                Assert.Throws<AssembleReportException>(() => new ReportDataProcessor().Process()).Message);

            NewReport(Latest, Column("Key", "TypeName"), Column("Key", "Level"));
            Assert.Equal("More then one Key column defined. Please reconfigure mappings to use one.",
                Assert.Throws<AssembleReportException>(() => new ReportDataProcessor().Process()).Message);
        }

        [Fact]
        public void A_blank_key_cell_ends_the_update_and_inserting_refuses_to_overwrite()
        {
            NewReport(Latest, Column("Key", "TypeName"), Column("Data", "Level"));
            new ReportDataProcessor().Process();
            // The update stops at the blank key in A3. Inserting the remaining rows from there
            // would write into B3, which still holds data, so Process throws.
            Sheet.get_Range("A3").Value2 = null;

            var exc = Assert.Throws<AssembleReportException>(() => new ReportDataProcessor().Process());

            Assert.StartsWith("Inserting data cell $B$3 value Level 3 would overwrite existing report data.", exc.Message);
        }

        [Fact]
        public void An_unknown_version_is_refused_else_the_chosen_or_latest_one_is_read()
        {
            // 999 matches no version; through the ribbon the error becomes the one message shown.
            NewReport(999, Column("Key", "TypeName"));
            Assert.Equal(new[] { "Unable to find Version with ID 999. Please redo connection." }, AsUser(Ribbon.buttonRunReport.PerformClick));

            NewReport(Latest, Column("Key", "TypeName"), BuiltInColumn("Count"));
            new ReportDataProcessor().Process();
            // W12x26's Count is 3 in the latest version and 2 in version 101, which also lacks
            // W10x22.
            Assert.Equal(new[] { "W12x26", "3" }, Row(2, 2));
            Assert.Contains("W10x22", Keys());

            NewReport(101, Column("Key", "TypeName"), BuiltInColumn("Count"));
            new ReportDataProcessor().Process();
            Assert.Equal(new[] { "W12x26", "2" }, Row(2, 2));
            Assert.DoesNotContain("W10x22", Keys());
        }

        [Fact]
        public void Clean_names_drop_the_column_type_and_refuse_unexpected_names()
        {
            // A type after ":::" is dropped from the name, so "Unit Cost:::currency" becomes "Unit
            // Cost", and names without it stay as they are.
            var clean = AssembleData.GetRowWithCleanNames(new Dictionary<string, string> { ["Id"] = "7", ["Version:::string"] = "V1", ["Unit Cost:::currency"] = "3" });

            Assert.Equal(new[] { "Id", "Version", "Unit Cost" }, clean.Keys);
            // A dot in a name is refused with AssembleDataException.
            Assert.Throws<AssembleDataException>(() => AssembleData.GetRowWithCleanNames(new Dictionary<string, string> { ["Unit.Cost"] = "3" }));
        }
    }
}
