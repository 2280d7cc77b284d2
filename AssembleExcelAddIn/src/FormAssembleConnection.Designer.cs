namespace AssembleExcelAddIn
{
    partial class FormAssembleConnection
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelURL = new System.Windows.Forms.Label();
            this.labelProject = new System.Windows.Forms.Label();
            this.comboBoxProject = new System.Windows.Forms.ComboBox();
            this.comboBoxViewOrModel = new System.Windows.Forms.ComboBox();
            this.labelVersion = new System.Windows.Forms.Label();
            this.comboBoxVersion = new System.Windows.Forms.ComboBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonView = new System.Windows.Forms.Button();
            this.errorProviderURL = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProviderUserName = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProviderPassword = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProviderProject = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProviderModel = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProviderVersion = new System.Windows.Forms.ErrorProvider(this.components);
            this.radioButtonModel = new System.Windows.Forms.RadioButton();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButtonView = new System.Windows.Forms.RadioButton();
            this.comboBoxURL = new System.Windows.Forms.ComboBox();
            this.connectButton = new System.Windows.Forms.Button();
            this.Signoff = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderURL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderUserName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderProject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderModel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderVersion)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelURL
            // 
            this.labelURL.AutoSize = true;
            this.labelURL.Location = new System.Drawing.Point(20, 20);
            this.labelURL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelURL.Name = "labelURL";
            this.labelURL.Size = new System.Drawing.Size(41, 20);
            this.labelURL.TabIndex = 0;
            this.labelURL.Text = "Site:";
            // 
            // labelProject
            // 
            this.labelProject.AutoSize = true;
            this.labelProject.Location = new System.Drawing.Point(20, 144);
            this.labelProject.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelProject.Name = "labelProject";
            this.labelProject.Size = new System.Drawing.Size(62, 20);
            this.labelProject.TabIndex = 6;
            this.labelProject.Text = "Project:";
            // 
            // comboBoxProject
            // 
            this.comboBoxProject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProject.FormattingEnabled = true;
            this.comboBoxProject.Location = new System.Drawing.Point(20, 170);
            this.comboBoxProject.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.comboBoxProject.Name = "comboBoxProject";
            this.comboBoxProject.Size = new System.Drawing.Size(468, 28);
            this.comboBoxProject.TabIndex = 7;
            this.comboBoxProject.SelectedValueChanged += new System.EventHandler(this.comboBoxProject_SelectedValueChanged);
            this.comboBoxProject.Click += new System.EventHandler(this.comboBoxProject_Click);
            this.comboBoxProject.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxProject_Validating);
            // 
            // comboBoxViewOrModel
            // 
            this.comboBoxViewOrModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxViewOrModel.FormattingEnabled = true;
            this.comboBoxViewOrModel.Location = new System.Drawing.Point(20, 261);
            this.comboBoxViewOrModel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.comboBoxViewOrModel.Name = "comboBoxViewOrModel";
            this.comboBoxViewOrModel.Size = new System.Drawing.Size(469, 28);
            this.comboBoxViewOrModel.TabIndex = 9;
            this.comboBoxViewOrModel.SelectedValueChanged += new System.EventHandler(this.comboBoxViewOrModel_SelectedValueChanged);
            this.comboBoxViewOrModel.Click += new System.EventHandler(this.comboBoxViewOrModel_Click);
            this.comboBoxViewOrModel.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxViewOrModel_Validating);
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new System.Drawing.Point(20, 302);
            this.labelVersion.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(67, 20);
            this.labelVersion.TabIndex = 10;
            this.labelVersion.Text = "Version:";
            // 
            // comboBoxVersion
            // 
            this.comboBoxVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVersion.FormattingEnabled = true;
            this.comboBoxVersion.Location = new System.Drawing.Point(20, 327);
            this.comboBoxVersion.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.comboBoxVersion.Name = "comboBoxVersion";
            this.comboBoxVersion.Size = new System.Drawing.Size(468, 28);
            this.comboBoxVersion.TabIndex = 11;
            this.comboBoxVersion.Click += new System.EventHandler(this.comboBoxVersion_Click);
            this.comboBoxVersion.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxVersion_Validating);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(257, 379);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(112, 35);
            this.buttonOK.TabIndex = 14;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.CausesValidation = false;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(377, 379);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(112, 35);
            this.buttonCancel.TabIndex = 13;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonView
            // 
            this.buttonView.Location = new System.Drawing.Point(138, 379);
            this.buttonView.Name = "buttonView";
            this.buttonView.Size = new System.Drawing.Size(112, 35);
            this.buttonView.TabIndex = 12;
            this.buttonView.Text = "View";
            this.buttonView.UseVisualStyleBackColor = true;
            this.buttonView.Click += new System.EventHandler(this.buttonView_Click);
            // 
            // errorProviderURL
            // 
            this.errorProviderURL.ContainerControl = this;
            // 
            // errorProviderUserName
            // 
            this.errorProviderUserName.ContainerControl = this;
            // 
            // errorProviderPassword
            // 
            this.errorProviderPassword.ContainerControl = this;
            // 
            // errorProviderProject
            // 
            this.errorProviderProject.ContainerControl = this;
            // 
            // errorProviderModel
            // 
            this.errorProviderModel.ContainerControl = this;
            // 
            // errorProviderVersion
            // 
            this.errorProviderVersion.ContainerControl = this;
            // 
            // radioButtonModel
            // 
            this.radioButtonModel.AutoSize = true;
            this.radioButtonModel.Location = new System.Drawing.Point(84, 18);
            this.radioButtonModel.Name = "radioButtonModel";
            this.radioButtonModel.Size = new System.Drawing.Size(77, 24);
            this.radioButtonModel.TabIndex = 15;
            this.radioButtonModel.TabStop = true;
            this.radioButtonModel.Text = "Model";
            this.radioButtonModel.UseVisualStyleBackColor = true;
            this.radioButtonModel.CheckedChanged += new System.EventHandler(this.radioButtonModel_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButtonView);
            this.groupBox1.Controls.Add(this.radioButtonModel);
            this.groupBox1.Location = new System.Drawing.Point(20, 204);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(282, 49);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            // 
            // radioButtonView
            // 
            this.radioButtonView.AutoSize = true;
            this.radioButtonView.Checked = true;
            this.radioButtonView.Location = new System.Drawing.Point(4, 18);
            this.radioButtonView.Name = "radioButtonView";
            this.radioButtonView.Size = new System.Drawing.Size(68, 24);
            this.radioButtonView.TabIndex = 16;
            this.radioButtonView.TabStop = true;
            this.radioButtonView.Text = "View";
            this.radioButtonView.UseVisualStyleBackColor = true;
            this.radioButtonView.CheckedChanged += new System.EventHandler(this.radioButtonView_CheckedChanged);
            // 
            // comboBoxURL
            // 
            this.comboBoxURL.FormattingEnabled = true;
            this.comboBoxURL.Location = new System.Drawing.Point(20, 45);
            this.comboBoxURL.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.comboBoxURL.Name = "comboBoxURL";
            this.comboBoxURL.Size = new System.Drawing.Size(468, 28);
            this.comboBoxURL.TabIndex = 1;
            this.comboBoxURL.SelectedValueChanged += new System.EventHandler(this.comboBoxURL_SelectedValueChanged);
            this.comboBoxURL.TextChanged += new System.EventHandler(this.comboBoxURL_TextChanged);
            this.comboBoxURL.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxURL_Validating);
            // 
            // connectButton
            // 
            this.connectButton.Location = new System.Drawing.Point(20, 89);
            this.connectButton.Name = "connectButton";
            this.connectButton.Size = new System.Drawing.Size(468, 35);
            this.connectButton.TabIndex = 15;
            this.connectButton.Text = "Connect";
            this.connectButton.UseVisualStyleBackColor = true;
            this.connectButton.Click += new System.EventHandler(this.connectButton_Click);
            // 
            // Signoff
            // 
            this.Signoff.Location = new System.Drawing.Point(20, 379);
            this.Signoff.Name = "Signoff";
            this.Signoff.Size = new System.Drawing.Size(112, 35);
            this.Signoff.TabIndex = 16;
            this.Signoff.Text = "Sign Off";
            this.Signoff.UseVisualStyleBackColor = true;
            this.Signoff.Click += new System.EventHandler(this.SignoffButtonClickAsync);
            // 
            // FormAssembleConnection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.ClientSize = new System.Drawing.Size(501, 437);
            this.Controls.Add(this.Signoff);
            this.Controls.Add(this.connectButton);
            this.Controls.Add(this.comboBoxURL);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonView);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.comboBoxVersion);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.comboBoxViewOrModel);
            this.Controls.Add(this.comboBoxProject);
            this.Controls.Add(this.labelProject);
            this.Controls.Add(this.labelURL);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAssembleConnection";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Assemble Report Connection";
            this.Shown += new System.EventHandler(this.FormAssembleConnection_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderURL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderUserName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderProject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderModel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderVersion)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelURL;
        private System.Windows.Forms.Label labelProject;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonView;
        private System.Windows.Forms.ErrorProvider errorProviderURL;
        private System.Windows.Forms.ErrorProvider errorProviderUserName;
        private System.Windows.Forms.ErrorProvider errorProviderPassword;
        private System.Windows.Forms.ErrorProvider errorProviderProject;
        private System.Windows.Forms.ErrorProvider errorProviderModel;
        private System.Windows.Forms.ErrorProvider errorProviderVersion;
        private System.Windows.Forms.ComboBox comboBoxVersion;
        private System.Windows.Forms.ComboBox comboBoxProject;
        private System.Windows.Forms.ComboBox comboBoxViewOrModel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioButtonView;
        private System.Windows.Forms.RadioButton radioButtonModel;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.ComboBox comboBoxURL;
        private System.Windows.Forms.Button connectButton;
        private System.Windows.Forms.Button Signoff;
    }
}
