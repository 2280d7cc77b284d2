/*
 * Records a chosen project, and optionally a view, on one connection by ID and display name. It is
 * built for XML serialization through its parameterless constructor.
 */
using System.Net.Mail;
using System.Security;
using System.Security.Cryptography;

namespace Assemble.Desktop.Login.Models
{
    public class ProjectSetting
    {
        public LoginParams LoginParams { get; set; }
        public int ProjectID { get; set; }
        public string ProjectName { get; set; }
        public int ViewID { get; set; }
        public string ViewName { get; set; }

        public ProjectSetting()
        {
            // For XML serialization.
        }

        public ProjectSetting(LoginParams loginParams, int projectID, string projectName, int viewID, string viewName)
        {
            LoginParams = loginParams;
            ProjectID = projectID;
            ProjectName = projectName;
            ViewID = viewID;
            ViewName = viewName;
        }

        public override string ToString()
        {
            // A missing LoginParams shows as "Err", giving for example "Err->Plan->Main".
            return (LoginParams?.URI ?? "Err" ) + "->" + ProjectName + "->" + ViewName;
        }

        internal bool IsSimilar(ProjectSetting projectSetting)
        {
            if (projectSetting == null)
            {
                return false;
            }

            // Names are ignored, so a renamed project with the same IDs still matches. A null
            // LoginParams on this side gives null, which == true turns into false.
            return this.ProjectID == projectSetting.ProjectID
                && this.ViewID == projectSetting.ViewID
                && this.LoginParams?.IsSimilar(projectSetting.LoginParams) == true;
        }

        public bool IsValid(bool checkView = false)
        {
            // With checkView false the view name is skipped, so a setting with only a project
            // chosen can still pass.
            return !string.IsNullOrWhiteSpace(ProjectName)
                  && (!checkView || !string.IsNullOrWhiteSpace(ViewName))
                && (LoginParams?.IsValid() ?? false);
        }
    }
}
