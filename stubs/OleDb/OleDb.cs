// Stand-in for System.Data.OleDb with the text-file provider: the members the add-in calls. As with
// that provider, "Data Source" in the connection string names a folder, the table in
// "select * from [name]" names a CSV file in it, and the file's first line holds the column names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    public class OleDbException : ExternalException
    {
        public OleDbException(string message) : base(message)
        {
        }
    }

    public class OleDbConnection : IDisposable
    {
        readonly string _connectionString;

        public OleDbConnection(string connectionString)
        {
            _connectionString = connectionString;
        }

        internal string Folder { get; private set; }

        public void Open()
        {
            // Only Data Source is read; Provider and any other keys are ignored here, whereas the
            // real connection loads the named provider.
            var match = Regex.Match(_connectionString, @"(?:^|;)\s*Data Source\s*=\s*(?:""([^""]*)""|([^;]*))", RegexOptions.IgnoreCase);
            var folder = match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value.Trim();
            if (!match.Success || !Directory.Exists(folder))
            {
                throw new OleDbException("'" + folder + "' is not a valid path. Make sure that the path name is spelled correctly.");
            }
            Folder = folder;
        }

        public void Dispose()
        {
            Folder = null;
        }
    }

    public class OleDbCommand : IDisposable
    {
        readonly string _commandText;
        readonly OleDbConnection _connection;

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            _commandText = commandText;
            _connection = connection;
        }

        public OleDbDataReader ExecuteReader()
        {
            if (_connection.Folder == null)
            {
                throw new InvalidOperationException("ExecuteReader requires an open connection.");
            }
            // Only the form select * from [name] is accepted, while the real provider takes any
            // SQL its engine supports.
            var match = Regex.Match(_commandText, @"^\s*select\s+\*\s+from\s+\[((?:[^\]]|\]\])+)\]\s*$", RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                throw new OleDbException("Syntax error in query: " + _commandText);
            }
            var path = Path.Combine(_connection.Folder, match.Groups[1].Value.Replace("]]", "]"));
            if (!File.Exists(path))
            {
                throw new OleDbException("The Microsoft Jet database engine could not find the object '" + match.Groups[1].Value + "'.");
            }
            var lines = File.ReadAllLines(path).Where(line => line.Length > 0).Select(ParseLine).ToList();
            return new OleDbDataReader(lines.FirstOrDefault() ?? new List<string>(), lines.Skip(1).ToList());
        }

        /// <summary>
        /// Splits a CSV line at commas outside double quotes; "" inside quotes is one quote.
        /// </summary>
        static List<string> ParseLine(string line)
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            var quoted = false;
            for (var i = 0; i < line.Length; i++)
            {
                if (line[i] == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else if (line[i] == '"')
                {
                    quoted = !quoted;
                }
                else if (line[i] == ',' && !quoted)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(line[i]);
                }
            }
            fields.Add(field.ToString());
            return fields;
        }

        public void Dispose()
        {
        }
    }

    public class OleDbDataReader
    {
        readonly List<string> _names;
        readonly List<List<string>> _rows;
        int _row = -1;

        internal OleDbDataReader(List<string> names, List<List<string>> rows)
        {
            _names = names;
            _rows = rows;
        }

        public int FieldCount => _names.Count;

        public string GetName(int ordinal)
        {
            return _names[ordinal];
        }

        public bool Read()
        {
            return ++_row < _rows.Count;
        }

        /// <summary>
        /// The current row's field under a column name, matched ignoring case; DBNull where empty.
        /// </summary>
        public object this[string name]
        {
            get
            {
                var ordinal = _names.FindIndex(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
                if (ordinal < 0)
                {
                    throw new IndexOutOfRangeException(name);
                }
                var row = _rows[_row];
                // Every value comes back as a string, whereas the real text provider infers column
                // types such as numbers and dates.
                return ordinal < row.Count && row[ordinal].Length > 0 ? (object)row[ordinal] : DBNull.Value;
            }
        }
    }
}
