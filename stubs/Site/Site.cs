// Stand-in for an Assemble site, its API client (Assemble.Api) and its sign-in (AssembleCredentials).
// One site is served from the JSON file that the environment variable ASSEMBLE_SITE names: its users
// with a role per project, projects with models, versions, properties and instances, and views.
// Reads see the file as it is; an update writes into it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Assemble.Api;
using Assemble.Public.Data.Details;
using Assemble.Public.Data.Grid;
using Assemble.Public.Data.Projects;
using Assemble.Public.Data.Users;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Assemble
{
    /// <summary>
    /// A plain sign-in: the given user if the site lists them, its first user when none is given, and
    /// nobody (an empty Email) otherwise.
    /// </summary>
    public static class AssembleCredentials
    {
        public static Task<string> GetAuthority(string siteUrl)
        {
            return Task.FromResult(new Uri(siteUrl).GetLeftPart(UriPartial.Authority));
        }

        public static Task<AssembleClientCredential> AuthorizeAsync(string authority, string clientId, string siteUrl, string userName, bool forceLogin)
        {
            var site = SiteFile.Load();
            if (!string.Equals(site.Url.TrimEnd('/'), siteUrl.TrimEnd('/'), StringComparison.OrdinalIgnoreCase))
            {
                throw new WebException("Unable to connect to the remote server " + siteUrl);
            }
            var user = string.IsNullOrEmpty(userName) ? site.Users.FirstOrDefault() : site.User(userName);
            return Task.FromResult(new AssembleClientCredential { Email = user?.Email ?? "", ExpirationDateUtc = DateTime.UtcNow.AddHours(1) });
        }

        public static Task LogoutAsync(string authority, string clientId, string siteUrl, string userName)
        {
            return Task.CompletedTask;
        }
    }

    public class AssembleClientCredential
    {
        public string Email { get; set; }
        public DateTime ExpirationDateUtc { get; set; }
        public Uri SiteUri { get; set; }
    }

    class SiteFile
    {
        internal static readonly object Lock = new object();
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { Formatting = Formatting.Indented, Converters = { new StringEnumConverter() } };

        public string Url { get; set; }
        public List<SiteUser> Users { get; set; } = new List<SiteUser>();
        public List<SiteProject> Projects { get; set; } = new List<SiteProject>();

        static string Path => Environment.GetEnvironmentVariable("ASSEMBLE_SITE") ?? throw new InvalidOperationException("ASSEMBLE_SITE does not name a site file.");

        internal static SiteFile Load()
        {
            lock (Lock)
            {
                return JsonConvert.DeserializeObject<SiteFile>(File.ReadAllText(Path), Settings);
            }
        }

        internal void Save()
        {
            File.WriteAllText(Path, JsonConvert.SerializeObject(this, Settings));
        }

        internal SiteUser User(string email)
        {
            return Users.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A project the user has a role in.
        /// </summary>
        internal SiteProject Project(string email, int projectId)
        {
            return Projects.FirstOrDefault(p => p.ProjectId == projectId && User(email)?.Roles.ContainsKey(projectId) == true)
                ?? throw new UnauthorizedAccessException("Project " + projectId + " is not shared with " + email + ".");
        }
    }

    class SiteUser
    {
        public string Email { get; set; }
        /// <summary>
        /// Administrator, Contributor or Viewer, by project id.
        /// </summary>
        public Dictionary<int, string> Roles { get; set; } = new Dictionary<int, string>();
    }

    class SiteProject : Project
    {
        public List<SiteModel> Models { get; set; } = new List<SiteModel>();
        public List<FederatedView> Views { get; set; } = new List<FederatedView>();

        internal IEnumerable<SiteVersion> Versions => Models.SelectMany(m => m.Versions);

        /// <summary>
        /// The tree level of instance rows: 1, or below the model and each grouping property.
        /// </summary>
        internal int InstanceLevel(int? groupingId)
        {
            return groupingId == null ? 1 : Views.First(v => v.Grouping?.Id == groupingId).Grouping.Properties.Count + 2;
        }
    }

    class SiteModel
    {
        public int ModelId { get; set; }
        public string ModelName { get; set; }
        public int ActiveVersionId { get; set; }
        public List<SiteVersion> Versions { get; set; } = new List<SiteVersion>();

        internal ModelVersion ToModelVersion(SiteVersion version)
        {
            return new ModelVersion { ModelVersionId = version.ModelVersionId, ModelVersionName = version.ModelVersionName, ModelName = ModelName, CreatedDate = version.CreatedDate };
        }
    }

    class SiteVersion
    {
        public int ModelVersionId { get; set; }
        public string ModelVersionName { get; set; }
        public DateTime CreatedDate { get; set; }
        public List<Property> Properties { get; set; } = new List<Property>();
        /// <summary>
        /// Each instance's "Id" and its values by property id.
        /// </summary>
        public List<Dictionary<string, string>> Instances { get; set; } = new List<Dictionary<string, string>>();
    }
}

namespace Assemble.Api
{
    /// <summary>
    /// The site's API for one signed-in user.
    /// </summary>
    public class AssembleClient : IDisposable
    {
        public AssembleClient(AssembleClientCredential credential)
        {
            SiteUrl = credential.SiteUri;
            Data = new DataClient(credential.Email);
            Projects = new ProjectsClient(credential.Email);
            Models = new ModelsClient(credential.Email);
            ModelVersions = new ModelVersionsClient(credential.Email);
        }

        public Uri SiteUrl { get; }
        public DataClient Data { get; }
        public ProjectsClient Projects { get; }
        public ModelsClient Models { get; }
        public ModelVersionsClient ModelVersions { get; }

        public void Dispose()
        {
        }
    }

    public abstract class SiteClient
    {
        internal readonly string Email;

        internal SiteClient(string email)
        {
            Email = email;
        }

        /// <summary>
        /// A model version of any project the user has a role in, with its model and project.
        /// </summary>
        internal Tuple<SiteProject, SiteModel, SiteVersion> FindVersion(SiteFile site, int versionId)
        {
            return (from project in site.Projects
                    where site.User(Email)?.Roles.ContainsKey(project.ProjectId) == true
                    from model in project.Models
                    from version in model.Versions
                    where version.ModelVersionId == versionId
                    select Tuple.Create(project, model, version)).FirstOrDefault();
        }
    }

    public class ProjectsClient : SiteClient
    {
        internal ProjectsClient(string email) : base(email)
        {
        }

        /// <summary>
        /// The projects shared with the user, archived ones included, whose name holds the search text.
        /// </summary>
        public Task<IEnumerable<Project>> GetAllAsync(string search)
        {
            var site = SiteFile.Load();
            return Task.FromResult<IEnumerable<Project>>(site.Projects
                .Where(p => site.User(Email)?.Roles.ContainsKey(p.ProjectId) == true && (search == null || p.ProjectName.Contains(search)))
                .Select(p => new Project { ProjectId = p.ProjectId, ProjectName = p.ProjectName, IsArchived = p.IsArchived })
                .ToList());
        }

        public Task<IEnumerable<FederatedView>> GetAllViewsAsync(Project project)
        {
            var views = SiteFile.Load().Project(Email, project.ProjectId).Views;
            views.ForEach(v => v.ProjectId = project.ProjectId);
            return Task.FromResult<IEnumerable<FederatedView>>(views);
        }

        public Task<IEnumerable<Model>> GetAllModelsAsync(Project project)
        {
            return Task.FromResult<IEnumerable<Model>>(SiteFile.Load().Project(Email, project.ProjectId).Models
                .Select(m => new Model { ModelId = m.ModelId, ModelName = m.ModelName, ProjectId = project.ProjectId, ActiveVersion = m.ToModelVersion(m.Versions.First(v => v.ModelVersionId == m.ActiveVersionId)) })
                .ToList());
        }

        /// <summary>
        /// The user's role in the project, or null when it is not shared with them.
        /// </summary>
        public Task<UserRole> GetUserRoleAsync(int projectId)
        {
            var roles = SiteFile.Load().User(Email)?.Roles;
            return Task.FromResult(roles != null && roles.TryGetValue(projectId, out var role) ? new UserRole { Role = role } : null);
        }
    }

    public class ModelsClient : SiteClient
    {
        internal ModelsClient(string email) : base(email)
        {
        }

        public Task<IEnumerable<ModelVersion>> GetModelVersionsAsync(Model model)
        {
            var siteModel = SiteFile.Load().Project(Email, model.ProjectId).Models.First(m => m.ModelId == model.ModelId);
            return Task.FromResult<IEnumerable<ModelVersion>>(siteModel.Versions.Select(siteModel.ToModelVersion).ToList());
        }
    }

    public class ModelVersionsClient : SiteClient
    {
        internal ModelVersionsClient(string email) : base(email)
        {
        }

        /// <summary>
        /// The version with that id, or null where there is none.
        /// </summary>
        public Task<ModelVersion> GetOneAsync(string id)
        {
            var found = FindVersion(SiteFile.Load(), int.Parse(id));
            return Task.FromResult(found?.Item2.ToModelVersion(found.Item3));
        }

        public Task<IEnumerable<Property>> GetPropertiesAsync(int modelVersionId)
        {
            var found = FindVersion(SiteFile.Load(), modelVersionId) ?? throw new InvalidOperationException("Model version " + modelVersionId + " was not found.");
            return Task.FromResult<IEnumerable<Property>>(found.Item3.Properties);
        }
    }

    public class DataClient : SiteClient
    {
        internal DataClient(string email) : base(email)
        {
        }

        /// <summary>
        /// One row for each instance of the requested versions, when the requested depth reaches the
        /// instances: its Id, RowType, ModelVersionId, TreeLevel and each requested column as
        /// "Id:::Type", empty where the instance has no value.
        /// </summary>
        public Task<GridDataSlim> GetGridDataAsync(int projectId, GridDataRequest request)
        {
            var project = SiteFile.Load().Project(Email, projectId);
            var level = project.InstanceLevel(request.GroupingId);
            var rows = new List<Dictionary<string, string>>();
            var versions = request.VersionIds.Select(id => project.Versions.First(v => v.ModelVersionId == id)).ToList();
            foreach (var version in level <= request.ExpandLevel ? versions : new List<SiteVersion>())
            {
                foreach (var instance in version.Instances)
                {
                    var row = new Dictionary<string, string> { ["Id"] = instance["Id"], ["RowType"] = "instance", ["ModelVersionId"] = version.ModelVersionId.ToString(), ["TreeLevel"] = level.ToString() };
                    request.AdditionalColumns.ForEach(c => row[c.Id + ":::" + c.Type] = instance.TryGetValue(c.Id, out var value) ? value : "");
                    rows.Add(row);
                }
            }
            return Task.FromResult(new GridDataSlim { Rows = rows, Records = rows.Count });
        }

        /// <summary>
        /// Writes the values into each selected row of the given versions and saves the site, or
        /// changes nothing and says why.
        /// </summary>
        public Task<DetailsUpdateResult> Update(int projectId, DetailsUpdateRequest request)
        {
            lock (SiteFile.Lock)
            {
                var site = SiteFile.Load();
                var project = site.Project(Email, projectId);
                var role = site.User(Email).Roles[projectId];
                if (role != "Administrator" && role != "Contributor")
                {
                    return Result(Email + " may not publish changes to project " + project.ProjectName + ".");
                }
                var versions = project.Versions.Where(v => request.VersionIds.Contains(v.ModelVersionId)).ToList();
                for (var i = 0; i < request.SelectedRowIds.Count; i++)
                {
                    var instances = versions.SelectMany(v => v.Instances.Where(r => r["Id"] == request.SelectedRowIds[i]).Select(r => Tuple.Create(v, r))).ToList();
                    if (instances.Count == 0 || request.SelectedRowLevels[i] != project.InstanceLevel(request.GroupingId))
                    {
                        return Result("Row " + request.SelectedRowIds[i] + " at level " + request.SelectedRowLevels[i] + " was not found.");
                    }
                    foreach (var instance in instances)
                    {
                        foreach (var update in request.Updates)
                        {
                            var property = instance.Item1.Properties.FirstOrDefault(p => p.Id == update.Key);
                            var value = property == null ? null : Stored(property, update.Value);
                            if (value == null)
                            {
                                return Result("Value '" + update.Value + "' does not fit property " + update.Key + ".");
                            }
                            instance.Item2[update.Key] = value;
                        }
                    }
                }
                site.Save();
                return Result("Your changed data has been applied.");
            }
        }

        /// <summary>
        /// A value as the site keeps it for the property's data type ("" clears it), or null when it
        /// does not fit the type.
        /// </summary>
        static string Stored(Property property, string value)
        {
            var invariant = CultureInfo.InvariantCulture;
            if (string.IsNullOrEmpty(value))
            {
                return "";
            }
            switch (property.DataType)
            {
                case "integer":
                    return long.TryParse(value, NumberStyles.Integer, invariant, out var number) ? number.ToString(invariant) : null;
                case "currency":
                    return decimal.TryParse(value, NumberStyles.Float, invariant, out var amount) ? amount.ToString(invariant) : null;
                case "datetime":
                    return DateTime.TryParse(value, invariant, DateTimeStyles.None, out var date) ? date.ToString("M/d/yyyy", invariant) : null;
                default:
                    return value;
            }
        }

        static Task<DetailsUpdateResult> Result(string message)
        {
            return Task.FromResult(new DetailsUpdateResult { Message = message });
        }
    }
}
