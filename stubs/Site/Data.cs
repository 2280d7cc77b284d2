// Stand-in for the Assemble site's data types (Assemble.Public.Data.*): the members that the add-in
// reads and sets, and the fields of the site file (see Site.cs).
using System;
using System.Collections.Generic;
using Assemble.Public.Data.Details;

namespace Assemble.Public.Data.Projects
{
    public class Project
    {
        public int ProjectId { get; set; }
        public string ProjectName { get; set; }
        public bool IsArchived { get; set; }
        public int Id => ProjectId;
    }

    public class Model
    {
        public int ModelId { get; set; }
        public string ModelName { get; set; }
        public int ProjectId { get; set; }
        public ModelVersion ActiveVersion { get; set; }
    }

    public class ModelVersion
    {
        public int ModelVersionId { get; set; }
        public string ModelVersionName { get; set; }
        public string ModelName { get; set; }
        public DateTime CreatedDate { get; set; }
        public int Id => ModelVersionId;
    }

    /// <summary>
    /// A saved view over one or more models, optionally grouped by properties.
    /// </summary>
    public class FederatedView
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int ProjectId { get; set; }
        public List<SelectedModel> SelectedModels { get; set; } = new List<SelectedModel>();
        public Grouping Grouping { get; set; }
        public VisibilityRuleSet VisibilityRules { get; set; }
    }

    public class SelectedModel
    {
        public int ModelId { get; set; }
        public int ActiveVersionId { get; set; }
    }

    public class Grouping
    {
        public int Id { get; set; }
        public List<string> Properties { get; set; } = new List<string>();
    }

    /// <summary>
    /// A view's rules for hiding rows; the stand-in site keeps none and passes the set on unread.
    /// </summary>
    public class VisibilityRuleSet
    {
    }

    public class Property
    {
        public string Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// string, integer, currency or datetime.
        /// </summary>
        public string DataType { get; set; }
        /// <summary>
        /// The type that names the property's grid column, as in "Id:::Type".
        /// </summary>
        public string Type { get; set; }
        public DetailsProperty.DetailsPropertySources Source { get; set; }
    }
}

namespace Assemble.Public.Data.Details
{
    public class DetailsProperty
    {
        /// <summary>
        /// Where a property's values come from: the model file, or the organization's database, whose
        /// values may be edited and sent back.
        /// </summary>
        public enum DetailsPropertySources
        {
            Model,
            OrganizationDB
        }
    }

    public class DetailsUpdateRequest
    {
        public List<string> SelectedRowIds { get; set; }
        public List<int> SelectedRowLevels { get; set; }
        public HashSet<int> VersionIds { get; set; }
        public Dictionary<string, string> Updates { get; set; }
        public Projects.VisibilityRuleSet VisibilityRuleSet { get; set; }
        public int? GroupingId { get; set; }
    }

    public class DetailsUpdateResult
    {
        public string Message { get; set; }
    }
}

namespace Assemble.Public.Data.Grid
{
    public class FederatedColumn
    {
        public string Id { get; set; }
        public string Type { get; set; }
    }

    public class GridDataRequest
    {
        public List<int> VersionIds { get; set; }
        /// <summary>
        /// The deepest tree level returned: 1 is a model's instances; each grouping property puts
        /// them one level deeper, below a level for the model.
        /// </summary>
        public int ExpandLevel { get; set; }
        public List<FederatedColumn> AdditionalColumns { get; set; }
        public Projects.VisibilityRuleSet RuleSet { get; set; }
        public int? GroupingId { get; set; }
    }

    public class GridDataSlim
    {
        public List<Dictionary<string, string>> Rows { get; set; }
        public int Records { get; set; }
    }
}

namespace Assemble.Public.Data.Users
{
    public class UserRole
    {
        public string Role { get; set; }
    }
}
