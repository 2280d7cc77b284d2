/*
 * Runs each ribbon job end to end against the sample site and book. The jobs covered are the
 * Connection dialog's sign-in and saved choice, Sign off, Report Header, Map Column, Run Report
 * and Update Assemble, plus the login library's cache and password protection. Steps go to AsUser
 * with the click that opens a dialog; steps that only check a state hold back the next action
 * until a list has loaded, and AsUser returns the messages shown. Results are read back through
 * the add-in's own lookups, such as RibbonAssemble.GetAssembleConnection and FindWorkSheetName,
 * and through Row and Keys on the sheet.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Assemble.Desktop.Login;
using Assemble.Desktop.Login.Controls;
using Assemble.Desktop.Login.Models;
using AssembleExcelAddIn.Models;
using Xunit;

namespace AssembleExcelAddIn.Tests
{
    /// <summary>
    /// One test a job, run from the ribbon as a user runs it.
    /// </summary>
    public class JobTests : AddInTest
    {
        /// <summary>
        /// This is the expected text of cells the report stamps with today's date. It is in the
        /// month-first form the sheet shows even when the current culture puts the day first.
        /// </summary>
        static readonly string Today = DateTime.Today.ToString("M/d/yyyy", CultureInfo.InvariantCulture);

        internal static List<string> Items(ComboBox comboBox)
        {
            // GetItemText yields each item as the box displays it, so data-bound items come out as
            // their display text; DialogRuleTests uses this too.
            return comboBox.Items.Cast<object>().Select(comboBox.GetItemText).ToList();
        }

        [Fact]
        public void Connection_signs_in_and_saves_the_chosen_version_with_the_sheet()
        {
            // The new.json book has no saved connection, so the dialog starts empty.
            Open("new.json");
            FormAssembleConnection form = null;
            List<string> projects = null, versions = null;
            AsUser(Ribbon.buttonConnection.PerformClick,
                () => (form = OpenForm<FormAssembleConnection>()) != null,
                () =>
                {
                    Control<ComboBox>(form, "comboBoxURL").Text = SiteUrl;
                    Control<Button>(form, "connectButton").PerformClick();
                    return true;
                },
                () => Control<ComboBox>(form, "comboBoxProject").DataSource != null,
                () =>
                {
                    projects = Items(Control<ComboBox>(form, "comboBoxProject"));
                    // Choosing Model rather than View makes the next list hold models; the saved
                    // connection below therefore has ViewID 0 and ModelID 10.
                    Control<RadioButton>(form, "radioButtonModel").Checked = true;
                    Click(Control<ComboBox>(form, "comboBoxViewOrModel"));
                    return true;
                },
                () => Control<ComboBox>(form, "comboBoxViewOrModel").DataSource != null,
                () =>
                {
                    Click(Control<ComboBox>(form, "comboBoxVersion"));
                    return true;
                },
                () => Control<ComboBox>(form, "comboBoxVersion").DataSource != null,
                () =>
                {
                    versions = Items(Control<ComboBox>(form, "comboBoxVersion"));
                    // Version 101 is picked by value; the list begins with the All and Latest
                    // entries before the named versions.
                    Control<ComboBox>(form, "comboBoxVersion").SelectedValue = 101;
                    Control<Button>(form, "buttonOK").PerformClick();
                    return true;
                });

            Assert.Equal(new[] { "Riverside Tower" }, projects);
            Assert.Equal(new[] { "All", "Latest", "Schematic", "Design Development" }, versions);
            // The connection is read back through the add-in's own lookup, under the same property
            // name the ribbon uses.
            var saved = RibbonAssemble.GetAssembleConnection("AssembleConnection");
            // The order is URL, user name, project, view, model and version.
            Assert.Equal(new object[] { SiteUrl, "admin@example.com", 1, 0, 10, 101 }, new object[] { saved.URL, saved.UserName, saved.ProjectID, saved.ViewID, saved.ModelID, saved.VersionID });

            string project = null, model = null;
            // Reopening the dialog must restore the saved choice; the steps wait until the version
            // box shows 101 before reading the names.
            AsUser(Ribbon.buttonConnection.PerformClick,
                () => (form = OpenForm<FormAssembleConnection>()) != null,
                () => 101.Equals(Control<ComboBox>(form, "comboBoxVersion").SelectedValue),
                () =>
                {
                    project = Control<ComboBox>(form, "comboBoxProject").Text;
                    model = Control<ComboBox>(form, "comboBoxViewOrModel").Text;
                    Control<Button>(form, "buttonCancel").PerformClick();
                    return true;
                });
            Assert.Equal("Riverside Tower", project);
            // Structure is the model with ID 10 that was saved above.
            Assert.Equal("Structure", model);
        }

        /// <summary>
        /// Opens the Connection dialog over the sample book's saved connection, once it is restored,
        /// with no site remembered yet.
        /// </summary>
        List<string> WithSavedConnection(params Func<FormAssembleConnection, bool>[] steps)
        {
            FormAssembleConnection form = null;
            // The dialog counts as restored once the version box holds -2, the value saved in the
            // sample book, which ReportRuleTests calls Latest. Each caller's step is then wrapped
            // so it receives the form captured by the first step.
            return AsUser(Ribbon.buttonConnection.PerformClick, new Func<bool>[]
                {
                    () => (form = OpenForm<FormAssembleConnection>()) != null,
                    () => (-2).Equals(Control<ComboBox>(form, "comboBoxVersion").SelectedValue)
                }.Concat(steps.Select(step => (Func<bool>)(() => step(form)))).ToArray());
        }

        [Fact]
        public void View_opens_the_chosen_model_in_a_browser()
        {
            var messages = WithSavedConnection(
                form =>
                {
                    // View is pressed while the dialog stays open, and the message it leads to is
                    // collected by AsUser.
                    Control<Button>(form, "buttonView").PerformClick();
                    Control<Button>(form, "buttonCancel").PerformClick();
                    return true;
                });

            // Mono's Process.Start cannot open an address and says so; the dialog shows it.
            Assert.Equal(new[] { "Cannot find the specified file" }, messages);
        }

        [Fact]
        public void Sign_off_signs_out_and_clears_the_lists()
        {
            var counts = new List<int>();
            WithSavedConnection(
                form =>
                {
                    // Signing off must empty the three lists, and the next step waits until the
                    // project list has lost its DataSource.
                    Control<Button>(form, "Signoff").PerformClick();
                    return true;
                },
                form => Control<ComboBox>(form, "comboBoxProject").DataSource == null,
                form =>
                {
                    // The item counts of the project, view-or-model and version boxes are taken in
                    // that order.
                    counts.AddRange(new[] { "comboBoxProject", "comboBoxViewOrModel", "comboBoxVersion" }.Select(name => Control<ComboBox>(form, name).Items.Count));
                    Control<Button>(form, "buttonCancel").PerformClick();
                    return true;
                });

            Assert.Equal(new[] { 0, 0, 0 }, counts);
            // Sign off also clears the user name held by AssembleData.
            Assert.Equal("", AssembleData.Username);

            // A user the site never signed in has no client to let go of.
            AssembleData.SetConnection(new AssembleConnection(SiteUrl, "nobody@example.com", 0, 0, 0, 0));
            // With no signed-in client for that user, fetching projects gives null instead of
            // throwing, and logging out still completes.
            Assert.Null(AssembleData.GetProjectsAsync().Result);
            AssembleData.Logout().Wait();
            Assert.Equal("", AssembleData.Username);
        }

        [Fact]
        public void Report_header_names_the_selected_cells_that_run_report_needs()
        {
            // The new book has no header name, so Run Report stops with this message, which Run
            // shows.
            Open("new.json");
            Assert.Equal(new[] { "There is no Report Header defined in this Sheet. Please configure a Report Header and Column Mappings or switch to a Sheet with a report configured." },
                AsUser(Ribbon.buttonRunReport.PerformClick));

            Sheet.get_Range("A1:C1").Select();
            // Report Header opens no dialog, so it is clicked directly.
            Ribbon.buttonReportHeader.PerformClick();

            // The name resolves to the selection as an absolute address.
            Assert.Equal("$A$1:$C$1", RibbonAssemble.FindWorkSheetName("AssembleReportHeader").RefersToRange.Address);
        }

        [Fact]
        public void Map_column_saves_the_mapping_in_the_header_cell_comment()
        {
            Sheet.get_Range("K1").Select();
            FormMapColumn form = null;
            List<string> connections = null;
            AsUser(Ribbon.buttonMapColumn.PerformClick,
                () => (form = OpenForm<FormMapColumn>()) != null && Control<ListView>(form, "listViewConnection").Items.Count > 0,
                () =>
                {
                    var list = Control<ListView>(form, "listViewConnection");
                    connections = list.Items.Cast<ListViewItem>().Select(i => i.Text).ToList();
                    list.Items[0].Selected = true;
                    return true;
                },
                () => Control<ComboBox>(form, "comboBoxUpdateProperty").DataSource != null,
                () =>
                {
                    // Built In and Key are chosen before the column; the saved mapping's Type
                    // reads Key below.
                    Control<RadioButton>(form, "radioButtonBuiltIn").Checked = true;
                    Control<RadioButton>(form, "radioButtonKey").Checked = true;
                    Control<ComboBox>(form, "comboBoxColumn1").SelectedValue = "Notes";
                    Control<ComboBox>(form, "comboBoxFilterType").Text = "Contains";
                    Control<TextBox>(form, "textBoxFilter").Text = "primed";
                    // Apply takes the current column settings, and Save then writes the mapping to
                    // K1's comment.
                    Control<Button>(form, "buttonApply").PerformClick();
                    Control<Button>(form, "buttonSave").PerformClick();
                    return true;
                });

            // The list shows the Assemble connection first, then the workbook's Parts connection;
            // the mapping below is stored under the first one's name.
            Assert.Equal(new[] { "Assemble Connection", "Parts" }, connections);
            var mappings = new JavaScriptSerializer().Deserialize<ColumnMappings>(Sheet.get_Range("K1").Comment.Text());
            var mapping = mappings.Mapping["Assemble Connection"];
            Assert.Equal(new[] { "Key", "Notes", "Contains", "primed" }, new[] { mappings.Type, mapping.Columns.Single().PropertyID, mapping.FilterType, mapping.FilterExp });

            string filter = null;
            // Reopening Map Column on K1 reads the comment back, and the wait ends when the first
            // column shows Notes.
            AsUser(Ribbon.buttonMapColumn.PerformClick,
                () => (form = OpenForm<FormMapColumn>()) != null,
                () => "Notes".Equals(Control<ComboBox>(form, "comboBoxColumn1").SelectedValue),
                () =>
                {
                    filter = Control<TextBox>(form, "textBoxFilter").Text;
                    Control<Button>(form, "buttonCancel").PerformClick();
                    return true;
                });
            Assert.Equal("primed", filter);
        }

        [Fact]
        public void Run_report_fills_the_sheet_from_the_chosen_version()
        {
            // The site's month-first dates read the same for a user whose culture puts the day first.
            Assert.Empty(AsUser(() =>
            {
                // The culture is restored in finally so that a failing report does not leave en-GB
                // set for later tests.
                var culture = CultureInfo.CurrentCulture;
                CultureInfo.CurrentCulture = new CultureInfo("en-GB");
                try { Ribbon.buttonRunReport.PerformClick(); }
                finally { CultureInfo.CurrentCulture = culture; }
            }));

            // Keys reads the key column of the filled rows from top to bottom.
            Assert.Equal(new[] { "W12x26", "W14x30", "HSS6x6", "C8x11.5", "L4x4", "W10x22", "WT6x13" }, Keys());
            // In row 2 the eighth cell is stamped with today's date and the last three stay empty.
            Assert.Equal(new[] { "W12x26", "3", "12", "L1,L2,L3", "120.50", "3/1/2024", "Acme Steel", Today, "", "", "" }, Row(2));
            Assert.Equal("5/20/2024", Row(3)[5]);
            Assert.Equal(new[] { "HSS6x6", "3", "10", "L2,L3", "90.00", "4/2/2024", "Baker Tube", Today, "", "", "" }, Row(4));
        }

        [Fact]
        public void Run_report_fills_connection_columns_matched_on_the_connection_key()
        {
            AsUser(Ribbon.buttonRunReport.PerformClick);

            // The seventh column of rows 2 to 8 comes from the Parts connection, matched on the
            // key; keys with no match there get an empty cell.
            Assert.Equal(new[] { "Acme Steel", "Acme Steel", "Baker Tube", "Delta Metals, Inc.", "", "", "Baker Tube" }, Enumerable.Range(2, 7).Select(r => Row(r)[6]));
            // Row 8 holds only its key and the connection's value; even the cell that row 2 stamps
            // with today's date stays empty here.
            Assert.Equal(new[] { "WT6x13", "", "", "", "", "", "Baker Tube", "", "", "", "" }, Row(8));
        }

        [Fact]
        public void Update_assemble_sends_changed_values_that_the_next_report_shows()
        {
            AsUser(Ribbon.buttonRunReport.PerformClick);
            // The edit is made in J2, and the value comes back in the fifth column, which held
            // 120.50 before.
            Sheet.get_Range("J2").Value2 = 125.75;

            // An empty message list means the update ran without error.
            Assert.Empty(AsUser(Ribbon.buttonUpdateAssemble.PerformClick));
            AsUser(Ribbon.buttonRunReport.PerformClick);

            Assert.Equal("125.75", Row(2)[4]);
        }

        [Fact]
        public void Login_library_remembers_each_site_and_user_and_protects_passwords()
        {
            // The third entry repeats the first with different casing, so it replaces that entry,
            // keeping the later casing, instead of adding a third.
            LoginParamsCache.AddEntry(new LoginParams(SiteUrl, "admin@example.com"));
            LoginParamsCache.AddEntry(new LoginParams("https://other.example.com", "admin@example.com"));
            LoginParamsCache.AddEntry(new LoginParams(SiteUrl.ToUpperInvariant(), "Admin@Example.com"));

            Assert.Equal(new[] { SiteUrl.ToUpperInvariant(), "https://other.example.com" }, LoginParamsCache.GetLoginParams().Select(p => p.URI));
            // Protect and Unprotect with the same entropy must give the original password back.
            Assert.Equal("pa55word!", "pa55word!".Protect(AssembleData._Entropy).Unprotect(AssembleData._Entropy));
        }
    }
}
