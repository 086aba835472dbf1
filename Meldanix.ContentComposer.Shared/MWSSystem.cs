using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Meldanix.ContentComposer.Shared
{
    /// <summary>
    /// Models basic data on an MWS system.
    /// </summary>
    public class MWSSystem : IMWSSystem
    {
        /// <summary>
        /// Gets the system name.
        /// </summary>
        /// <value>
        /// The system name.
        /// </value>
        public string Name { get; private set; } = string.Empty;

        /// <summary>
        /// Gets the system description.
        /// </summary>
        /// <value>
        /// The system description.
        /// </value>
        public string Description { get; private set; } = string.Empty;

        /// <summary>
        /// Gets the OID.
        /// </summary>
        /// <value>
        /// The OID.
        /// </value>
        public string OID { get; private set; } = string.Empty;

        private MWSSystem(string name, string description, string oid)
        {
            Name = name;
            Description = description;
            OID = oid;
        }

        /// <summary>
        /// Get a collection of systems from xml.
        /// </summary>
        /// <param name="xml">MWS Folder Xml.</param>
        /// <returns>A collection of systems.</returns>
        public static IEnumerable<IMWSSystem> GetSystemsFromXml(string xml)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.SecureLoadXml(xml);
            var systems = new List<IMWSSystem>();
            // Every system element must carry name, description and systemoid, or the .Value
            // access throws.
            foreach (XmlNode systemNode in xmlDoc.SelectNodes("//system"))
            {
                var name = systemNode.Attributes["name"].Value;
                var description = systemNode.Attributes["description"].Value;
                var oid = systemNode.Attributes["systemoid"].Value;
                systems.Add(new MWSSystem(name, description, oid));
            }
            return systems;
        }

        /// <summary>
        /// Get a collection of systems from json.
        /// </summary>
        /// <param name="json">MWS Folder Json.</param>
        /// <returns>A collection of systems.</returns>
        public static IEnumerable<IMWSSystem> GetSystemsFromJson(string json)
        {
            // Null or empty input yields an empty sequence instead of a parse error.
            if (string.IsNullOrEmpty(json))
            {
                yield break;
            }
            // Expects items at the root; if it is missing or not an array, nothing is returned.
            var systems = JObject.Parse(json)["items"] as JArray;
            if (systems == null) yield break;
            // Each array entry must be an object. Missing properties become null rather than empty
            // strings.
            foreach (JObject system in systems)
            {
                yield return new MWSSystem(
                    name: (string)system["name"],
                    description: (string)system["description"],
                    oid: (string)system["systemoid"]
                );
            }
        }
    }
}
