using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Meldanix.ContentComposer.Shared
{
    /// <summary>
    /// Models basic data on an MWS folder.
    /// </summary>
    public class MWSFolder : IMWSFolder
    {
        /// <summary>
        /// Gets the folder name.
        /// </summary>
        /// <value>
        /// The folder name.
        /// </value>
        public string Name { get; private set; } = string.Empty;

        /// <summary>
        /// Gets the OID.
        /// </summary>
        /// <value>
        /// The OID.
        /// </value>
        public string OID { get; private set; } = string.Empty;

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public string Type { get; private set; } = string.Empty;

        private MWSFolder(string name, string oid, string type)
        {
            Name = name;
            OID = oid;
            Type = type;
        }

        /// <summary>
        /// Get a collection of folders from xml.
        /// </summary>
        /// <param name="xml">MWS Folder Xml.</param>
        /// <returns>A collection of folders.</returns>
        public static IEnumerable<IMWSFolder> GetFoldersFromXML(string xml)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.SecureLoadXml(xml);
            var folders = new List<IMWSFolder>();
            // The descendant axis matches item elements at any depth, not just direct children of
            // the root.
            foreach (XmlNode folderNode in xmlDoc.SelectNodes("//item"))
            {
                // Every matched item must carry name, objectid and type; a missing attribute makes
                // the indexer return null and the .Value access throws.
                var name = folderNode.Attributes["name"].Value;
                var oid = folderNode.Attributes["objectid"].Value;
                var type = folderNode.Attributes["type"].Value;
                folders.Add(new MWSFolder(name, oid, type));
            }
            return folders;
        }

        /// <summary>
        /// Get a collection of folders from json.
        /// </summary>
        /// <param name="json">MWS Folder Json.</param>
        /// <returns>A collection of folders.</returns>
        public static IEnumerable<IMWSFolder> GetFoldersFromJson(string json)
        {
            // Null or empty input yields an empty sequence instead of a parse error.
            if (string.IsNullOrEmpty(json))
            {
                yield break;
            }
            // Throws if folderContent is absent; a missing or non-array items value falls through
            // to the null check and yields nothing.
            var folders = JObject.Parse(json)["folderContent"]["items"] as JArray;
            if (folders == null) yield break;
            // Each array entry must be an object, otherwise the cast in the loop throws. Missing
            // properties become null, not empty strings.
            foreach (JObject folder in folders)
            {
                yield return new MWSFolder(
                    name: (string)folder["name"],
                    oid: (string)folder["objectid"],
                    type: (string)folder["type"]
                );
            }
        }
    }
}
