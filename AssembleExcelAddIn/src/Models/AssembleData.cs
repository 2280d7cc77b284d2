/*
 * Keeps one static, process-wide session with the Assemble service and uses it to read grid rows,
 * property definitions and distinct property values, and to write detail updates back.
 * SetConnection installs the connection settings and clears only the caches that the change makes
 * stale. The getters then fill their cache fields lazily, along a chain from client to project, to
 * view or model, to model versions, to properties. Grid reads and updates fan out per model
 * version or per update batch, with up to ten parallel requests, and merge their results under
 * locks. Client creation and logout share one semaphore, so only one of them runs at a time.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Assemble.Desktop.Common.Models;
using System.Threading;
using Assemble;
using Assemble.Api;
using Assemble.Public.Data.Grid;
using Assemble.Public.Data.Projects;
using Assemble.Public.Data.Details;
using Assemble.Public.Data.Users;


namespace AssembleExcelAddIn.Models
{
    /// <summary>
    /// All state is static, so every caller in the process shares one connection, one client and
    /// one set of caches. SetConnection has to run before the data methods, most of which read
    /// _Conn directly.
    /// </summary>
    internal class AssembleData
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Maps property id to Property. GetAssembleIdToPropertiesDictAsync fills it once, and
        /// ResetPropertyParams clears it when the project or login changes.
        /// </summary>
        private static Dictionary<string, Property> _Properties;

        private static AssembleClient _Client;
        private static AssembleConnection _Conn;
        private static object _PropertiesLock = new object();
        /// <summary>
        /// Caches the distinct non-empty values of each property, keyed by property id.
        /// GetAssemblePropertyValues creates it on first use; null means nothing has been cached
        /// since the last reset.
        /// </summary>
        private static Dictionary<string, HashSet<string>> _PropertyValues = null;

        //Hard-coding these (shared) between Excel and Excel for now. 
        public static int _AllVersions = -1;
        /// <summary>
        /// Sentinel version ids compared against _Conn.VersionID. A positive value names a concrete
        /// model version, -1 asks for every version and -2 for the newest by CreatedDate.
        /// </summary>
        public static int _LatestVersion = -2;
        internal static int _NotApplicable = -3; //This means there are no versions allowed for the view/model
        /// <summary>
        /// Compared against _Conn.ViewID, not against a model id. LoadModelVersionsAsync treats
        /// ViewID -1 as "use every model's active version".
        /// </summary>
        internal static int _AllModels = -1;


        internal const string _Entropy = "ENTROPY_PLACEHOLDER";

        private static IEnumerable<Project> _Projects;
        private static Project _Project;
        private static IEnumerable<FederatedView> _Views;
        private static FederatedView _View;
        private static IEnumerable<Model> _Models;
        private static Model _Model;
        private static IEnumerable<ModelVersion> _ModelVersions;
        /// <summary>
        /// Expiry of the credential behind _Client. GetAssembleClientAsync reuses the client only
        /// while more than 30 seconds of it remain.
        /// </summary>
        private static DateTime _credentialExpirationDateUtc;
        /// <summary>
        /// Reads the live connection. It becomes the credential's email after a successful
        /// authorization and becomes empty after Logout.
        /// </summary>
        public static string Username => _Conn.UserName;

        /// <summary>
        /// The versions whose property lists get merged: either all loaded versions or the single
        /// version named by _Conn.VersionID.
        /// </summary>
        private static List<ModelVersion> _PropertiesModelVersion;
        /// <summary>
        /// Splits a raw grid column key into a property name and a type suffix that follows up to
        /// three colons. For example, Version:::string captures Version, and a key with no suffix,
        /// such as Id, is kept whole. A key with a character outside the class, such as a dot, does
        /// not match.
        /// </summary>
        private static Regex _AssemblePropertyNameRX = new Regex(@"^([\p{L}\d\s\!\@\#\$%\ _\*\(\)\-\/\+]+):{0,3}\w*$");

        internal async static Task<Dictionary<string, Property>> GetAssembleIdToPropertiesDictAsync()
        {
            //generally after this method has been called once, we won't need to hit the API again. 
            if (_Properties != null) { return _Properties; }
            
            // Task.Run keeps the blocking wait inside GetAssembleIdToPropertiesDict off the
            // calling thread.
            _Properties = await Task.Run(() => GetAssembleIdToPropertiesDict());  
            return _Properties;
        }

        /// <summary>
        /// The current user's role in the current project. It is cleared together with the project
        /// caches.
        /// </summary>
        private static UserRole _UserRole;

        /// <summary>
        /// Under _PropertiesLock, loads the merged property definitions for the connection's model
        /// versions, drops ColorOverrides and adds a synthetic string Version property. The Version
        /// entry matches the Version:::string column that GetGridDataAsynch fills in itself, so
        /// callers can request it like a real property.
        /// </summary>
        private static Dictionary<string, Property> GetAssembleIdToPropertiesDict() {
            Dictionary<string, Property> ret;
            lock (_PropertiesLock)
            {
                // Blocks this thread until the properties of every version have been fetched.
                ret = Task.Run(() => GetAssemblePropertiesAsync()).Result;
                // Remove does nothing when no version defines ColorOverrides.
                ret.Remove("ColorOverrides");
                ret["Version"] = new Property() { DataType = "string", Id = "Version", Name = "Version", Source = default(Assemble.Public.Data.Details.DetailsProperty.DetailsPropertySources), Type="string"};
            }
            return ret;
        }

        /// <summary>
        /// Builds a new row whose keys have the type suffix stripped, with values unchanged. Any
        /// key that fails the pattern aborts the whole row with AssembleDataException. If two raw
        /// keys strip to the same name, the one enumerated later overwrites the earlier one.
        /// </summary>
        internal static Dictionary<string,string> GetRowWithCleanNames(Dictionary<string,string> row)
        {
            var ret = new Dictionary<string, string>();
            foreach (var prop in row)
            {
                if (!_AssemblePropertyNameRX.IsMatch(prop.Key))
                {
                    throw new AssembleDataException("Unexpected Assemble Property Name Detected:" + prop.Key);
                }

                // The $1 replacement keeps only the captured name, so Material::string becomes
                // Material.
                ret[_AssemblePropertyNameRX.Replace(prop.Key, "$1")] = prop.Value;
            }

            return ret;
        }

        /// <summary>
        /// Returns the distinct non-empty values of one property across the rows from
        /// GetGridDataAsynch. Results are cached per property id until ResetPropertyParams clears
        /// them. Each call returns a new list, so callers cannot alter the cached set.
        /// </summary>
        internal static async Task<List<string>> GetAssemblePropertyValues(string propertyID)
        {
            if (_PropertyValues == null) { _PropertyValues = new Dictionary<string, HashSet<string>>(); }
            if(_PropertyValues.TryGetValue(propertyID, out HashSet<string> propValues))
            {
                return propValues.ToList();
            }

            // Requests only this one extra column. Every cleaned row must then contain propertyID,
            // or the indexer below throws KeyNotFoundException.
            var data = await GetGridDataAsynch(new List<FederatedColumn> { new FederatedColumn { Id=propertyID, Type="string"} });

            // The HashSet drops repeats: rows holding A, B, A and an empty value yield A and B.
            propValues = new HashSet<string>();
            foreach (var row in data.Rows)
            {
                var propValue = AssembleData.GetRowWithCleanNames(row);
                if (!string.IsNullOrEmpty(propValue[propertyID])) 
                {
                    propValues.Add(propValue[propertyID]);
                }
            }

            _PropertyValues[propertyID] = propValues;
            return (propValues.ToList());
        }

        /// <summary>
        /// Reads instance rows for every applicable model version, with one request per version and
        /// at most ten in flight, and appends the extra columns in addCols. Rows from all versions
        /// go into one list in the order the requests complete, so row order does not follow
        /// version order. Records is set to the final row count.
        /// </summary>
        internal async static Task<GridDataSlim> GetGridDataAsynch(List<FederatedColumn> addCols)
        {
            var modelVersions = await GetModelVersionsAsync();
            // A concrete model with any version id other than the all-versions sentinel narrows
            // the set to one version. For example, ModelID 5 with VersionID -2 keeps only the
            // newest version of model 5.
            if (_Conn.ModelID != 0 && _Conn.VersionID != _AllVersions) 
            {
                modelVersions = new List<ModelVersion>() { GetModelVersion(modelVersions) };
            }
            
            GridDataSlim processedGridData = new GridDataSlim { Rows = new List<Dictionary<string, string>>() };

            var client = await GetAssembleClientAsync();
            var project = await GetProjectAsync();


            Parallel.ForEach(
                modelVersions,
                new ParallelOptions { MaxDegreeOfParallelism = 10 },
                modelVersion =>
                {
                    var gridDataRequest = new GridDataRequest
                    {
                        VersionIds = new List<int> { modelVersion.Id },
                        ExpandLevel = 1, //Start with project level. We can expand as needed if view present. 
                        AdditionalColumns = addCols
                    };

                    // A view raises the expand level to reach its grouping rows. A grouping of
                    // three properties gives ExpandLevel 5; with no grouping the level stays 1.
                    // The view's visibility rules and grouping id are sent as well.
                    if (_Conn.ViewID > 0)
                    {
                        gridDataRequest.ExpandLevel = (GetViewAsync().Result.Grouping == null) ? 1 : GetViewAsync().Result.Grouping.Properties.Count + 2;
                        gridDataRequest.RuleSet = GetViewAsync().Result.VisibilityRules;
                        gridDataRequest.GroupingId = GetViewAsync().Result.Grouping?.Id;
                    }

                    // Blocks this worker until the service answers. A failure comes out of
                    // Parallel.ForEach wrapped in an AggregateException.
                    var gd = Task.Run(() => client.Data.GetGridDataAsync(project.ProjectId, gridDataRequest)).Result;

                    // A version that returns no rows is logged and skipped instead of failing the
                    // whole read.
                    if (gd.Rows == null) 
                    { 
                        _logger.Warn("No data returned for model:" + modelVersion.ModelName + " Version:" + modelVersion.ModelVersionName + ".");
                        return;
                    }

                    // List<T> is not thread-safe, so appends from the parallel workers are
                    // serialized on the result object.
                    lock (processedGridData)
                    {
                        AppendGridData(processedGridData, gd);
                    }
                }
            );

            //If addCol is version, then we need to fix-up the rows because it is currently blank.
            if (addCols.Exists((f) => String.Equals(f.Id,"version", StringComparison.OrdinalIgnoreCase)))
            {
                // Maps each version id to its version. ToDictionary throws if two versions share a
                // ModelVersionId. Each row's ModelVersionId must parse as an int and be present in
                // the map.
                var modelIDToVersionDict = modelVersions.ToDictionary(mv => mv.ModelVersionId);
                // Writes the name under the suffixed key Version:::string, so GetRowWithCleanNames
                // later yields a plain Version entry that matches the synthetic property.
                processedGridData.Rows.ForEach(r => r["Version:::string"] = modelIDToVersionDict[int.Parse(r["ModelVersionId"])].ModelVersionName);
            }

            processedGridData.Records = processedGridData.Rows.Count;

            return processedGridData;
        }

        /// <summary>
        /// Chooses the single version for a concrete model. -2 takes the version with the latest
        /// CreatedDate, a positive id must match exactly one version, and any other id, such as 0
        /// or -3, throws AssembleReportException.
        /// </summary>
        private static ModelVersion GetModelVersion(IEnumerable<ModelVersion> modelVersions)
        {
            if (_Conn.VersionID == _LatestVersion)
            {
                // OrderBy is stable, so when several versions share the latest CreatedDate, the
                // last of them in source order is taken.
                return (modelVersions.OrderBy(v => v.CreatedDate).Last());
            }

            if (_Conn.VersionID > 0)
            {
                // SingleOrDefault throws InvalidOperationException if more than one version has
                // this id.
                var mv =  modelVersions.Where((v) => v.ModelVersionId == _Conn.VersionID).SingleOrDefault();
                if(mv == null)
                {
                    throw new AssembleReportException($"Unable to find Version ID {_Conn.VersionID} for Project ID {_Conn.ProjectID}/Model ID {_Conn.ModelID}.");
                }

                return mv;
            }

            throw new AssembleReportException($"Unxepected version type/ID {_Conn.VersionID} for Project ID {_Conn.ProjectID}/Model ID {_Conn.ModelID}.");
        }

        /// <summary>
        /// Appends only rows whose RowType is instance and drops every other row type. Both callers
        /// hold the lock on processedGridData.
        /// </summary>
        private static void AppendGridData(GridDataSlim processedGridData, GridDataSlim gd)
        {
            var rowsToAppend = gd.Rows.Where((r) => IsInstanceRow(r)).ToList();

            // A null Rows list is replaced by the filtered rows instead of being appended to.
            if (processedGridData.Rows == null) 
            { 
                processedGridData.Rows = rowsToAppend;
                return; 
            }

            processedGridData.Rows.AddRange(rowsToAppend);
        }

        /// <summary>
        /// Resolves the model once and caches it. A non-zero ModelID is looked up directly;
        /// otherwise the model is the last entry in the connected view's SelectedModels. If nothing
        /// matches, AssembleDataException is thrown.
        /// </summary>
        private async static Task<Model> GetModelAsync()
        {
            if (_Model != null) { return _Model; }

            var models = await GetModelsAsync();
            
            if (_Conn.ModelID != 0)
            {
                _Model = models.Where(m => m.ModelId == _Conn.ModelID).SingleOrDefault();
            }
            else
            {
                var view = await GetViewAsync();
                // Last() throws if the view has no selected models.
                _Model = models.Where(m => m.ModelId == view.SelectedModels.Last().ModelId).SingleOrDefault();
            }

            if (_Model == null)
            {
                throw new AssembleDataException($"Unable to find Model with ID {_Conn.ModelID}. Please redo connection.");
            }

            return _Model;
        }

        /// <summary>
        /// Finds the view whose id is _Conn.ViewID among the project's views and caches it until
        /// ResetViewParams. A missing view throws.
        /// </summary>
        private async static Task<FederatedView> GetViewAsync()
        {
            if (_View != null) { return _View; }
            _View = (await GetViewsAsync()).Where((v) => v.Id == _Conn.ViewID).SingleOrDefault();
            if (_View == null)
            {
                throw new AssembleDataException($"Unable to find View with ID {_Conn.ViewID}. It is possible that the View has been deleted. Please redo connection.");
            }

            return _View;
        }

        private static void ResetViewParams()
        {
            _Views = null;
            _View = null;
        }

        /// <summary>
        /// The project is the root of the cache chain, so clearing it also clears the role, view,
        /// model, version and property caches that depend on it.
        /// </summary>
        private static void ResetProjectParams()
        {
            _Projects = null;
            _Project = null;
            _UserRole = null;
            ResetViewParams();
            ResetModelParams();
            ResetModelVersionParams();
            ResetPropertyParams();
        }
        private static void ResetPropertyParams()
        {
            _Properties = null;
            _PropertyValues = null;
        }
        /// <summary>
        /// A model change makes its versions stale as well.
        /// </summary>
        private static void ResetModelParams()
        {
            _Models = null;
            _Model = null;
            ResetModelVersionParams();
        }

        /// <summary>
        /// Clears both version caches; GetModelVersionsAsync and GetPropertiesModelVersionsAsync
        /// reload them on next use.
        /// </summary>
        private static void ResetModelVersionParams()
        {
            _PropertiesModelVersion = null;
            _ModelVersions = null;
        }

        /// <summary>
        /// Signs out the current user, then drops the client and all project-derived caches. It
        /// returns quietly when there is no connection, URL or user name.
        /// </summary>
        public async static Task Logout()
        {
            if (_Conn == null) { return; }
            if (String.IsNullOrEmpty(_Conn.URL) || String.IsNullOrEmpty(_Conn.UserName)) { return; }
            try
            {
                // Holds the same semaphore as client creation, so a new client is not built while
                // the old one is being torn down.
                await _clientSemaphore.WaitAsync();
                await AssembleCredentials.LogoutAsync(await AssembleCredentials.GetAuthority(_Conn.URL), "excel", _Conn.URL, _Conn.UserName);
                // Clearing UserName makes any later Logout return early at the guard above.
                _Conn.UserName = String.Empty;
                _Client?.Dispose();
                _Client = null;
                ResetProjectParams();
            }
            finally { _clientSemaphore.Release(); }
        }
        /// <summary>
        /// Single-slot gate shared by GetAssembleClientAsync and Logout.
        /// </summary>
        private static SemaphoreSlim _clientSemaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Returns the cached client while it targets the connection's URL and its credential has
        /// more than 30 seconds left; otherwise disposes it and authorizes again. For example, with
        /// 40 seconds remaining the client is reused, and with 25 it is rebuilt. If authorization
        /// yields no email, no client is created and null is returned.
        /// </summary>
        private async static Task<AssembleClient> GetAssembleClientAsync()
        {
            if (_Conn == null) { throw new AssembleDataException("Assemble connection information not defined."); }
            var newUri = new Uri(_Conn.URL);
            if (_Client != null && _Client.SiteUrl == newUri)
            {
                var tokenExpirationTime = (_credentialExpirationDateUtc.Subtract(DateTime.UtcNow)).TotalSeconds;
                if (tokenExpirationTime > 30) { return _Client; } // this cleint is still good - return it
                _Client.Dispose();
                _Client = null;
            }
            else if(_Client!=null) { _Client.Dispose(); _Client = null; }

            try
            {
                await _clientSemaphore.WaitAsync();
                // The bitwise OR adds TLS 1.2 while keeping any protocols already enabled. The
                // setting applies to the whole process.
                if (!System.Net.ServicePointManager.SecurityProtocol.HasFlag(System.Net.SecurityProtocolType.Tls12))
                {
                    System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls12;
                }

                var clientCredential = await AssembleCredentials.AuthorizeAsync(await AssembleCredentials.GetAuthority(_Conn.URL), "excel", _Conn.URL, _Conn.UserName, false);
                if (!string.IsNullOrEmpty(clientCredential.Email))
                {
                    _credentialExpirationDateUtc = clientCredential.ExpirationDateUtc;
                    // Stores the site URI and the returned email, so later reuse checks compare
                    // against this URL and Username reports the signed-in account.
                    clientCredential.SiteUri = new Uri(_Conn.URL);
                    _Conn.UserName = clientCredential.Email;
                    _Client = new AssembleClient(clientCredential);
                }
            }
            finally { _clientSemaphore.Release(); }
            return _Client;
        }
        /// <summary>
        /// Loads the project's views once and caches them until ResetViewParams.
        /// </summary>
        internal async static Task<IEnumerable<FederatedView>> GetViewsAsync()
        {
            if (_Views != null) { return _Views; }
            var client = await GetAssembleClientAsync();
            var project = await GetProjectAsync();
            _Views = await Task.Run(() => client.Projects.GetAllViewsAsync(project));
            return _Views;
        }
        /// <summary>
        /// Loads the project's models once and caches them until a model, project or login reset.
        /// </summary>
        internal async static Task<IEnumerable<Model>> GetModelsAsync()
        {
            if (_Models != null) { return _Models; }
            var client = await GetAssembleClientAsync();
            var project = await GetProjectAsync();
            _Models = await Task.Run(() => client.Projects.GetAllModelsAsync(project));
            return _Models;
        }

        /// <summary>
        /// Picks the connection's project from the user's project list and caches it. A missing
        /// project and an archived project both throw AssembleDataException, so nothing further
        /// runs against an archived project.
        /// </summary>
        private async static Task<Project> GetProjectAsync()
        {
            if (_Project != null) { return _Project; }
            _Project = (await GetProjectsAsync()).Where(pr => pr.ProjectId == _Conn.ProjectID).SingleOrDefault();

            if (_Project == null)
            {
                throw new AssembleDataException($"Unable to find Project with ID {_Conn.ProjectID}. Possible causes: \na) The project has been deleted since the report connection was defined. \nb) You do not have permission to access the project.");
            }
            if (_Project.IsArchived) { throw new AssembleDataException($"Project {_Project.ProjectName} is archived and not accessible for reporting."); }

            return _Project;
        }

        internal async static Task<IEnumerable<Project>> GetProjectsAsync()
        {
            if (_Projects != null) { return _Projects; }
            var client = await GetAssembleClientAsync();
            // Returns null without caching anything, so a later call tries to authorize again.
            if (client == null) { return null; }
            _Projects = await Task.Run(() => client.Projects.GetAllAsync(null));
            return _Projects;
        }

        /// <summary>
        /// Loads and caches the versions for the current connection mode and rejects an empty
        /// result. The cached value is a deferred Where over the loaded collection, so each
        /// enumeration applies the null filter again.
        /// </summary>
        internal async static Task<IEnumerable<ModelVersion>> GetModelVersionsAsync()
        {
            if (_ModelVersions != null) { return _ModelVersions; }
            _ModelVersions = await LoadModelVersionsAsync();                    
            _ModelVersions = _ModelVersions.Where((mv) => mv != null);  //A view can have a subset of versions (e.g., previous) versions. We need to handle this.
            // Throws AssembleReportException when nothing was loaded or every loaded version was
            // null.
            if(_ModelVersions.Count() == 0) { throw new AssembleReportException($"No model versions found for Project:{_Project?.ProjectName} Id:{_Project?.ProjectId}.");}

            return _ModelVersions;
        }

        /// <summary>
        /// Picks the version source by connection mode. A non-zero ModelID gives every version of
        /// that model; ViewID -1 gives each project model's active version; otherwise each model
        /// selected in the view contributes its active version.
        /// </summary>
        private async static Task<IEnumerable<ModelVersion>> LoadModelVersionsAsync()
        {
            var client = await GetAssembleClientAsync();
            if (_Conn.ModelID != 0)
            {
                var model = await GetModelAsync();
                return await Task.Run(() => client.Models.GetModelVersionsAsync(model));
            }
            else if (_Conn.ViewID == AssembleData._AllModels)
            {
                // Any null ActiveVersion passes through here and is filtered out by
                // GetModelVersionsAsync.
                return ((await GetModelsAsync()).Select(m => m.ActiveVersion));
            }

            var view = await GetViewAsync();
            var mvs = new List<ModelVersion>();
            // Fetches up to ten versions at once. The shared list is locked for each add, and its
            // order follows completion, not the order of SelectedModels.
            Parallel.ForEach(
                view.SelectedModels,
                new ParallelOptions { MaxDegreeOfParallelism = 10 },
                selectedModel =>
                {
                    var mv = Task.Run(() => client.ModelVersions.GetOneAsync(selectedModel.ActiveVersionId.ToString())).Result;
                    lock (mvs)
                    {
                        mvs.Add(mv);
                    }
                }
            );
            return mvs;
        }

        /// <summary>
        /// Writes edited values back. It reads the current values of the updated properties and
        /// passes the updates, those values and the property map to
        /// AssembleUpdates.GetDeltaUpdates. Each pair from SplitUpdates is then sent as one
        /// DetailsUpdateRequest, up to ten at a time. A batch counts as failed unless the service
        /// returns the exact applied-message text. Failures are logged, and one
        /// AssembleReportException is thrown after all batches finish.
        /// </summary>
        internal static void PerformUpdates(Dictionary<AssembleUpdate, List<AssembleUpdateId>> updates)
        {
            var allProperties = Task.Run(() => GetAssembleIdToPropertiesDictAsync()).Result;

            var assembleUpdateData = GetAssembleUpdateData(updates, allProperties);

            updates = AssembleUpdates.GetDeltaUpdates(updates, assembleUpdateData, allProperties);

            var splitUpdates = AssembleUpdates.SplitUpdates(updates);

            bool errorsOccurred = false;

            Parallel.ForEach(
                splitUpdates,
                new ParallelOptions { MaxDegreeOfParallelism = 10 },
                update =>
                {
                    // SelectedRowIds and SelectedRowLevels are built from the same list in the
                    // same order, so index i of each describes one row. VersionIds collapses
                    // repeats: rows from versions 7, 7 and 9 send {7, 9}.
                    var ur = new DetailsUpdateRequest()
                    {
                        SelectedRowIds = update.Item2.Select(auid => auid.Id).ToList(),
                        SelectedRowLevels = update.Item2.Select(auid => auid.TreeLevel).ToList(),
                        VersionIds = new HashSet<int>(update.Item2.Select(auid => auid.ModelVersionId)),
                        Updates = update.Item1.Updates
                    };

                    // Under a view, the request carries the same visibility rules and grouping id
                    // that GetGridDataAsynch sends for reads.
                    if (_Conn.ViewID > 0)
                    {
                        ur.VisibilityRuleSet = GetViewAsync().Result.VisibilityRules;
                        ur.GroupingId = GetViewAsync().Result.Grouping?.Id;
                    }

                    var result = Task.Run(() => _Client.Data.Update(GetProjectAsync().Result.Id, ur)).Result;
                    if (result == null || result.Message != "Your changed data has been applied.")
                    {
                        // This flag only ever goes from false to true, so concurrent workers that
                        // set it agree on the result.
                        errorsOccurred = true;

                        // Locks the logger so the three lines of one failure are not interleaved
                        // with those of another batch.
                        lock (_logger)
                        {
                            _logger.Error("The following Update failed:");
                            _logger.Error(update.Item1.Updates);
                            _logger.Error(update.Item2.Count);
                        }
                    }
                }
            );

            if (errorsOccurred) { throw new AssembleReportException("Errors occured during Assemble updates. Please see log file for details."); }
        }

        //Read the data rows for use in update
        private static Dictionary<string, Dictionary<string, string>> GetAssembleUpdateData(Dictionary<AssembleUpdate, List<AssembleUpdateId>> updates, Dictionary<string, Property> propIdToPropDict)
        {
            // The columns come from the Updates keys of the first entry only, so every entry is
            // expected to change the same properties. An empty updates dictionary makes First()
            // throw.
            var propertyIds = new HashSet<string>(updates.First().Key.Updates.Keys);

            var upCols = new List<FederatedColumn>();
            foreach (var id in propertyIds)
            { 
                // Each id must exist in the property map; its Type is sent as the column type.
                upCols.Add(new FederatedColumn() { Id = id, Type = propIdToPropDict[id].Type });
            }

            // Waits synchronously for the grid read, which returns instance rows only.
            var gridData = Task.Run(() => GetGridDataAsynch(upCols)).Result;

            var assembleUpdateData = new Dictionary<string, Dictionary<string, string>>();

            foreach (var row in gridData.Rows)
            {
                var rowProps = GetRowWithCleanNames(row);

                var propValues = new Dictionary<string, string>();
                foreach (var prop in rowProps)
                {
                    if (propertyIds.Contains(prop.Key))
                    {
                        propValues.Add(prop.Key, prop.Value);
                    }
                }
                // Keys the result by the row's Id and keeps only the updated properties. Add
                // throws if two rows share an Id.
                assembleUpdateData.Add(rowProps["Id"], propValues);
            }

            return assembleUpdateData;
        }

        /// <summary>
        /// True only for the exact role strings Administrator or Contributor, compared
        /// case-sensitively.
        /// </summary>
        internal async static Task<bool> IsUserAuthorizedToPublish()
        {
            var userRole = await GetUserRole();
            return (userRole?.Role == "Administrator" || userRole?.Role == "Contributor");
        }
        /// <summary>
        /// Fetches and caches the user's role in the current project. A null role is logged and
        /// thrown as AssembleReportException, so null is never cached.
        /// </summary>
        private async static Task<UserRole> GetUserRole()
        {
            if (_UserRole != null) { return _UserRole; }
            var client = await GetAssembleClientAsync();
            _UserRole = await client.Projects.GetUserRoleAsync(GetProjectAsync().Result.Id);
            if (_UserRole == null)
            {
                var errorMsg = "Unable to retrieve role for user " + (_Conn?.UserName) + " in project " + (_Project?.ProjectName);
                _logger.Error(errorMsg);
                throw new AssembleReportException(errorMsg);
            }

            return _UserRole;
        }

        internal static void SetConnection(AssembleConnection conn)
        {
            // A sheet without a connection drops everything cached. Otherwise caches are reset only
            // when a previous connection exists, by comparing the old connection with the new one
            // before it replaces _Conn.
            if (conn == null)
            {
                ResetClientParams();
            }
            else if (_Conn != null)
            {
                //This was added to handle changes to the AssembleConnected object.
                if (_Conn.AssembleLoginParamsChanged(conn))
                {
                    // A login change already clears the project, model, view, version and property
                    // caches, so any resets that follow only repeat that work.
                    ResetClientParams();
                }
                if (_Conn.ProjectParamsChanged(conn))
                {
                    ResetProjectParams();
                }
                if (_Conn.ModelParamsChanged(conn))
                {
                    ResetModelParams();
                }
                if (_Conn.ViewParamsChanged(conn))
                {
                    ResetViewParams();
                }
                if (_Conn.VersionParamsChanged(conn))
                {
                    ResetModelVersionParams();
                }
            }
            _Conn = conn;
        }

        /// <summary>
        /// Disposes the client and clears every cache. Used when there is no connection or when the
        /// login details change.
        /// </summary>
        private static void ResetClientParams()
        {
            _Client?.Dispose();
            _Client = null;
            ResetProjectParams();
            ResetModelParams();
            ResetPropertyParams();
        }

        /// <summary>
        /// Sentinel version ids use every loaded version, and a concrete id narrows to that one
        /// version. The result is cached until a version, model, project or login reset.
        /// </summary>
        private async static Task<List<ModelVersion>> GetPropertiesModelVersionsAsync()
        {
            if (_PropertiesModelVersion != null) { return _PropertiesModelVersion; }
            var modelVersions = await GetModelVersionsAsync();
            // For example, VersionID -2 still reads properties from all loaded versions, not only
            // the newest one.
            if (_Conn.VersionID == _AllVersions || _Conn.VersionID == _LatestVersion || _Conn.VersionID == _NotApplicable)
            {
                _PropertiesModelVersion = new List<ModelVersion>(modelVersions);
            }
            else
            {
                _PropertiesModelVersion = new List<ModelVersion>() { modelVersions.Where((v) => v.ModelVersionId == _Conn.VersionID).SingleOrDefault() };
            }

            // A missing version id produces a list holding one null entry.
            if (_PropertiesModelVersion.Contains(null))
            {
                throw new System.Exception($"Unable to find Version with ID {_Conn.VersionID}. Please redo connection.");
            }

            return _PropertiesModelVersion;
        }

        /// <summary>
        /// The RowType comparison ignores case. A row without a RowType key makes the indexer
        /// throw.
        /// </summary>
        private static bool IsInstanceRow(Dictionary<string, string> row)
        {
            return string.Equals(row["RowType"], "instance", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Fetches the property definitions of each version, up to ten at once, into one map keyed
        /// by property id. When several versions define the same id, the version merged last wins,
        /// and that depends on completion order.
        /// </summary>
        private async static Task<Dictionary<string, Property>> GetAssemblePropertiesAsync()
        {
            var client = await GetAssembleClientAsync();
            var modelVersions = await GetPropertiesModelVersionsAsync();

            var allProps = new Dictionary<string, Property>();

            Parallel.ForEach(
                modelVersions,
                new ParallelOptions { MaxDegreeOfParallelism = 10 },
                modelVersion =>
                {
                    var props = Task.Run(() => client.ModelVersions.GetPropertiesAsync(modelVersion.ModelVersionId)).Result.ToList();
                    lock (allProps)
                    {
                        props.ForEach(p => allProps[p.Id] = p);
                    }
                }
            );

            return allProps;
        }
    }
}
