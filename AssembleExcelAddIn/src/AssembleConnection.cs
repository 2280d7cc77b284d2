/*
 * Holds the settings for connecting to an Assemble server: the URL, user credentials and the
 * selected project, view, model and version identifiers. Each ParamsChanged method compares one
 * group of these settings with another instance, so a caller can tell which level of the selection
 * differs.
 */
using System.Windows.Forms;
using Assemble.Desktop.Login;

namespace AssembleExcelAddIn
{
    public class AssembleConnection
    {
        public AssembleConnection() { }
        /// <summary>
        /// Identifiers default to zero when omitted, and Password is not set here, so it stays null
        /// until assigned.
        /// </summary>
        public AssembleConnection(string url, string username, int projectID = 0, int viewID = 0, int modelID= 0, int versionID = 0)
        {
            URL = url;
            ProjectID = projectID;
            ModelID = modelID;
            UserName = username;
            VersionID = versionID;
            ViewID = viewID;
        }
        public string URL { get; set; }
        public int ProjectID { get; set; }
        public int ViewID { get; set; }
        public int ModelID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public int VersionID { get; set; }

        internal bool ModelParamsChanged(AssembleConnection conn)
        {
            return ModelID != conn.ModelID;
        }

        internal bool ViewParamsChanged(AssembleConnection conn)
        {
            return ViewID != conn.ViewID;
        }

        internal bool VersionParamsChanged(AssembleConnection conn)
        {
            return VersionID != conn.VersionID;
        }

        internal bool ProjectParamsChanged(AssembleConnection conn)
        {
            return ProjectID != conn.ProjectID;
        }

        internal bool AssembleLoginParamsChanged(AssembleConnection conn)
        {
            // Login settings count as changed when either URL or UserName differs, using ordinal
            // string equality; Password is not compared.
            return URL != conn.URL || UserName != conn.UserName;
        }
    }
}
