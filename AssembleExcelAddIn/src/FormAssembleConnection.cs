using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using NLog;
using Assemble.Public.Data.Projects;
using AssembleExcelAddIn.Models;
using Assemble.Desktop.Login.Controls;
using Assemble.Desktop.Login.Models;
using System.Threading.Tasks;
using Assemble.Desktop.Common.Models;

namespace AssembleExcelAddIn
{
    public partial class FormAssembleConnection : Form
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Holds the Connection which was used to populate the dialog.
        /// </summary>
        AssembleConnection _CurrentAssembleConnection = null;
        /// <summary>
        /// True if the command was created by a View button so it can disable some Validation which is not appropriate for make View code commands.
        /// </summary>
        bool _IsInViewCommand = false;
        /// <summary>
        /// The username for Aseemble.
        /// </summary>
        string _username;

        /// <summary>
        /// Construct a Dialog for Selecting the User. URL, Project, Model and Version.
        /// </summary>
        public FormAssembleConnection()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Construct an AssembleConnection from the Choices made in the Dialog.
        /// </summary>
        /// <returns>Constructed Assemble Connection Object</returns>
        internal AssembleConnection GetAssembleConnection()
        {
            // The single view-or-model combo feeds two slots: its value goes to the view id when
            // View is checked and to the model id when Model is checked, and the other slot gets
            // 0. Example: Model checked with item 42 selected gives view 0, model 42. Any list
            // with nothing selected also yields 0.
            return new AssembleConnection(
                comboBoxURL.Text,
                _username,
                comboBoxProject.SelectedValue != null ? (int)comboBoxProject.SelectedValue : 0,
                comboBoxViewOrModel.SelectedValue != null && radioButtonView.Checked ? (int)comboBoxViewOrModel.SelectedValue : 0,
                comboBoxViewOrModel.SelectedValue != null && radioButtonModel.Checked ? (int)comboBoxViewOrModel.SelectedValue : 0,
                comboBoxVersion.SelectedValue != null ? (int)comboBoxVersion.SelectedValue : 0
                );
        }
                /// <summary>
        /// Utility function to set ALL fields that need to be set, username and projectid must also be there.
        /// </summary>
        /// <param name="ac"></param>
        internal void SetAssembleConnection(AssembleConnection ac)
        {
            // The connection is only stored here. Its fields are applied in Shown, so this must be
            // called before the dialog is shown.
            _CurrentAssembleConnection = ac;
            _username = ac.UserName;
        }

