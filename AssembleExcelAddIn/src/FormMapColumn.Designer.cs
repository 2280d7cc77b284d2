namespace AssembleExcelAddIn
{
    partial class FormMapColumn
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxColumnProperties = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxUpdateReportAction = new System.Windows.Forms.ComboBox();
            this.comboBoxUpdateProperty = new System.Windows.Forms.ComboBox();
            this.labelUpdateProperty = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelColumnTitle = new System.Windows.Forms.Label();
            this.groupBoxColumnType = new System.Windows.Forms.GroupBox();
            this.radioButtonBuiltIn = new System.Windows.Forms.RadioButton();
            this.radioButtonData = new System.Windows.Forms.RadioButton();
            this.radioButtonKey = new System.Windows.Forms.RadioButton();
            this.groupBoxConnection = new System.Windows.Forms.GroupBox();
            this.listViewConnection = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMapped = new System.Windows.Forms.ColumnHeader();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonClear = new System.Windows.Forms.Button();
            this.buttonApply = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.tabControlMapping = new System.Windows.Forms.TabControl();
            this.tabPageDataMapping = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.comboBoxGroupingType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panelReplace = new System.Windows.Forms.Panel();
            this.textBoxPattern = new System.Windows.Forms.TextBox();
            this.labelPattern = new System.Windows.Forms.Label();
            this.textBoxReplace = new System.Windows.Forms.TextBox();
            this.labelReplace = new System.Windows.Forms.Label();
            this.panelFilter = new System.Windows.Forms.Panel();
            this.comboBoxFilterType = new System.Windows.Forms.ComboBox();
            this.labelFilter = new System.Windows.Forms.Label();
            this.textBoxFilter = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxDelimiter2 = new System.Windows.Forms.ComboBox();
            this.labelDelimiter2 = new System.Windows.Forms.Label();
            this.comboBoxDelimiter1 = new System.Windows.Forms.ComboBox();
            this.labelDelimiter1 = new System.Windows.Forms.Label();
            this.comboBoxColumn3 = new System.Windows.Forms.ComboBox();
            this.labelCol2 = new System.Windows.Forms.Label();
            this.labelCol3 = new System.Windows.Forms.Label();
            this.labelCol1 = new System.Windows.Forms.Label();
            this.comboBoxColumn2 = new System.Windows.Forms.ComboBox();
            this.comboBoxColumn1 = new System.Windows.Forms.ComboBox();
            this.tabPageBuiltIn = new System.Windows.Forms.TabPage();
            this.comboBoxBuiltIn = new System.Windows.Forms.ComboBox();
            this.errorProviderTextBoxFilter = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProviderTextBoxPattern = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProviderTextBoxReplace = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProviderComboBoxColumn1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProviderComboBoxBuiltIn = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProviderComboBoxUpdateProperty = new System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxColumnProperties.SuspendLayout();
            this.groupBoxColumnType.SuspendLayout();
            this.groupBoxConnection.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabControlMapping.SuspendLayout();
            this.tabPageDataMapping.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelReplace.SuspendLayout();
            this.panelFilter.SuspendLayout();
            this.tabPageBuiltIn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderTextBoxFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderTextBoxPattern)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderTextBoxReplace)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderComboBoxColumn1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderComboBoxBuiltIn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderComboBoxUpdateProperty)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 37F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 23F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.Controls.Add(this.groupBoxColumnProperties, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxColumnType, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxConnection, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(579, 131);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // groupBoxColumnProperties
            // 
            this.groupBoxColumnProperties.Controls.Add(this.label3);
            this.groupBoxColumnProperties.Controls.Add(this.comboBoxUpdateReportAction);
            this.groupBoxColumnProperties.Controls.Add(this.comboBoxUpdateProperty);
            this.groupBoxColumnProperties.Controls.Add(this.labelUpdateProperty);
            this.groupBoxColumnProperties.Controls.Add(this.labelTitle);
            this.groupBoxColumnProperties.Controls.Add(this.labelColumnTitle);
            this.groupBoxColumnProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxColumnProperties.Location = new System.Drawing.Point(3, 3);
            this.groupBoxColumnProperties.Name = "groupBoxColumnProperties";
            this.groupBoxColumnProperties.Size = new System.Drawing.Size(208, 125);
            this.groupBoxColumnProperties.TabIndex = 0;
            this.groupBoxColumnProperties.TabStop = false;
            this.groupBoxColumnProperties.Text = "Report Column Properties";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Enabled = false;
            this.label3.Location = new System.Drawing.Point(8, 86);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(113, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Update Report Action:";
            this.label3.Visible = false;
            // 
            // comboBoxUpdateReportAction
            // 
            this.comboBoxUpdateReportAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUpdateReportAction.Enabled = false;
            this.comboBoxUpdateReportAction.FormattingEnabled = true;
            this.comboBoxUpdateReportAction.Location = new System.Drawing.Point(8, 101);
            this.comboBoxUpdateReportAction.Margin = new System.Windows.Forms.Padding(2);
            this.comboBoxUpdateReportAction.Name = "comboBoxUpdateReportAction";
            this.comboBoxUpdateReportAction.Size = new System.Drawing.Size(176, 21);
            this.comboBoxUpdateReportAction.TabIndex = 5;
            this.comboBoxUpdateReportAction.Visible = false;
            // 
            // comboBoxUpdateProperty
            // 
            this.comboBoxUpdateProperty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUpdateProperty.FormattingEnabled = true;
            this.comboBoxUpdateProperty.Location = new System.Drawing.Point(8, 62);
            this.comboBoxUpdateProperty.Margin = new System.Windows.Forms.Padding(2);
            this.comboBoxUpdateProperty.Name = "comboBoxUpdateProperty";
            this.comboBoxUpdateProperty.Size = new System.Drawing.Size(176, 21);
            this.comboBoxUpdateProperty.TabIndex = 4;
            this.comboBoxUpdateProperty.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxUpdateProperty_Validating);
            // 
            // labelUpdateProperty
            // 
            this.labelUpdateProperty.AutoSize = true;
            this.labelUpdateProperty.Location = new System.Drawing.Point(8, 47);
            this.labelUpdateProperty.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelUpdateProperty.Name = "labelUpdateProperty";
            this.labelUpdateProperty.Size = new System.Drawing.Size(87, 13);
            this.labelUpdateProperty.TabIndex = 3;
            this.labelUpdateProperty.Text = "Update Property:";
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new System.Drawing.Point(8, 18);
            this.labelTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(30, 13);
            this.labelTitle.TabIndex = 2;
            this.labelTitle.Text = "Title:";
            // 
            // labelColumnTitle
            // 
            this.labelColumnTitle.AutoSize = true;
            this.labelColumnTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelColumnTitle.Location = new System.Drawing.Point(43, 18);
            this.labelColumnTitle.Name = "labelColumnTitle";
            this.labelColumnTitle.Size = new System.Drawing.Size(73, 13);
            this.labelColumnTitle.TabIndex = 1;
            this.labelColumnTitle.Text = "ColumnTitle";
            // 
            // groupBoxColumnType
            // 
            this.groupBoxColumnType.Controls.Add(this.radioButtonBuiltIn);
            this.groupBoxColumnType.Controls.Add(this.radioButtonData);
            this.groupBoxColumnType.Controls.Add(this.radioButtonKey);
            this.groupBoxColumnType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxColumnType.Location = new System.Drawing.Point(217, 3);
            this.groupBoxColumnType.Name = "groupBoxColumnType";
            this.groupBoxColumnType.Size = new System.Drawing.Size(127, 125);
            this.groupBoxColumnType.TabIndex = 1;
            this.groupBoxColumnType.TabStop = false;
            this.groupBoxColumnType.Text = "Column Type";
            // 
            // radioButtonBuiltIn
            // 
            this.radioButtonBuiltIn.AutoSize = true;
            this.radioButtonBuiltIn.Location = new System.Drawing.Point(6, 66);
            this.radioButtonBuiltIn.Name = "radioButtonBuiltIn";
            this.radioButtonBuiltIn.Size = new System.Drawing.Size(57, 17);
            this.radioButtonBuiltIn.TabIndex = 2;
            this.radioButtonBuiltIn.Text = "Built In";
            this.radioButtonBuiltIn.UseVisualStyleBackColor = true;
            this.radioButtonBuiltIn.CheckedChanged += new System.EventHandler(this.radioButtonBuiltIn_CheckedChanged);
            // 
            // radioButtonData
            // 
            this.radioButtonData.AutoSize = true;
            this.radioButtonData.Location = new System.Drawing.Point(6, 43);
            this.radioButtonData.Name = "radioButtonData";
            this.radioButtonData.Size = new System.Drawing.Size(48, 17);
            this.radioButtonData.TabIndex = 1;
            this.radioButtonData.Text = "Data";
            this.radioButtonData.UseVisualStyleBackColor = true;
            this.radioButtonData.CheckedChanged += new System.EventHandler(this.radioButtonData_CheckedChanged);
            // 
            // radioButtonKey
            // 
            this.radioButtonKey.AutoSize = true;
            this.radioButtonKey.Checked = true;
            this.radioButtonKey.Location = new System.Drawing.Point(7, 20);
            this.radioButtonKey.Name = "radioButtonKey";
            this.radioButtonKey.Size = new System.Drawing.Size(43, 17);
            this.radioButtonKey.TabIndex = 0;
            this.radioButtonKey.TabStop = true;
            this.radioButtonKey.Text = "Key";
            this.radioButtonKey.UseVisualStyleBackColor = true;
            this.radioButtonKey.CheckedChanged += new System.EventHandler(this.radioButtonKey_CheckedChanged);
            // 
            // groupBoxConnection
            // 
            this.groupBoxConnection.Controls.Add(this.listViewConnection);
            this.groupBoxConnection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxConnection.Location = new System.Drawing.Point(350, 3);
            this.groupBoxConnection.Name = "groupBoxConnection";
            this.groupBoxConnection.Size = new System.Drawing.Size(226, 125);
            this.groupBoxConnection.TabIndex = 2;
            this.groupBoxConnection.TabStop = false;
            this.groupBoxConnection.Text = "Connection";
            // 
            // listViewConnection
            // 
            this.listViewConnection.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderMapped});
            this.listViewConnection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewConnection.FullRowSelect = true;
            this.listViewConnection.HideSelection = false;
            this.listViewConnection.Location = new System.Drawing.Point(3, 16);
            this.listViewConnection.Margin = new System.Windows.Forms.Padding(2);
            this.listViewConnection.MultiSelect = false;
            this.listViewConnection.Name = "listViewConnection";
            this.listViewConnection.Size = new System.Drawing.Size(220, 106);
            this.listViewConnection.TabIndex = 0;
            this.listViewConnection.UseCompatibleStateImageBehavior = false;
            this.listViewConnection.View = System.Windows.Forms.View.Details;
            this.listViewConnection.SelectedIndexChanged += new System.EventHandler(this.listViewConnection_SelectedIndexChanged);
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 170;
            // 
            // columnHeaderMapped
            // 
            this.columnHeaderMapped.Text = "Mapped";
            this.columnHeaderMapped.Width = 100;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonClear);
            this.groupBox1.Controls.Add(this.buttonApply);
            this.groupBox1.Controls.Add(this.buttonCancel);
            this.groupBox1.Controls.Add(this.buttonSave);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox1.Location = new System.Drawing.Point(0, 310);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(579, 41);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            // 
            // buttonClear
            // 
            this.buttonClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClear.Enabled = false;
            this.buttonClear.Location = new System.Drawing.Point(218, 10);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(146, 23);
            this.buttonClear.TabIndex = 1;
            this.buttonClear.Text = "Clear Column Mapping";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // buttonApply
            // 
            this.buttonApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonApply.Enabled = false;
            this.buttonApply.Location = new System.Drawing.Point(54, 10);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(158, 23);
            this.buttonApply.TabIndex = 0;
            this.buttonApply.Text = "Apply Column Mapping";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.CausesValidation = false;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(370, 10);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(55, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSave.CausesValidation = false;
            this.buttonSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonSave.Enabled = false;
            this.buttonSave.Location = new System.Drawing.Point(431, 10);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(142, 23);
            this.buttonSave.TabIndex = 3;
            this.buttonSave.Text = "Save Column Mappings";
            this.buttonSave.UseVisualStyleBackColor = true;
            // 
            // tabControlMapping
            // 
            this.tabControlMapping.Controls.Add(this.tabPageDataMapping);
            this.tabControlMapping.Controls.Add(this.tabPageBuiltIn);
            this.tabControlMapping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlMapping.Location = new System.Drawing.Point(0, 131);
            this.tabControlMapping.Name = "tabControlMapping";
            this.tabControlMapping.SelectedIndex = 0;
            this.tabControlMapping.Size = new System.Drawing.Size(579, 179);
            this.tabControlMapping.TabIndex = 0;
            this.tabControlMapping.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControlMapping_Selected);
            // 
            // tabPageDataMapping
            // 
            this.tabPageDataMapping.Controls.Add(this.panel1);
            this.tabPageDataMapping.Controls.Add(this.panelReplace);
            this.tabPageDataMapping.Controls.Add(this.panelFilter);
            this.tabPageDataMapping.Controls.Add(this.comboBoxDelimiter2);
            this.tabPageDataMapping.Controls.Add(this.labelDelimiter2);
            this.tabPageDataMapping.Controls.Add(this.comboBoxDelimiter1);
            this.tabPageDataMapping.Controls.Add(this.labelDelimiter1);
            this.tabPageDataMapping.Controls.Add(this.comboBoxColumn3);
            this.tabPageDataMapping.Controls.Add(this.labelCol2);
            this.tabPageDataMapping.Controls.Add(this.labelCol3);
            this.tabPageDataMapping.Controls.Add(this.labelCol1);
            this.tabPageDataMapping.Controls.Add(this.comboBoxColumn2);
            this.tabPageDataMapping.Controls.Add(this.comboBoxColumn1);
            this.tabPageDataMapping.Location = new System.Drawing.Point(4, 22);
            this.tabPageDataMapping.Name = "tabPageDataMapping";
            this.tabPageDataMapping.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageDataMapping.Size = new System.Drawing.Size(571, 153);
            this.tabPageDataMapping.TabIndex = 0;
            this.tabPageDataMapping.Text = "Data Mapping";
            this.tabPageDataMapping.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.comboBoxGroupingType);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Location = new System.Drawing.Point(253, 113);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(314, 33);
            this.panel1.TabIndex = 0;
            // 
            // comboBoxGroupingType
            // 
            this.comboBoxGroupingType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGroupingType.FormattingEnabled = true;
            this.comboBoxGroupingType.Location = new System.Drawing.Point(99, 7);
            this.comboBoxGroupingType.Margin = new System.Windows.Forms.Padding(2);
            this.comboBoxGroupingType.Name = "comboBoxGroupingType";
            this.comboBoxGroupingType.Size = new System.Drawing.Size(179, 21);
            this.comboBoxGroupingType.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(39, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Grouping:";
            // 
            // panelReplace
            // 
            this.panelReplace.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelReplace.Controls.Add(this.textBoxPattern);
            this.panelReplace.Controls.Add(this.labelPattern);
            this.panelReplace.Controls.Add(this.textBoxReplace);
            this.panelReplace.Controls.Add(this.labelReplace);
            this.panelReplace.Location = new System.Drawing.Point(253, 63);
            this.panelReplace.Margin = new System.Windows.Forms.Padding(2);
            this.panelReplace.Name = "panelReplace";
            this.panelReplace.Size = new System.Drawing.Size(314, 48);
            this.panelReplace.TabIndex = 11;
            // 
            // textBoxPattern
            // 
            this.textBoxPattern.Location = new System.Drawing.Point(99, 3);
            this.textBoxPattern.Name = "textBoxPattern";
            this.textBoxPattern.Size = new System.Drawing.Size(179, 20);
            this.textBoxPattern.TabIndex = 2;
            this.textBoxPattern.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxPattern_Validating);
            // 
            // labelPattern
            // 
            this.labelPattern.AutoSize = true;
            this.labelPattern.Location = new System.Drawing.Point(12, 5);
            this.labelPattern.Name = "labelPattern";
            this.labelPattern.Size = new System.Drawing.Size(81, 13);
            this.labelPattern.TabIndex = 0;
            this.labelPattern.Text = "Regex. Pattern:";
            // 
            // textBoxReplace
            // 
            this.textBoxReplace.Location = new System.Drawing.Point(99, 25);
            this.textBoxReplace.Name = "textBoxReplace";
            this.textBoxReplace.Size = new System.Drawing.Size(179, 20);
            this.textBoxReplace.TabIndex = 3;
            this.textBoxReplace.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxReplace_Validating);
            // 
            // labelReplace
            // 
            this.labelReplace.AutoSize = true;
            this.labelReplace.Location = new System.Drawing.Point(8, 29);
            this.labelReplace.Name = "labelReplace";
            this.labelReplace.Size = new System.Drawing.Size(87, 13);
            this.labelReplace.TabIndex = 1;
            this.labelReplace.Text = "Regex. Replace:";
            // 
            // panelFilter
            // 
            this.panelFilter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFilter.Controls.Add(this.comboBoxFilterType);
            this.panelFilter.Controls.Add(this.labelFilter);
            this.panelFilter.Controls.Add(this.textBoxFilter);
            this.panelFilter.Controls.Add(this.label1);
            this.panelFilter.Location = new System.Drawing.Point(253, 8);
            this.panelFilter.Margin = new System.Windows.Forms.Padding(2);
            this.panelFilter.Name = "panelFilter";
            this.panelFilter.Size = new System.Drawing.Size(314, 53);
            this.panelFilter.TabIndex = 10;
            // 
            // comboBoxFilterType
            // 
            this.comboBoxFilterType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFilterType.FormattingEnabled = true;
            this.comboBoxFilterType.Location = new System.Drawing.Point(99, 7);
            this.comboBoxFilterType.Margin = new System.Windows.Forms.Padding(2);
            this.comboBoxFilterType.Name = "comboBoxFilterType";
            this.comboBoxFilterType.Size = new System.Drawing.Size(179, 21);
            this.comboBoxFilterType.TabIndex = 2;
            this.comboBoxFilterType.SelectedIndexChanged += new System.EventHandler(this.comboBoxFilterType_SelectedIndexChanged);
            // 
            // labelFilter
            // 
            this.labelFilter.AutoSize = true;
            this.labelFilter.Location = new System.Drawing.Point(34, 11);
            this.labelFilter.Name = "labelFilter";
            this.labelFilter.Size = new System.Drawing.Size(59, 13);
            this.labelFilter.TabIndex = 0;
            this.labelFilter.Text = "Filter Type:";
            // 
            // textBoxFilter
            // 
            this.textBoxFilter.Location = new System.Drawing.Point(99, 31);
            this.textBoxFilter.Name = "textBoxFilter";
            this.textBoxFilter.Size = new System.Drawing.Size(179, 20);
            this.textBoxFilter.TabIndex = 3;
            this.textBoxFilter.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxFilter_Validating);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(37, 34);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Filter Exp.:";
            // 
            // comboBoxDelimiter2
            // 
            this.comboBoxDelimiter2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDelimiter2.FormattingEnabled = true;
            this.comboBoxDelimiter2.Items.AddRange(new object[] {
            "",
            "-",
            "_",
            ":"});
            this.comboBoxDelimiter2.Location = new System.Drawing.Point(48, 82);
            this.comboBoxDelimiter2.Name = "comboBoxDelimiter2";
            this.comboBoxDelimiter2.Size = new System.Drawing.Size(68, 21);
            this.comboBoxDelimiter2.TabIndex = 8;
            // 
            // labelDelimiter2
            // 
            this.labelDelimiter2.AutoSize = true;
            this.labelDelimiter2.Location = new System.Drawing.Point(8, 86);
            this.labelDelimiter2.Name = "labelDelimiter2";
            this.labelDelimiter2.Size = new System.Drawing.Size(35, 13);
            this.labelDelimiter2.TabIndex = 3;
            this.labelDelimiter2.Text = "Del 2:";
            // 
            // comboBoxDelimiter1
            // 
            this.comboBoxDelimiter1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDelimiter1.FormattingEnabled = true;
            this.comboBoxDelimiter1.Items.AddRange(new object[] {
            "",
            "-",
            "_",
            ":"});
            this.comboBoxDelimiter1.Location = new System.Drawing.Point(48, 31);
            this.comboBoxDelimiter1.Name = "comboBoxDelimiter1";
            this.comboBoxDelimiter1.Size = new System.Drawing.Size(68, 21);
            this.comboBoxDelimiter1.TabIndex = 6;
            // 
            // labelDelimiter1
            // 
            this.labelDelimiter1.AutoSize = true;
            this.labelDelimiter1.Location = new System.Drawing.Point(8, 35);
            this.labelDelimiter1.Name = "labelDelimiter1";
            this.labelDelimiter1.Size = new System.Drawing.Size(35, 13);
            this.labelDelimiter1.TabIndex = 1;
            this.labelDelimiter1.Text = "Del 1:";
            // 
            // comboBoxColumn3
            // 
            this.comboBoxColumn3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxColumn3.FormattingEnabled = true;
            this.comboBoxColumn3.Location = new System.Drawing.Point(48, 105);
            this.comboBoxColumn3.Name = "comboBoxColumn3";
            this.comboBoxColumn3.Size = new System.Drawing.Size(170, 21);
            this.comboBoxColumn3.TabIndex = 9;
            // 
            // labelCol2
            // 
            this.labelCol2.AutoSize = true;
            this.labelCol2.Location = new System.Drawing.Point(8, 61);
            this.labelCol2.Name = "labelCol2";
            this.labelCol2.Size = new System.Drawing.Size(34, 13);
            this.labelCol2.TabIndex = 2;
            this.labelCol2.Text = "Col 2:";
            // 
            // labelCol3
            // 
            this.labelCol3.AutoSize = true;
            this.labelCol3.Location = new System.Drawing.Point(8, 109);
            this.labelCol3.Name = "labelCol3";
            this.labelCol3.Size = new System.Drawing.Size(34, 13);
            this.labelCol3.TabIndex = 4;
            this.labelCol3.Text = "Col 3:";
            // 
            // labelCol1
            // 
            this.labelCol1.AutoSize = true;
            this.labelCol1.Location = new System.Drawing.Point(8, 12);
            this.labelCol1.Name = "labelCol1";
            this.labelCol1.Size = new System.Drawing.Size(34, 13);
            this.labelCol1.TabIndex = 0;
            this.labelCol1.Text = "Col 1:";
            // 
            // comboBoxColumn2
            // 
            this.comboBoxColumn2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxColumn2.FormattingEnabled = true;
            this.comboBoxColumn2.Location = new System.Drawing.Point(48, 57);
            this.comboBoxColumn2.Name = "comboBoxColumn2";
            this.comboBoxColumn2.Size = new System.Drawing.Size(170, 21);
            this.comboBoxColumn2.TabIndex = 7;
            // 
            // comboBoxColumn1
            // 
            this.comboBoxColumn1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxColumn1.FormattingEnabled = true;
            this.comboBoxColumn1.Location = new System.Drawing.Point(48, 8);
            this.comboBoxColumn1.Name = "comboBoxColumn1";
            this.comboBoxColumn1.Size = new System.Drawing.Size(170, 21);
            this.comboBoxColumn1.TabIndex = 5;
            this.comboBoxColumn1.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxColumn1_Validating);
            // 
            // tabPageBuiltIn
            // 
            this.tabPageBuiltIn.Controls.Add(this.comboBoxBuiltIn);
            this.tabPageBuiltIn.Location = new System.Drawing.Point(4, 22);
            this.tabPageBuiltIn.Name = "tabPageBuiltIn";
            this.tabPageBuiltIn.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageBuiltIn.Size = new System.Drawing.Size(571, 153);
            this.tabPageBuiltIn.TabIndex = 1;
            this.tabPageBuiltIn.Text = "Built In";
            this.tabPageBuiltIn.UseVisualStyleBackColor = true;
            // 
            // comboBoxBuiltIn
            // 
            this.comboBoxBuiltIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBuiltIn.FormattingEnabled = true;
            this.comboBoxBuiltIn.Location = new System.Drawing.Point(9, 7);
            this.comboBoxBuiltIn.Name = "comboBoxBuiltIn";
            this.comboBoxBuiltIn.Size = new System.Drawing.Size(121, 21);
            this.comboBoxBuiltIn.TabIndex = 0;
            this.comboBoxBuiltIn.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxBuiltIn_Validating);
            // 
            // errorProviderTextBoxFilter
            // 
            this.errorProviderTextBoxFilter.ContainerControl = this;
            // 
            // errorProviderTextBoxPattern
            // 
            this.errorProviderTextBoxPattern.ContainerControl = this;
            // 
            // errorProviderTextBoxReplace
            // 
            this.errorProviderTextBoxReplace.ContainerControl = this;
            // 
            // errorProviderComboBoxColumn1
            // 
            this.errorProviderComboBoxColumn1.ContainerControl = this;
            // 
            // errorProviderComboBoxBuiltIn
            // 
            this.errorProviderComboBoxBuiltIn.ContainerControl = this;
            // 
            // errorProviderComboBoxUpdateProperty
            // 
            this.errorProviderComboBoxUpdateProperty.ContainerControl = this;
            // 
            // FormMapColumn
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.ClientSize = new System.Drawing.Size(579, 351);
            this.Controls.Add(this.tabControlMapping);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMapColumn";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Map Column";
            this.Load += new System.EventHandler(this.FormMapColumn_Load);
            this.Shown += new System.EventHandler(this.FormMapColumn_Shown);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.groupBoxColumnProperties.ResumeLayout(false);
            this.groupBoxColumnProperties.PerformLayout();
            this.groupBoxColumnType.ResumeLayout(false);
            this.groupBoxColumnType.PerformLayout();
            this.groupBoxConnection.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.tabControlMapping.ResumeLayout(false);
            this.tabPageDataMapping.ResumeLayout(false);
            this.tabPageDataMapping.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelReplace.ResumeLayout(false);
            this.panelReplace.PerformLayout();
            this.panelFilter.ResumeLayout(false);
            this.panelFilter.PerformLayout();
            this.tabPageBuiltIn.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderTextBoxFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderTextBoxPattern)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderTextBoxReplace)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderComboBoxColumn1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderComboBoxBuiltIn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderComboBoxUpdateProperty)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBoxColumnProperties;
        private System.Windows.Forms.GroupBox groupBoxColumnType;
        private System.Windows.Forms.RadioButton radioButtonBuiltIn;
        private System.Windows.Forms.RadioButton radioButtonData;
        private System.Windows.Forms.RadioButton radioButtonKey;
        private System.Windows.Forms.Label labelColumnTitle;
        private System.Windows.Forms.GroupBox groupBoxConnection;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.TabControl tabControlMapping;
        private System.Windows.Forms.TabPage tabPageDataMapping;
        private System.Windows.Forms.ComboBox comboBoxColumn2;
        private System.Windows.Forms.ComboBox comboBoxColumn1;
        private System.Windows.Forms.TabPage tabPageBuiltIn;
        private System.Windows.Forms.ComboBox comboBoxBuiltIn;
        private System.Windows.Forms.ComboBox comboBoxColumn3;
        private System.Windows.Forms.Label labelCol2;
        private System.Windows.Forms.Label labelCol3;
        private System.Windows.Forms.Label labelCol1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.TextBox textBoxReplace;
        private System.Windows.Forms.TextBox textBoxFilter;
        private System.Windows.Forms.Label labelReplace;
        private System.Windows.Forms.Label labelFilter;
        private System.Windows.Forms.ComboBox comboBoxDelimiter2;
        private System.Windows.Forms.Label labelDelimiter2;
        private System.Windows.Forms.ComboBox comboBoxDelimiter1;
        private System.Windows.Forms.Label labelDelimiter1;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.ComboBox comboBoxFilterType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxGroupingType;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelReplace;
        private System.Windows.Forms.TextBox textBoxPattern;
        private System.Windows.Forms.Label labelPattern;
        private System.Windows.Forms.Panel panelFilter;
        private System.Windows.Forms.ErrorProvider errorProviderTextBoxFilter;
        private System.Windows.Forms.ErrorProvider errorProviderTextBoxPattern;
        private System.Windows.Forms.ErrorProvider errorProviderTextBoxReplace;
        private System.Windows.Forms.ErrorProvider errorProviderComboBoxColumn1;
        private System.Windows.Forms.ListView listViewConnection;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.ColumnHeader columnHeaderMapped;
        private System.Windows.Forms.ErrorProvider errorProviderComboBoxBuiltIn;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelUpdateProperty;
        private System.Windows.Forms.ComboBox comboBoxUpdateProperty;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxUpdateReportAction;
        private System.Windows.Forms.ErrorProvider errorProviderComboBoxUpdateProperty;
    }
}
