/*
 * Holds the model for report column mappings: ColumnMapping says how one column is filled,
 * ColumnMappings keys those mappings by spreadsheet header with a type and update property id, and
 * ColumnMappingEx copies a mapping and adds key and update flags, offset and position. Filter
 * keeps the values a filter property is matched against and can render them as comma-separated
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assemble.Desktop.Login;

namespace AssembleExcelAddIn
{
    internal class ColumnMappingEx : ColumnMapping
    {
        /// <summary>
        /// Copies each ColumnMapping property from cm, so cm must not be null. Columns and
        /// Delimiters are assigned by reference, so the lists stay shared with cm.
        /// </summary>
        public ColumnMappingEx(ColumnMapping cm, string type, string reportColumnName, Assemble.Public.Data.Projects.Property updateProperty)
        {
            BuiltIn = cm.BuiltIn;
            Columns = cm.Columns;
            FilterType = cm.FilterType;
            FilterExp = cm.FilterExp;
            Pattern = cm.Pattern;
            Replace = cm.Replace;
            GroupingType = cm.GroupingType;
            // Case-insensitive match: "Key" or "KEY" gives true, and a null type gives false
            // instead of throwing.
            IsKey = type?.ToLower().Equals("key") ?? false;
            // Derived from updateProperty, so IsUpdate and UpdateProperty cannot disagree.
            IsUpdate = updateProperty != null;
            Delimiters = cm.Delimiters;
            ReportColumnName = reportColumnName;
            UpdateProperty = updateProperty;
        }

        public bool IsKey { get; }
        public bool IsUpdate { get; }
        public int ColumnOffset { get; set; }
        public int ColumnPosn { get; set; }
        public string ReportColumnName { get; }
        public Assemble.Public.Data.Projects.Property UpdateProperty { get; private set; }
    }

    /// <summary>
    /// How one report column is filled from one connection, as saved in the header cell's comment:
    /// a built-in value, or the columns joined by the delimiters, then filtered, replaced and grouped.
    /// </summary>
    internal class ColumnMapping
    {
        public BuiltIn BuiltIn { get; set; } = new BuiltIn(BuiltIn._None);
        public List<Column> Columns { get; set; } = new List<Column>();
        public List<string> Delimiters { get; set; } = new List<string>();
        public string FilterType { get; set; }
        public string FilterExp { get; set; }
        public string Pattern { get; set; }
        public string Replace { get; set; }
        public string GroupingType { get; set; }
    }

    internal class ColumnMappings
    {
        /// <summary>
        /// Defaults to empty, not null, when the parameterless constructor is used.
        /// </summary>
        public string Type { get; set; } = "";

        // Map from Spreadsheet column header name to Columns in the Dataset
        public Dictionary<string, ColumnMapping> Mapping { get; set; } = new Dictionary<string, ColumnMapping>();

        public ColumnMappings()
        {

        }
        public ColumnMappings(string type)
        {
            Type=type; 
        }
        public string UpdatePropertyId { get; set; }
    }

    internal class Filter
    {
        /// <summary>
        /// Joins the values with commas, for example ["a","b","c"] gives "a,b,c". An empty list
        /// returns null rather than an empty string.
        /// </summary>
        public string GetFilterValuesAsText()
        {
            string s = null;
            foreach(string t in FilterValues)
            {
                if (s == null)
                {
                    s = t;
                }
                else
                {
                    s = s + "," + t;
                }
            }
            return s;
        }

        public List<string> FilterValues { get; set; } = new List<string>();
        public string FilterPropertyId { get; set; }
    }
}
