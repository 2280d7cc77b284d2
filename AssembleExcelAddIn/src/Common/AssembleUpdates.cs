using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assemble.Public.Data.Projects;

namespace Assemble.Desktop.Common.Models
{
    /// <summary>
    /// The values to send for one group of rows, by property id. Two updates with the same values
    /// are equal, so rows that get the same values are sent together.
    /// </summary>
    public class AssembleUpdate
    {
        public Dictionary<string, string> Updates { get; } = new Dictionary<string, string>();

        public void Add(string propertyId, string value)
        {
            Updates.Add(propertyId, value);
        }

        public override bool Equals(object obj)
        {
            var other = obj as AssembleUpdate;
            return other != null && Updates.Count == other.Updates.Count
                && Updates.All(u => other.Updates.TryGetValue(u.Key, out var value) && value == u.Value);
        }

        public override int GetHashCode()
        {
            return Updates.Aggregate(0, (hash, u) => hash ^ (u.Key.GetHashCode() * 31 + (u.Value?.GetHashCode() ?? 0)));
        }
    }

    /// <summary>
    /// Where one site row stands: its id, its tree level and its model version.
    /// </summary>
    public class AssembleUpdateId
    {
        public AssembleUpdateId(Dictionary<string, string> cleanRow)
        {
            Id = cleanRow["Id"];
            TreeLevel = int.Parse(cleanRow["TreeLevel"]);
            ModelVersionId = int.Parse(cleanRow["ModelVersionId"]);
        }

        public string Id { get; }
        public int TreeLevel { get; }
        public int ModelVersionId { get; }
    }

    public static class AssembleUpdates
    {
        /// <summary>
        /// The most rows one update request carries.
        /// </summary>
        public const int BatchSize = 100;

        /// <summary>
        /// Keeps, for each update, the rows where some value differs from the row's current value,
        /// compared by the property's data type; a row without current data is kept.
        /// </summary>
        public static Dictionary<AssembleUpdate, List<AssembleUpdateId>> GetDeltaUpdates(Dictionary<AssembleUpdate, List<AssembleUpdateId>> updates, Dictionary<string, Dictionary<string, string>> currentRowData, Dictionary<string, Property> properties)
        {
            var delta = new Dictionary<AssembleUpdate, List<AssembleUpdateId>>();
            foreach (var update in updates)
            {
                var rows = update.Value
                    .Where(row => !currentRowData.TryGetValue(row.Id, out var current)
                        || update.Key.Updates.Any(u => !SameValue(current.TryGetValue(u.Key, out var value) ? value : null, u.Value, PropertyDataType.GetDataType(properties[u.Key]))))
                    .ToList();
                if (rows.Count > 0)
                {
                    delta.Add(update.Key, rows);
                }
            }
            return delta;
        }

        static bool SameValue(string current, string updated, DataType dataType)
        {
            var invariant = CultureInfo.InvariantCulture;
            if (string.IsNullOrEmpty(current) || string.IsNullOrEmpty(updated))
            {
                return string.IsNullOrEmpty(current) == string.IsNullOrEmpty(updated);
            }
            switch (dataType)
            {
                case DataType.Currency:
                case DataType.Integer:
                    return decimal.TryParse(current, NumberStyles.Float, invariant, out var currentNumber)
                        && decimal.TryParse(updated, NumberStyles.Float, invariant, out var updatedNumber)
                        ? currentNumber == updatedNumber : current == updated;
                case DataType.DateTime:
                    return DateTime.TryParse(current, invariant, DateTimeStyles.None, out var currentDate)
                        && DateTime.TryParse(updated, invariant, DateTimeStyles.None, out var updatedDate)
                        ? currentDate == updatedDate : current == updated;
                default:
                    return current == updated;
            }
        }

        /// <summary>
        /// Splits each update's rows into batches of at most BatchSize rows.
        /// </summary>
        public static List<Tuple<AssembleUpdate, List<AssembleUpdateId>>> SplitUpdates(Dictionary<AssembleUpdate, List<AssembleUpdateId>> updates)
        {
            var batches = new List<Tuple<AssembleUpdate, List<AssembleUpdateId>>>();
            foreach (var update in updates)
            {
                for (var i = 0; i < update.Value.Count; i += BatchSize)
                {
                    batches.Add(Tuple.Create(update.Key, update.Value.Skip(i).Take(BatchSize).ToList()));
                }
            }
            return batches;
        }
    }

    public enum DataType
    {
        Text,
        Integer,
        Currency,
        DateTime
    }

    public static class PropertyDataType
    {
        /// <summary>
        /// The type a property's values are read and compared as, from its data type name.
        /// </summary>
        public static DataType GetDataType(Property property)
        {
            switch (property.DataType)
            {
                case "integer":
                    return DataType.Integer;
                case "currency":
                    return DataType.Currency;
                case "datetime":
                    return DataType.DateTime;
                default:
                    return DataType.Text;
            }
        }
    }
}
