using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml;

namespace Meldanix.ContentComposer.Shared
{
    /// <summary>
    /// Models basic data on an MWS object.
    /// </summary>
    [DebuggerDisplay("MWSObject {Name}")]
    public class MWSObject : IMWSObject
    {
        /// <summary>
        /// Gets the name assigned to the object.
        /// </summary>
        public string Name { get; private set; } = string.Empty;

        /// <summary>
        /// Gets the title of the object.
        /// </summary>
        public string Title { get; private set; } = string.Empty;

        /// <summary>
        /// Gets the attached filename name assigned to the object.
        /// </summary>
        public string FileName { get; private set; } = string.Empty;

        /// <summary>
        /// Gets the 1-based index in the MWS full result list.
        /// </summary>
        public string Index { get; private set; } = string.Empty;

        private MWSObject(string name, string title, string filename, string index)
        {
            Name = name;
            Title = title;
            FileName = filename;
            Index = index;
        }

        /// <summary>
        /// Get a collection of objects from xml.
        /// </summary>
        /// <param name="xml">MWS Object Xml.</param>
        /// <param name="objectType">Ariadne object type.</param>
        /// <returns>A collection of objects.</returns>
        public static IEnumerable<IMWSObject> GetObjectsFromXML(string xml, string objectType)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.SecureLoadXml(xml);

            var folders = new List<IMWSObject>();
            foreach (XmlNode folderNode in xmlDoc.SelectNodes("//object"))
            {
                // Nodes with no type attribute compare as null and are skipped; a null objectType
                // matches only an empty type attribute.
                if (folderNode.Attributes["type"]?.Value != (objectType ?? string.Empty)) continue;
                // Missing attributes become empty strings, so every returned object has non-null
                // fields.
                var name = folderNode.Attributes["name"]?.Value ?? string.Empty;
                var title = folderNode.Attributes["title"]?.Value ?? string.Empty;
                var filename = folderNode.Attributes["filename"]?.Value ?? string.Empty;
                var index = folderNode.Attributes["index"]?.Value ?? string.Empty;
                folders.Add(new MWSObject(name, title, filename, index));
            }
            return folders;
        }

        /// <summary>
        /// Get a collection of objects from json.
        /// </summary>
        /// <param name="json">MWS Object Json.</param>
        /// <param name="objectType">Ariadne object type.</param>
        /// <returns>A collection of objects.</returns>
        public static IEnumerable<IMWSObject> GetObjectsFromJson(string json, string objectType)
        {
            // Unlike the folder and system readers, null or empty input is not guarded and Parse
            // throws.
            var jToken = JObject.Parse(json);

            // Find all objects with a type property equal to objectType
            var objects = jToken.DescendantsAndSelf()
                .OfType<JObject>()
                .Where(o => o["type"]?.ToString() == objectType);

            // Enumerate properties for each object in a collection of objects
            foreach (var jObj in objects)
            {
                // Non-string values such as a numeric index are rendered as text; missing
                // properties become empty strings.
                var name = jObj["name"]?.ToString() ?? string.Empty;
                var title = jObj["title"]?.ToString() ?? string.Empty;
                var filename = jObj["filename"]?.ToString() ?? string.Empty;
                var index = jObj["index"]?.ToString() ?? string.Empty;
                yield return new MWSObject(name, title, filename, index);
            }
        }
    }
}
