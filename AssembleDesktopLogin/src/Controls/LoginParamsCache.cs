using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Assemble.Desktop.Login.Models;

namespace Assemble.Desktop.Login.Controls
{
    /// <summary>
    /// The sites and users signed in to, each once and the newest first, kept in a file under the
    /// user's application-data folder.
    /// </summary>
    public static class LoginParamsCache
    {
        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(List<LoginParams>));

        private static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Assemble", "LoginParams.xml");

        public static List<LoginParams> GetLoginParams()
        {
            if (!File.Exists(FilePath))
            {
                return new List<LoginParams>();
            }
            using (var stream = File.OpenRead(FilePath))
            {
                return (List<LoginParams>)_serializer.Deserialize(stream);
            }
        }

        /// <summary>
        /// Puts the site and user first, dropping an earlier entry for them.
        /// </summary>
        public static void AddEntry(LoginParams loginParams)
        {
            var entries = GetLoginParams();
            entries.RemoveAll(entry => entry.IsSimilar(loginParams));
            entries.Insert(0, loginParams);
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (var stream = File.Create(FilePath))
            {
                _serializer.Serialize(stream, entries);
            }
        }
    }
}
