/*
 * Drives the add-in's Connection and Map Column dialogs from the ribbon, as a user would. The
 * tests check what the dialogs' validation refuses and how Map Column reads the workbook's
 * connections. Each test hands AsUser the ribbon click plus a list of steps that run in order
 * while the dialog is open. Steps that only test a state, such as the form being open or a list
 * having a DataSource, hold back the steps that act. AsUser returns the messages shown meanwhile.
 * Controls are fetched by their designer names through Control<T>, so renaming a control on a form
 * breaks these tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AssembleExcelAddIn.Tests
{
    /// <summary>
    /// What the dialogs refuse, and the workbook connections they read.
    /// </summary>
    public class DialogRuleTests : AddInTest
    {
        [Fact]
        public void Connection_refuses_an_http_site_and_warns_of_a_missing_project()
        {
            // Uses the new.json book rather than the default sample book, which already carries a
            // saved connection.
            Open("new.json");
            FormAssembleConnection form = null;
            string urlError = null;
            // The messages shown while the steps run are returned, and this test expects exactly
            // one.
            var messages = AsUser(Ribbon.buttonConnection.PerformClick,
                () => (form = OpenForm<FormAssembleConnection>()) != null,
                () =>
                {
                    var url = Control<ComboBox>(form, "comboBoxURL");
                    // An http address is entered first so the URL error can be read after
                    // ValidateChildren, before the valid SiteUrl is put back and Connect is
                    // pressed.
                    url.Text = "http://assemble.example.com";
                    form.ValidateChildren();
                    urlError = Control<ErrorProvider>(form, "errorProviderURL").GetError(url);
                    url.Text = SiteUrl;
                    Control<Button>(form, "connectButton").PerformClick();
                    return true;
                },
                () => Control<ComboBox>(form, "comboBoxProject").DataSource != null,
                () =>
                {
                    // Clicking the combo box is what loads its list, which the following step
                    // waits for.
                    Click(Control<ComboBox>(form, "comboBoxViewOrModel"));
                    return true;
                },
                () => Control<ComboBox>(form, "comboBoxViewOrModel").DataSource != null,
                () =>
                {
                    var project = Control<ComboBox>(form, "comboBoxProject");
                    // Clearing the project makes OK fail validation; the single message asserted
                    // below begins with the validation heading.
                    project.SelectedIndex = -1;
                    Control<Button>(form, "buttonOK").PerformClick();
                    return true;
                });

            Assert.Equal("Invalid URL.", urlError);
            Assert.StartsWith("Validation Errors Occurred.", messages.Single());
        }

        [Fact]
        public void Map_column_refuses_incomplete_mappings()
        {
            // K1 is the header cell being mapped, and a saved mapping would land in its comment.
            Sheet.get_Range("K1").Select();
            FormMapColumn form = null;
            var errors = new List<string>();
            var saveEnabled = true;
            // Mono's ValidateChildren stops at the first control that fails, so one fault at a time.
            Action<string, string[]> apply = (control, providers) =>
            {
                // apply presses Apply, records the first error reported for the control among the
                // given providers, and notes whether Save was enabled.
                Control<Button>(form, "buttonApply").PerformClick();
                // GetError gives an empty string when there is no error, so the filter keeps the
                // first provider that reports one, and null is added if none does.
                errors.Add(providers.Select(p => Control<ErrorProvider>(form, p).GetError(Control<Control>(form, control))).FirstOrDefault(e => e != ""));
                // saveEnabled stays true only if Save was enabled after every Apply, so the
                // assertion below needs at least one Apply to leave it disabled.
                saveEnabled &= Control<Button>(form, "buttonSave").Enabled;
            };
            AsUser(Ribbon.buttonMapColumn.PerformClick,
                () => (form = OpenForm<FormMapColumn>()) != null && Control<ListView>(form, "listViewConnection").Items.Count > 0,
                () =>
                {
                    // Selecting the first connection loads the property lists that the next step
                    // waits on.
                    Control<ListView>(form, "listViewConnection").Items[0].Selected = true;
                    return true;
                },
                () => Control<ComboBox>(form, "comboBoxUpdateProperty").DataSource != null,
                () =>
                {
                    Control<ComboBox>(form, "comboBoxColumn1").SelectedValue = "Notes";
                    // A Contains filter with an empty expression is the first fault.
                    Control<ComboBox>(form, "comboBoxFilterType").SelectedItem = "Contains";
                    apply("textBoxFilter", new[] { "errorProviderTextBoxFilter" });
                    Control<TextBox>(form, "textBoxFilter").Text = "primed";
                    // The second fault is a pattern with no replacement.
                    Control<TextBox>(form, "textBoxPattern").Text = "x";
                    apply("textBoxReplace", new[] { "errorProviderTextBoxReplace" });
                    // Clearing the pattern removes that fault before the third one: an update
                    // property chosen while a data column is also chosen.
                    Control<TextBox>(form, "textBoxPattern").Text = "";
                    Control<ComboBox>(form, "comboBoxUpdateProperty").SelectedValue = "UnitCost";
                    apply("comboBoxColumn1", new[] { "errorProviderComboBoxColumn1", "errorProviderComboBoxUpdateProperty" });
                    // Cancel closes the dialog without writing anything to K1.
                    Control<Button>(form, "buttonCancel").PerformClick();
                    return true;
                });

            Assert.Equal(new[] { "Value cannot be empty.", "Replace required for non empty pattern.", "An Update Property and Report Data Mapping cannot be selected at the same time." }, errors);
            Assert.False(saveEnabled);
        }

        [Fact]
        public void Map_column_lists_a_workbook_connections_columns_or_names_the_one_it_cannot_open()
        {
            // G1 already holds a mapping whose first column is Supplier, and the next step waits
            // until the dialog shows it.
            Sheet.get_Range("G1").Select();
            FormMapColumn form = null;
            List<string> columns = null;
            AsUser(Ribbon.buttonMapColumn.PerformClick,
                () => (form = OpenForm<FormMapColumn>()) != null,
                () => "Supplier".Equals(Control<ComboBox>(form, "comboBoxColumn1").SelectedValue),
                () =>
                {
                    // Items gives the entries as displayed; the leading empty string is the entry
                    // for no column.
                    columns = JobTests.Items(Control<ComboBox>(form, "comboBoxColumn1"));
                    Control<Button>(form, "buttonCancel").PerformClick();
                    return true;
                });
            Assert.Equal(new[] { "", "Lead Time", "Supplier", "Type" }, columns);

            // Pointing the only workbook connection at a folder that does not exist makes the
            // OleDb connection's Open throw, and the dialog reports that.
            Excel.ActiveWorkbook.Connections.Single().OLEDBConnection.Connection = "OLEDB;Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + Folder + "/missing";
            // The dialog still opens when the connection fails; the steps wait for its message
            // before cancelling.
            var messages = AsUser(Ribbon.buttonMapColumn.PerformClick,
                () => (form = OpenForm<FormMapColumn>()) != null,
                () => Messages.Count > 0,
                () =>
                {
                    Control<Button>(form, "buttonCancel").PerformClick();
                    return true;
                });
            // Distinct is applied because the same message may be shown more than once.
            Assert.Equal(new[] { "Error opening connection Parts" }, messages.Distinct());
        }
    }
}