        /// <summary>
        /// A helper function to display a message box if a parameter is not defined.
        /// </summary>
        /// <param name="text">Value if undefined.</param>
        /// <param name="message">Missing Value Message.</param>
        /// <returns></returns>
        protected static bool CheckParameter(string text, string message)
        {
            if (string.IsNullOrEmpty(text))
            {
                // The message reads, for example, "URL Parameter Undefined".
                MessageBox.Show(message + " Parameter Undefined", "Missing Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Load the Projects for this URL and User when going from empty to not empty/grayed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void comboBoxProject_Click(object sender, EventArgs e)
        {
            // Already Done so no need to do it again.
            if (comboBoxProject.DataSource != null) return;

            if (!CheckParameter(comboBoxURL.Text, "URL"))
                return;

            // Download Data for the Combo Box.
            await LoadProjectsComboBoxAsync(new AssembleConnection(comboBoxURL.Text, _username, 0, 0, 0, 0));

            // The list is opened only after the load, because the click that started the load
            // found it empty.
            comboBoxProject.DroppedDown = true;
        }

        /// <summary>
        /// Load the combo box with projects.
        /// </summary>
        /// <param name="ac">Assemble Connection Object with URL and USERNAME.</param>
        /// <returns>None</returns>
        private async Task LoadProjectsComboBoxAsync(AssembleConnection ac)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                // Each load sets the connection first, so the Get call that follows uses this URL,
                // user and ids.
                AssembleData.SetConnection(ac);

                IEnumerable<Project> projects = await AssembleData.GetProjectsAsync();

                // A null result leaves the combos disabled and adds no cache entry.
                if (projects != null)
                {
                    // The user name is read back after the fetch, so the name stored and cached is
                    // the one AssembleData reports, which may differ from the one typed.
                    _username = AssembleData.Username;

                    // The members are set before DataSource, so SelectedValue yields the ProjectId
                    // integers that the (int) casts elsewhere rely on.
                    comboBoxProject.ValueMember = "ProjectId";
                    comboBoxProject.DisplayMember = "ProjectName";
                    // this is the only member associated with a project in the combo box.
                    comboBoxProject.DataSource = projects
                        .Where(p => !p.IsArchived)
                        .OrderBy(p => p.ProjectName)
                        .ToList();

                    // The dependent combos are disabled when the dialog is shown, and become
                    // usable only after projects have loaded successfully.
                    comboBoxProject.Enabled = true;
                    comboBoxViewOrModel.Enabled = true;
                    comboBoxVersion.Enabled = true;

                    // Reload the search entry combo box.
                    LoginParamsCache.AddEntry(new LoginParams(comboBoxURL.Text, _username));
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(RibbonAssemble.GetExceptionMessage(exc), "Error Occurred", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// When URL Changes reset the project information.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxURL_TextChanged(object sender, EventArgs e)
        {
            // Any edit of the URL discards every loaded list, because those lists belong to the
            // previous server.
            ResetProject();
        }

        /// <summary>
        /// When the URL or User changes proper to reset Project Information.
        /// </summary>
        private void ResetProject()
        {
            // DataSource must be cleared before Items.Clear, because WinForms throws if Items is
            // changed while a DataSource is bound. A null DataSource also makes the next click on
            // each combo reload its list.
            comboBoxProject.DataSource = null;
            comboBoxProject.Items.Clear();

            comboBoxViewOrModel.DataSource = null;
            comboBoxViewOrModel.Items.Clear();

            comboBoxVersion.DataSource = null;
            comboBoxVersion.Items.Clear();
        }

        /// <summary>
        ///  Load the View and Models for this URL User Project when going from empty to not empty/grayed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void comboBoxViewOrModel_Click(object sender, EventArgs e)
        {
            // A list is fetched only when its DataSource is null. Each change higher up clears the
            // DataSource, which forces a fresh fetch on the next click.
            if (comboBoxViewOrModel.DataSource != null) return;

            if (!CheckParameter(comboBoxProject.Text, "Project"))
                return;

            await LoadViewsOrModelsComboBoxAsync(new AssembleConnection(comboBoxURL.Text, _username, comboBoxProject.SelectedValue != null ? (int)comboBoxProject.SelectedValue : 0, 0, 0, 0));

            comboBoxViewOrModel.DroppedDown = true;
        }

        /// <summary>
        /// Load the combo box with Views or Models
        /// </summary>
        /// <param name="ac">Assemble Connection Object with URL, USER and  PROJECT.</param>
        /// <returns>None</returns>
        private async Task LoadViewsOrModelsComboBoxAsync(AssembleConnection ac)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                AssembleData.SetConnection(ac);

                if (radioButtonView.Checked)
                {
                    // The result is copied into a list so that the All Published Models entry can
                    // be appended. That entry is then sorted by name along with the rest.
                    List<FederatedView> views = new List<FederatedView>(await AssembleData.GetViewsAsync());

                    // Add special All Models View.

                    views.Add(new FederatedView() { Id = AssembleData._AllModels, Name = "All Published Models" });

                    comboBoxViewOrModel.DisplayMember = "Name";
                    comboBoxViewOrModel.ValueMember = "Id";
                    comboBoxViewOrModel.DataSource = views.OrderBy(m => m.Name).ToList();
                }
                else
                {
                    IEnumerable<Model> models = await AssembleData.GetModelsAsync();

                    comboBoxViewOrModel.DisplayMember = "ModelName";
                    comboBoxViewOrModel.ValueMember = "ModelId";
                    comboBoxViewOrModel.DataSource = models.OrderBy(m => m.ModelName).ToList();
                }

                // OK and View stay disabled until a view or model list has loaded.
                buttonOK.Enabled = true;
                buttonView.Enabled = true;
            }
            catch (Exception exc)
            {
                MessageBox.Show(RibbonAssemble.GetExceptionMessage(exc), "Error Occurred", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Clear the model if the the project changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxProject_SelectedValueChanged(object sender, EventArgs e)
        {
            // A new project, or a View/Model switch routed here, invalidates the loaded views or
            // models.
            comboBoxViewOrModel.DataSource = null;
            comboBoxViewOrModel.Items.Clear();
        }

        /// <summary>
        /// Load the Version Data when going from empty to not empty/grayed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void comboBoxVersion_Click(object sender, EventArgs e)
        {
            if (comboBoxVersion.DataSource != null) return;

            if (!CheckParameter(comboBoxProject.Text, "Project") || !CheckParameter(comboBoxViewOrModel.Text, "Model"))
                return;

            await LoadVersionsComboBoxAsync(new AssembleConnection(comboBoxURL.Text, _username,
                                    comboBoxProject.SelectedValue != null ? (int)comboBoxProject.SelectedValue : 0,
                                    comboBoxViewOrModel.SelectedValue != null && radioButtonView.Checked ? (int)comboBoxViewOrModel.SelectedValue : 0,
                                    comboBoxViewOrModel.SelectedValue != null && radioButtonModel.Checked ? (int)comboBoxViewOrModel.SelectedValue : 0,
                                            0)
                                    );
        }

        /// <summary>
        /// Load the Combo Box with Versions.
        /// </summary>
        /// <param name="ac">Assemble Connection Object with URL, USER and  PROJECT and MODEL/VIEW.</param>
        /// <returns>None</returns>
        private async Task LoadVersionsComboBoxAsync(AssembleConnection ac)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                AssembleData.SetConnection(ac);

                List<ModelVersion> modelVersions;

                if (radioButtonModel.Checked)
                {
                    modelVersions = new List<ModelVersion>(await AssembleData.GetModelVersionsAsync());

                    // Add Special Versions.
                    modelVersions.Add(new ModelVersion() { ModelVersionId = AssembleData._AllVersions, ModelVersionName = "All" });
                    // The special entries set no CreatedDate, so where they land after the sort
                    // depends on that property's default value.
                    modelVersions.Add(new ModelVersion() { ModelVersionId = AssembleData._LatestVersion, ModelVersionName = "Latest" });
                }
                else
                {
                    // A federated view has no versions of its own, so the list holds only N/A.
                    modelVersions = new List<ModelVersion>() { new ModelVersion() { ModelVersionId = AssembleData._NotApplicable, ModelVersionName = "N/A" } };
                }

                comboBoxVersion.DisplayMember = "ModelVersionName";
                comboBoxVersion.ValueMember = "ModelVersionId";
                comboBoxVersion.DataSource = modelVersions.OrderBy(mv => mv.CreatedDate).ToList();
            }
            catch (Exception exc)
            {
                MessageBox.Show(RibbonAssemble.GetExceptionMessage(exc), "Error Occurred", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Clear the model if the the project changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxViewOrModel_SelectedValueChanged(object sender, EventArgs e)
        {
            // A new view or model invalidates the loaded versions.
            comboBoxVersion.DataSource = null;
            comboBoxVersion.Items.Clear();
        }

        /// <summary>
        /// View the Selecte Project - Model in a browser.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonView_Click(object sender, EventArgs e)
        {
            try
            {
                // While this flag is set, the version check is skipped, because opening a view
                // needs no version. The finally block always clears it.
                _IsInViewCommand = true;

                // Must do validation here because canceling at OK is not possible because OK not clicked.
                // When this routine is called from buttonOK_Click this results in extra validation calls, but it is a fixed cost once the presentation is being saved.
                if (!ValidateChildren())
                {
                    MessageBox.Show(this, "Validation Errors Occurred. Please correct to View Model.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                this.Cursor = Cursors.WaitCursor;

                // The project is used only for the All Published Models link.
                Project project = comboBoxProject.SelectedItem as Project;
                Model model = comboBoxViewOrModel.SelectedItem as Model;
                FederatedView view = comboBoxViewOrModel.SelectedItem as FederatedView;

                if (model == null && view == null)
                {
                    MessageBox.Show("Please select a model or view to View.", "Error Occurred", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                string url = comboBoxURL.Text.TrimEnd(new char[] { '/' });

                // SelectedItem is either a Model or a FederatedView, depending on which list was
                // loaded, so at most one of these two branches runs.
                if (model != null)
                {
                    // No Copy Button (Summaries Tab) #views/model
                    // This links is case sensitive.
                    Process.Start(string.Format("{0}/Projects/{1}#views/model/{2}", url, model.ProjectId, model.ModelId));
                }
                if (view != null)
                {
                    string viewURL;

                    // The added All Published Models entry carries only Id and Name, so its
                    // project id is taken from the project combo instead.
                    if (view.Id == AssembleData._AllModels)
                    {
                        viewURL = string.Format("{0}/Projects/{1}", url, project.Id);
                    }
                    else
                    {
                        viewURL = string.Format("{0}/Projects/{1}#views/{2}", url, view.ProjectId, view.Id);
                    }

                    Process.Start(viewURL);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(RibbonAssemble.GetExceptionMessage(exc), "Error Occurred", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                _IsInViewCommand = false;
            }
        }

        /// <summary>
        /// Validate Project is Set and has a selected value.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxProject_Validating(object sender, CancelEventArgs e)
        {
            // The old error is cleared first so that a corrected entry stops showing it.
            errorProviderProject.Clear();

            if (string.IsNullOrEmpty(comboBoxProject.Text))
            {
                errorProviderProject.SetError(comboBoxProject, "Project cannot be empty.");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Validate Model / View is Set and has a selected value.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxViewOrModel_Validating(object sender, CancelEventArgs e)
        {
            errorProviderModel.Clear();

            if (string.IsNullOrEmpty(comboBoxViewOrModel.Text))
            {
                errorProviderModel.SetError(comboBoxViewOrModel, "Model connot be empty.");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Validate Version is Set and has a selected value.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxVersion_Validating(object sender, CancelEventArgs e)
        {
            // This check is skipped during View, so a missing version does not block opening the
            // browser.
            if (_IsInViewCommand) return;

            errorProviderVersion.Clear();

            if (string.IsNullOrEmpty(comboBoxVersion.Text))
            {
                errorProviderVersion.SetError(comboBoxVersion, "Version connot be empty.");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// User clicked the OK Button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Fake validation because buttonOK.CausesValidation = false does not seem to work.
            if (!ValidateChildren())
            {
                // A failed validation does not block OK. Answering OK saves the entries as they
                // are, and Cancel keeps the dialog open.
                if (DialogResult.Cancel == MessageBox.Show(
                    this, "Validation Errors Occurred. OK will save the current dialog entries which need to be corrected and " +
                    "completed later to run a report. Cancel keep the dialog open allowing the entires to be corrected now.",
                    "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning)) return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// After the dialog is presented, disable the pull downs.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void FormAssembleConnection_Shown(object sender, EventArgs e)
        {
            // The combos and buttons stay disabled until projects load. A failed load leaves them
            // that way.
            comboBoxProject.Enabled = false;
            comboBoxViewOrModel.Enabled = false;
            comboBoxVersion.Enabled = false;

            buttonOK.Enabled = false;
            buttonView.Enabled = false;

            try
            {
                // Populate the URL Combo Box.
                comboBoxURL.DataSource = LoginParamsCache.GetLoginParams();
                comboBoxURL.DisplayMember = "URI";
                // An empty cached list has no entry to select.
                if (comboBoxURL.Items.Count > 0)
                    comboBoxURL.SelectedIndex = 0;
            }
            catch (Exception exc)
            {
                _logger.Error(exc);
                return;
            }

            // Exit if this form wsas just to pick URL, Username.
            if (_CurrentAssembleConnection == null)
                return;

            // Setting Text raises TextChanged, which clears all three lists. It may also select a
            // cached entry and overwrite _username, so the saved user name is assigned after it.
            comboBoxURL.Text = _CurrentAssembleConnection.URL;
            _username = _CurrentAssembleConnection.UserName;

            // Fill in The Project pull down and look to select it.
            if (_CurrentAssembleConnection.ProjectID != 0) {
                // The full saved connection is passed, so the server call also sees the saved
                // view, model and version ids.
                await LoadProjectsComboBoxAsync(_CurrentAssembleConnection);
                // SelectedValue is set only after the list is loaded. An id that is not in the
                // list, such as an archived project filtered out below, leaves no project
                // selected.
                comboBoxProject.SelectedValue = _CurrentAssembleConnection.ProjectID;
            }

            // Default to changed to Model or View bcause of a change. This will update the Model or View combo box.
            radioButtonView.Checked = true;

            // The view is restored first and the model second, so if both ids are non-zero the
            // model wins.
            if (_CurrentAssembleConnection.ViewID != 0) {
                await LoadViewsOrModelsComboBoxAsync(_CurrentAssembleConnection);
                comboBoxViewOrModel.SelectedValue = _CurrentAssembleConnection.ViewID;
            }

            if (_CurrentAssembleConnection.ModelID!= 0) {
                // Checking Model raises CheckedChanged, which clears the view list that was just
                // loaded before the model list is fetched.
                radioButtonModel.Checked = true;
                await LoadViewsOrModelsComboBoxAsync(_CurrentAssembleConnection);
                comboBoxViewOrModel.SelectedValue = _CurrentAssembleConnection.ModelID;
            }

            // In View mode the version list holds only the N/A entry, so a saved version id
            // selects nothing unless it equals _NotApplicable.
            if (_CurrentAssembleConnection.VersionID != 0) {
                await LoadVersionsComboBoxAsync(_CurrentAssembleConnection);
                comboBoxVersion.SelectedValue = _CurrentAssembleConnection.VersionID;
            }
        }

        /// <summary>
        /// Model or View choice changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButtonView_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons raise CheckedChanged on a switch, so the list is cleared twice.
            // This is harmless.
            comboBoxProject_SelectedValueChanged(sender, null);
        }

        /// <summary>
        /// Model or View choice changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButtonModel_CheckedChanged(object sender, EventArgs e)
        {
            comboBoxProject_SelectedValueChanged(sender, null);
        }

        /// <summary>
        /// Validate URL is in the correct format
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxURL_Validating(object sender, CancelEventArgs e)
        {
            errorProviderURL.Clear();

            // Check http:// vs https://
            // Prevents Assembel Login from opening a windows for http connections and failing to connect.
            if (!Uri.TryCreate(comboBoxURL.Text, UriKind.Absolute, out Uri url) ||
                  !url.Scheme.Equals(Uri.UriSchemeHttps))
            {
                errorProviderURL.SetError(comboBoxURL, "Invalid URL.");
                e.Cancel = true;
            }
        }

        private void comboBoxURL_SelectedValueChanged(object sender, EventArgs e)
        {
            // Picking a cached entry fills in its user name. Free-typed text clears the name.
            if (comboBoxURL.SelectedItem is LoginParams lp)
                _username = lp.UserName;
            else
                _username = "";
        }

        /// <summary>
        /// When the connection button is clicked force project to refresh.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void connectButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                // Unlike a click on the project combo, Connect always fetches, even when projects
                // are already loaded.
                AssembleData.SetConnection(new AssembleConnection(comboBoxURL.Text, _username, 0, 0, 0, 0));

                IEnumerable<Project> projects = await AssembleData.GetProjectsAsync();

                if (projects != null)
                {
                    _username = AssembleData.Username;

                    comboBoxProject.ValueMember = "ProjectId";
                    comboBoxProject.DisplayMember = "ProjectName";
                    // this is the only member associated with a project in the combo box.
                    comboBoxProject.DataSource = projects
                        .Where(p => !p.IsArchived)
                        .OrderBy(p => p.ProjectName)
                        .ToList();

                    comboBoxProject.Enabled = true;
                    comboBoxProject.DroppedDown = true;
                    comboBoxViewOrModel.Enabled = true;
                    comboBoxVersion.Enabled = true;

                    // Reload the search entry combo box.
                    LoginParamsCache.AddEntry(new LoginParams(comboBoxURL.Text, _username));
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(RibbonAssemble.GetExceptionMessage(exc), "Error Occurred", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }

        }

        private async void SignoffButtonClickAsync(object sender, EventArgs e)
        {
            // The sign-out is awaited before the user name and lists are cleared, so nothing is
            // reset if Logout throws.
            await AssembleData.Logout();

            _username = string.Empty;

            ResetProject();
        }
    }
}
