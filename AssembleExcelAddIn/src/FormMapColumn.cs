/*
 * Dialog that maps one report column to a data source. The user picks a connection from a list
 * made of an Assemble entry followed by the active workbook's connections. They then choose a
 * column type and fill in either source columns, delimiters, filter, regex replace and grouping,
 * or a built-in option. The caller hands in a ColumnMappings with SetColumnMapping before showing
 * the form and reads it back with GetColumnMapping. Apply writes one ColumnMapping into its
 * Mapping dictionary, keyed by the selected connection name. Load fills the fixed choice lists,
 * Shown builds the connection list and restores saved state, and each selection change reloads
 * that connection's column choices; Validating handlers on the inputs gate Apply.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

using System.Data.OleDb;
using Microsoft.Office.Tools.Ribbon;
using Assemble.Public.Data.Details;
using Assemble.Public.Data.Projects;
using AssembleExcelAddIn.Models;
using WorkbookConnection = Microsoft.Office.Interop.Excel.WorkbookConnection;

namespace AssembleExcelAddIn
{
    public partial class FormMapColumn : Form
    {
        /// <summary>
        /// Display text of the first connection list entry and the Mapping key for it; selecting it
        /// loads properties from Assemble instead of querying a workbook connection.
        /// </summary>
        public const string _AssembleConnection = "Assemble Connection";
        /// <summary>
        /// Shared state of the form: set by the caller or created on Shown, changed by Apply and
        /// Clear, and returned by GetColumnMapping. The handlers that read it assume Shown has
        /// already made it non-null.
        /// </summary>
        private ColumnMappings _ColumnMappings;
        /// <summary>
        /// Filter type strings are both the text shown in the filter combo and the FilterType value
        /// Apply stores. The validating switch and the enable rule compare against them, so editing
        /// one changes what saved mappings contain.
        /// </summary>
        internal const string _FilterTypeNone = "None";
        internal const string _FilterTypeIsNotEmpty = "Is Not Empty";
        internal const string _FilterTypeIsEmpty = "Is Empty";
        internal const string _FilterTypeStartsWith = "Starts With";
        internal const string _FilterTypeEndsWith = "Ends With";
        internal const string _FilterTypeContains = "Contains";
        internal const string _FilterTypeSQLLike = "SQL Like e.g %-%";
        internal const string _FilterTypeRegex = @"Regex Exp. e.g. ^\w-\w$";
        internal const string _FilterTypeEquals = "Equals";
        /// <summary>
        /// Grouping strings are likewise shown and stored verbatim as GroupingType.
        /// </summary>
        internal const string _GroupingTypeNone = "None";
        internal const string _GroupingTypeListAllValues = "List All Values";
        internal const string _GroupingTypeFirstNonEmptyValue = "First Non Empty Value";
        internal const string _GroupingTypeSum = "Sum Numeric Value";
        /// <summary>
        /// Shown on both the update property box and column 1 when the two are filled together.
        /// </summary>
        private const string _UpdatePropertyError = "An Update Property and Report Data Mapping cannot be selected at the same time.";

        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        public FormMapColumn()
        {
            InitializeComponent();
        }

        public void SetColumnName(string columnName)
        {
            labelColumnTitle.Text = columnName;
        }

        internal ColumnMappings GetColumnMapping()
        {
            return _ColumnMappings;
        }

        /// <summary>
        /// Returns the Text of the checked radio button, which Apply stores as the mapping type and
        /// SetColumnType matches back. Throws when no button is checked.
        /// </summary>
        private string GetColumnType()
        {
            foreach (var control in groupBoxColumnType.Controls)
            {
                var rb = control as RadioButton;
                if ((rb != null) && (rb.Checked))
                {
                    return rb.Text;
                }
            }
            throw new Exception("Unexpected setting for column type radio buttons.");
        }

        internal void SetColumnMapping(ColumnMappings cm)
        {
            _ColumnMappings = cm;
        }

        /// <summary>
        /// Selects the first listed connection that already has a mapping and loads it, so the form
        /// opens on saved state. With an empty Mapping nothing is selected and the inputs stay
        /// blank.
        /// </summary>
        private void SetDefaultMapping()
        {
            if (_ColumnMappings.Mapping.Count == 0)
            {
                return;
            }

            foreach (ListViewItem lvi in listViewConnection.Items)
            {
                if (_ColumnMappings.Mapping.ContainsKey(lvi.Text))
                {
                    lvi.Selected = true;
                    // The handler is called directly with null arguments; it uses neither of them.
                    listViewConnection_SelectedIndexChanged(null, null);
                    break;
                }
            }
        }

        /// <summary>
        /// Writes "Yes" in the second column for each connection name present in Mapping and blank
        /// otherwise. This relies on every item having been created with one sub item.
        /// </summary>
        private void ShowMappedConnections()
        {
            foreach (ListViewItem lvi in listViewConnection.Items)
            {
                lvi.SubItems[1].Text = _ColumnMappings.Mapping.ContainsKey(lvi.Text) ? "Yes" : "";
            }
            // HeaderSize fits each column to the wider of its header and its contents.
            listViewConnection.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
        }

        /// <summary>
        /// Checks the radio button whose text equals the stored Type; its CheckedChanged handler
        /// then switches the tab and the grouping state. A Type matching no button leaves Key
        /// checked, as set in the designer.
        /// </summary>
        private void SetColumnType()
        {
            foreach (var control in groupBoxColumnType.Controls)
            {
                var rb = control as RadioButton;
                if (rb != null && rb.Text == _ColumnMappings.Type)
                {
                    rb.Checked = true;                    
                }
            }
        }

        /// <summary>
        /// Key columns use the data tab but cannot choose a grouping.
        /// </summary>
        private void radioButtonKey_CheckedChanged(object sender, EventArgs e)
        {
            tabControlMapping.SelectedTab = tabPageDataMapping;
            comboBoxGroupingType.Enabled = false;
        }

        /// <summary>
        /// Data columns use the data tab and may choose a grouping.
        /// </summary>
        private void radioButtonData_CheckedChanged(object sender, EventArgs e)
        {
            tabControlMapping.SelectedTab = tabPageDataMapping;
            comboBoxGroupingType.Enabled = true;
        }

        /// <summary>
        /// Built-in columns use the other tab, so grouping is disabled.
        /// </summary>
        private void radioButtonBuiltIn_CheckedChanged(object sender, EventArgs e)
        {
            tabControlMapping.SelectedTab = tabPageBuiltIn;
            comboBoxGroupingType.Enabled = false;
        }

        /// <summary>
        /// Clears the per-connection inputs. Text boxes are emptied, and the column and update
        /// property combos lose their data source and items so the next connection can rebind them.
        /// Combos with fixed item lists are only reset through Text.
        /// </summary>
        private void ResetMappingControls()
        {
            var controls = new List<Control>()
            {
                textBoxFilter, textBoxReplace, textBoxPattern
            };
            controls.AddRange(GetColumnCBs());
            controls.Add(comboBoxUpdateProperty);

            ResetMappingControls(controls);

            comboBoxFilterType.Text = _FilterTypeNone;
            comboBoxGroupingType.Text = _GroupingTypeNone;
            comboBoxDelimiter1.Text = "";
            comboBoxDelimiter2.Text = "";
            comboBoxBuiltIn.Text = "";
        }

        /// <summary>
        /// Text boxes get empty text. Combo boxes are unbound before their items are cleared, since
        /// Items cannot be changed while a DataSource is set.
        /// </summary>
        private static void ResetMappingControls(List<Control> controls)
        {
            foreach (var control in controls)
            {
                var tb = control as TextBox;
                if (tb != null)
                {
                    tb.Text = "";
                }
                else
                {
                    var cb = control as ComboBox;
                    if (cb != null)
                    {
                        cb.DataSource = null;
                        cb.Items.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Delimiter boxes are returned in the order that Apply reads them and the selection
        /// handler writes them back.
        /// </summary>
        private List<ComboBox> GetDelimiterCBs()
        {
            return new List<ComboBox>() { comboBoxDelimiter1, comboBoxDelimiter2 };
        }

        /// <summary>
        /// Runs "select * from" the selected workbook connection's command text and takes the
        /// reader's field names as the column choices. It binds them, with a blank first entry, to
        /// each of the three column boxes. If no connection has that name, it shows a warning and
        /// returns.
        /// </summary>
        private void LoadConnectionColumns()
        {
            WorkbookConnection wbc = FindWorkbookConnection(listViewConnection.SelectedItems[0].Text);
            if (wbc == null)
            {
                MessageBox.Show("Connection " + listViewConnection.SelectedItems[0].Text + " does not exist.", "Connection problem", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string connectionString = wbc.OLEDBConnection.Connection.ToString();
            List<Column> Columns = new List<Column>();
            // Substring drops the first six characters of the stored connection string before the
            // rest is passed to OleDbConnection.
            using (OleDbConnection oConnection = new OleDbConnection(connectionString.Substring(6)))
            {
                // Closing brackets are doubled so a name containing ']' stays inside the bracketed
                // identifier; for example, a]b becomes [a]]b].
                string tableName = Convert.ToString(wbc.OLEDBConnection.CommandText).Replace("]", "]]");
                using (OleDbCommand oCommand = new OleDbCommand(String.Format("select * from [{0}]", tableName), oConnection))
                {
                    try
                    {
                        oConnection.Open();
                    }
                    catch (OleDbException o)
                    {
                        // Open failures are wrapped together with the connection name; the
                        // selection handler catches this and shows it.
                        throw new Exception("Error opening connection " + wbc.Name, o);
                    }
                    var reader = oCommand.ExecuteReader();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        // Only the field names are used; no rows are read.
                        Columns.Add(new Column() { PropertyID = reader.GetName(i) }); 
                    }
                }
            }

            foreach (var cb in GetColumnCBs())
            {
                // Each box gets its own list, so the three bindings do not share one currency
                // position.
                List<Column> list = Columns
                    .OrderBy(c => c.PropertyID)
                    .ToList();
                // The blank entry stays first after the second sort, because an empty string
                // orders before any other name.
                list.Insert(0, new Column() { PropertyID = "" });
                cb.DataSource = list
                    .OrderBy(c => c.PropertyID)
                    .ToList();
                cb.ValueMember = "PropertyId";
                cb.DisplayMember = "PropertyId";
            }
        }

        /// <summary>
        /// Matches names case-insensitively over the active workbook's connections and returns null
        /// when none matches.
        /// </summary>
        private static WorkbookConnection FindWorkbookConnection(string connectionName)
        {
            foreach (WorkbookConnection wbc in Globals.ThisAddIn.Application.ActiveWorkbook.Connections)
            {
                if (String.Equals(wbc.Name, connectionName, System.StringComparison.OrdinalIgnoreCase))
                {
                    return wbc;
                }
            }

            return null;
        }

        private List<ComboBox> GetColumnCBs()
        {
            return new List<ComboBox>() { comboBoxColumn1, comboBoxColumn2, comboBoxColumn3 };
        }

        /// <summary>
        /// Points AssembleData at the "AssembleConnection" connection. It then binds every column
        /// box to the Assemble properties sorted by name, with a blank Id/Name entry first meaning
        /// no column.
        /// </summary>
        private async Task LoadAssembleColumnsAsync()
        {
            AssembleData.SetConnection(RibbonAssemble.GetAssembleConnection("AssembleConnection"));

            foreach (var cb in GetColumnCBs())
            {
                // ValueMember and DisplayMember are set before DataSource, so the box shows names
                // and SelectedValue yields the Id.
                cb.ValueMember = "Id";
                cb.DisplayMember = "Name";
                // The property dictionary is awaited once for each box.
                var propertyDict = await AssembleData.GetAssembleIdToPropertiesDictAsync();
                var propertyList = propertyDict.Values.OrderBy(p => p.Name).ToList();
                propertyList.Insert(0, new Property() { Id = "", Name = "" });
                cb.DataSource = propertyList;
            }
        }

        /// <summary>
        /// Limits the update property choices to properties whose source is the organization
        /// database, plus the one with Id "UnitCost". They are sorted by name, with a blank first
        /// entry meaning no update property.
        /// </summary>
        private async Task LoadUpdatePropertyAsync()
        {
            AssembleData.SetConnection(RibbonAssemble.GetAssembleConnection("AssembleConnection"));
            comboBoxUpdateProperty.ValueMember = "Id";
            comboBoxUpdateProperty.DisplayMember = "Name";
            var propertyDict = await AssembleData.GetAssembleIdToPropertiesDictAsync();
            var propertyList = propertyDict.Values
                .Where(p => p.Source == DetailsProperty.DetailsPropertySources.OrganizationDB || p.Id == "UnitCost")
                .OrderBy(p => p.Name)
                .ToList();
            propertyList.Insert(0, new Property() { Id = "", Name = "" });
            comboBoxUpdateProperty.DataSource = propertyList;
        }

        /// <summary>
        /// Runs every Validating handler through ValidateChildren; on any failure Save is disabled
        /// and nothing is stored. Otherwise it builds a ColumnMapping from the visible tab and
        /// stores it under the selected connection's name, replacing any earlier mapping for that
        /// connection.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            var valid = ValidateChildren();

            if (!valid)
            {
                buttonSave.Enabled = false;
                return;
            }
            else
            {
                buttonSave.Enabled = true;
            }

            // Type and UpdatePropertyId belong to the whole ColumnMappings, so applying on any
            // connection overwrites them for all connections.
            _ColumnMappings.Type = GetColumnType();
            _ColumnMappings.UpdatePropertyId = comboBoxUpdateProperty.SelectedValue?.ToString() ?? "";
            var columnMapping = new ColumnMapping();
            // On the built-in tab only the chosen option is stored; the data tab fields are not
            // stored.
            if (tabControlMapping.SelectedTab == tabPageBuiltIn)
            {
                columnMapping.BuiltIn = new BuiltIn(comboBoxBuiltIn.Text);
            }
            else
            {
                // Blank column choices are skipped, so selecting columns 1 and 3 stores two
                // Columns in that order.
                foreach (var comboBox in GetColumnCBs())
                {
                    string propertyId = comboBox.SelectedValue?.ToString() ?? "";
                    if (!string.IsNullOrEmpty(propertyId))
                    {
                        columnMapping.Columns.Add(new Column(propertyId)); 
                    }
                }

                // Empty delimiters are skipped too: delimiter 1 empty and delimiter 2 "-" stores
                // just ["-"].
                foreach (var comboBox in GetDelimiterCBs())
                {                    
                    var text = comboBox.Text;
                    if (!string.IsNullOrEmpty(text))
                    {
                        columnMapping.Delimiters.Add(text);
                    }
                }

                columnMapping.FilterType = comboBoxFilterType.Text;
                columnMapping.FilterExp = textBoxFilter.Text;
                columnMapping.Pattern = textBoxPattern.Text;
                columnMapping.Replace = textBoxReplace.Text;
                columnMapping.GroupingType = comboBoxGroupingType.Text;                
            }

            // Needs a selected item; Apply is enabled only while one is selected.
            _ColumnMappings.Mapping[listViewConnection.SelectedItems[0].Text] = columnMapping;

            ShowMappedConnections();
        }

        /// <summary>
        /// Runs after Load, so the fixed lists already exist before saved values are selected. With
        /// no mapping passed in, it starts a fresh one of type Data.
        /// </summary>
        private void FormMapColumn_Shown(object sender, EventArgs e)
        {
            if (_ColumnMappings == null)
            {
                _ColumnMappings = new ColumnMappings("Data");
            }

            listViewConnection.Items.Clear();
            // The Assemble entry always comes first. Each entry gets an empty second sub item that
            // ShowMappedConnections fills.
            listViewConnection.Items.Add(_AssembleConnection).SubItems.Add("");
            foreach (WorkbookConnection wbc in Globals.ThisAddIn.Application.ActiveWorkbook.Connections)
            {
                listViewConnection.Items.Add(wbc.Name).SubItems.Add("");
            }

            // The type is restored first, then the saved connection is selected and loaded, then
            // the mapped flags are drawn.
            SetColumnType();
            SetDefaultMapping();
            ShowMappedConnections();
        }

        /// <summary>
        /// Item order here is the drop-down order; None is selected initially.
        /// </summary>
        private void LoadFilterTypeCB()
        {
            comboBoxFilterType.Items.Add(_FilterTypeNone);            
            comboBoxFilterType.Items.Add(_FilterTypeIsNotEmpty);
            comboBoxFilterType.Items.Add(_FilterTypeIsEmpty);
            comboBoxFilterType.Items.Add(_FilterTypeEquals);
            comboBoxFilterType.Items.Add(_FilterTypeStartsWith);            
            comboBoxFilterType.Items.Add(_FilterTypeEndsWith);            
            comboBoxFilterType.Items.Add(_FilterTypeContains);
            comboBoxFilterType.Items.Add(_FilterTypeSQLLike);
            comboBoxFilterType.Items.Add(_FilterTypeRegex);            
            comboBoxFilterType.Text = _FilterTypeNone;
        }

        private void LoadGroupingTypeCB()
        {
            comboBoxGroupingType.Items.Add(_GroupingTypeNone);
            comboBoxGroupingType.Items.Add(_GroupingTypeFirstNonEmptyValue);
            comboBoxGroupingType.Items.Add(_GroupingTypeListAllValues);
            comboBoxGroupingType.Items.Add(_GroupingTypeSum);
            comboBoxGroupingType.Text = _GroupingTypeNone;
        }

        /// <summary>
        /// Fills the lists whose items never change: built-in option types, filter types and
        /// grouping types.
        /// </summary>
        private void FormMapColumn_Load(object sender, EventArgs e)
        {
            BuiltIn.Options.ForEach(b => comboBoxBuiltIn.Items.Add(b.Type));
            LoadFilterTypeCB();
            LoadGroupingTypeCB();
        }

        /// <summary>
        /// Removes the selected connection's mapping, if any, and blanks the inputs; Save is
        /// enabled because the mappings changed. Clear is only enabled while a mapped item is
        /// selected.
        /// </summary>
        private void buttonClear_Click(object sender, EventArgs e)
        {
            buttonSave.Enabled = true;
            if (_ColumnMappings.Mapping.ContainsKey(listViewConnection.SelectedItems[0].Text))
            {
                _ColumnMappings.Mapping.Remove(listViewConnection.SelectedItems[0].Text);
            }
            ShowMappedConnections();
            ResetMappingControls();
        }

        /// <summary>
        /// The filter expression box is disabled for None and Is Not Empty; every other type
        /// enables it.
        /// </summary>
        private void comboBoxFilterType_SelectedIndexChanged(object sender, EventArgs e)
        {
            textBoxFilter.Enabled = !((comboBoxFilterType.Text == _FilterTypeIsNotEmpty) || (comboBoxFilterType.Text == _FilterTypeNone));
        }
                
        /// <summary>
        /// A regex filter expression must compile, and the text-comparison types need a non-empty
        /// expression. None, Is Empty and Is Not Empty are not checked here.
        /// </summary>
        private void textBoxFilter_Validating(object sender, CancelEventArgs e)
        {
            errorProviderTextBoxFilter.Clear();

            switch (comboBoxFilterType.Text)
            {
                case _FilterTypeRegex:
                    try
                    {
                        // Matching against an empty string forces the pattern to be parsed, and an
                        // invalid pattern throws ArgumentException. The match result itself is
                        // discarded.
                        Regex.IsMatch("", textBoxFilter.Text);
                    }
                    catch (ArgumentException ex)
                    {
                        errorProviderTextBoxFilter.SetError(textBoxFilter, ex.Message);
                        e.Cancel = true;
                    }
                    break;

                case _FilterTypeContains:
                case _FilterTypeStartsWith:
                case _FilterTypeEndsWith:
                case _FilterTypeSQLLike:
                case _FilterTypeEquals:
                    if (String.IsNullOrEmpty(textBoxFilter.Text))
                    {
                        errorProviderTextBoxFilter.SetError(textBoxFilter, "Value cannot be empty.");
                        e.Cancel = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// An empty pattern passes, since it is a valid regex.
        /// </summary>
        private void textBoxPattern_Validating(object sender, CancelEventArgs e)
        {
            errorProviderTextBoxPattern.Clear();

            try
            {
                Regex.IsMatch("", textBoxPattern.Text);
            }
            catch (ArgumentException ex)
            {
                errorProviderTextBoxPattern.SetError(textBoxPattern, ex.Message);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Pattern and replacement must be both filled or both empty. Pattern "\d+" with an empty
        /// replace fails, and so does an empty pattern with replace "x".
        /// </summary>
        private void textBoxReplace_Validating(object sender, CancelEventArgs e)
        {
            errorProviderTextBoxReplace.Clear();

            if (!String.IsNullOrEmpty(textBoxPattern.Text) && String.IsNullOrEmpty(textBoxReplace.Text))
            {
                errorProviderTextBoxReplace.SetError(textBoxReplace, "Replace required for non empty pattern.");
                e.Cancel = true;
            }

            if (String.IsNullOrEmpty(textBoxPattern.Text) && !String.IsNullOrEmpty(textBoxReplace.Text))
            {
                errorProviderTextBoxReplace.SetError(textBoxReplace, "Replace should be empty for empty pattern.");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Applies on the data tab only. The first rule: outside Key type, an update property and
        /// column 1 cannot both be set. The second: an empty column 1 is always an error for Key
        /// type, and for other types only when no update property is set either. For example, Data
        /// type with column 1 empty and update property UnitCost passes.
        /// </summary>
        private void comboBoxColumn1_Validating(object sender, CancelEventArgs e)
        {
            errorProviderComboBoxColumn1.Clear();

            if (tabControlMapping.SelectedTab == tabPageDataMapping
                && !String.IsNullOrWhiteSpace(comboBoxUpdateProperty.Text)
                && !String.IsNullOrWhiteSpace(comboBoxColumn1.Text)
                && !radioButtonKey.Checked)
            {
                // Both marks go on this provider, so clearing it at the top of the next run
                // removes both.
                errorProviderComboBoxColumn1.SetError(comboBoxUpdateProperty, _UpdatePropertyError);
                errorProviderComboBoxColumn1.SetError(comboBoxColumn1, _UpdatePropertyError);
                e.Cancel = true;
                return;
            }

            if (tabControlMapping.SelectedTab == tabPageDataMapping
                && String.IsNullOrWhiteSpace(comboBoxColumn1.Text)
                // If not set as key type, then either data mapping or update property has to be completed
                && ((!radioButtonKey.Checked && String.IsNullOrWhiteSpace(comboBoxUpdateProperty.Text)
                // If set as key type, then report data mapping must be completed.
                || (radioButtonKey.Checked)
                )))
            {
                errorProviderComboBoxColumn1.SetError(comboBoxColumn1, "At least one property must be mapped.");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Declared async void because it is an event handler. Exceptions, including those from the
        /// awaited loads, are logged and shown here rather than propagated. The wait cursor stays
        /// until the awaits finish.
        /// </summary>
        private async void listViewConnection_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                // Save is disabled on each selection change; only Apply or Clear re-enable it.
                buttonSave.Enabled = false;
                buttonApply.Enabled = listViewConnection.SelectedItems.Count > 0;
                buttonClear.Enabled = (listViewConnection.SelectedItems.Count > 0)
                    && _ColumnMappings.Mapping.ContainsKey(listViewConnection.SelectedItems[0].Text);
                // The reset happens before the early return, so deselecting leaves the inputs
                // blank.
                ResetMappingControls();

                if (listViewConnection.SelectedItems.Count == 0)
                {
                    return;
                }

                if (listViewConnection.SelectedItems[0].Text == _AssembleConnection)
                {
                    await LoadAssembleColumnsAsync();
                }
                else
                {
                    LoadConnectionColumns();
                }

                await LoadUpdatePropertyAsync();

                // Connections without a saved mapping stop here, with the freshly loaded choices
                // left unselected.
                if (!_ColumnMappings.Mapping.ContainsKey(listViewConnection.SelectedItems[0].Text)) return;
                
                var cm = _ColumnMappings.Mapping[listViewConnection.SelectedItems[0].Text];
                // An empty stored filter type maps back to None.
                comboBoxFilterType.Text = String.IsNullOrEmpty(cm.FilterType) ? _FilterTypeNone : cm.FilterType;
                textBoxFilter.Text = cm.FilterExp;
                textBoxPattern.Text = cm.Pattern;
                textBoxReplace.Text = cm.Replace;
                comboBoxGroupingType.Text = cm.GroupingType;
                comboBoxBuiltIn.Text = cm.BuiltIn.Type;
                var index = 0;
                // Columns and delimiters are written into the boxes by position. Apply stores at
                // most three columns and two delimiters, which matches the box counts.
                // SelectedValue is matched against the bound value member.
                cm.Columns
                    .ForEach(c => GetColumnCBs()[index++].SelectedValue = c.PropertyID ?? "");
                index = 0;
                cm.Delimiters
                    .ForEach(d => GetDelimiterCBs()[index++].Text = d);

                // The update property is form-wide, so the same value is restored for every
                // connection.
                comboBoxUpdateProperty.SelectedValue = _ColumnMappings.UpdatePropertyId ?? "";
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                MessageBox.Show(RibbonAssemble.GetExceptionMessage(ex), "Error Occurred", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// An option must be chosen, but only while the built-in tab is showing.
        /// </summary>
        private void comboBoxBuiltIn_Validating(object sender, CancelEventArgs e)
        {
            errorProviderComboBoxBuiltIn.Clear();
            if ((tabControlMapping.SelectedTab == tabPageBuiltIn) && 
                String.IsNullOrWhiteSpace(comboBoxBuiltIn.Text))
            {
                errorProviderComboBoxBuiltIn.SetError(comboBoxBuiltIn, "Please select a Built-In option.");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Mirrors the first column 1 rule but without the Key check. On the data tab, validating
        /// this box rejects the pair even for Key columns.
        /// </summary>
        private void comboBoxUpdateProperty_Validating(object sender, CancelEventArgs e)
        {
            errorProviderComboBoxUpdateProperty.Clear();

            if ((tabControlMapping.SelectedTab == tabPageDataMapping)
                && !string.IsNullOrWhiteSpace(comboBoxUpdateProperty.Text) 
                && !string.IsNullOrWhiteSpace(comboBoxColumn1.Text))
            {
                errorProviderComboBoxUpdateProperty.SetError(comboBoxUpdateProperty, _UpdatePropertyError);
                errorProviderComboBoxUpdateProperty.SetError(comboBoxColumn1, _UpdatePropertyError);
                e.Cancel = true;
            }
        }

        private void tabControlMapping_Selected(object sender, TabControlEventArgs e)
        {
            // The tab drives the radio buttons. The built-in tab checks Built In, and the data tab
            // checks Data unless Key is checked.
            if (e.TabPage == tabPageBuiltIn)
            {
                radioButtonBuiltIn.Checked = true;
            }
            else if (!radioButtonKey.Checked)
            {
                radioButtonData.Checked = true;
            }
        }
    }
}
