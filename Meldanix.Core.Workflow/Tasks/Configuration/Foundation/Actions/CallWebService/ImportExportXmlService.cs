/*
 * Reads and rewrites the keyword references inside a web service call configuration when items are
 * imported. GetXmlMethod is the shared entry point: it parses the XML and returns the Method
 * element named by the Settings protocol and methodName attributes, or null.
 * GetDependenciesFromXml collects distinct keyword IDs from that element. UpdateXmlDependencies
 * replaces old database IDs with new ones inside it, then serializes the whole owning document.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks.Actions.CallWebService;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWebService
{
    internal class ImportExportXmlService : ImportExportXmlServiceBase
    {
        public ImportExportXmlService(ConfigurationModule module) : base(module) { }

        public override IEnumerable<ItemID> GetDependenciesFromXml(String xml, String dataSource, long xmlItemID)
        {
            // A HashSet, so a keyword referenced by several mappings is listed once.
            HashSet<ItemID> dependencies = new HashSet<ItemID>();

            XmlElement xmlMethod = GetXmlMethod(xml);
            if (xmlMethod != null)
            {
                foreach (XmlNode mappingNode in xmlMethod.SelectNodes(".//Mapping/Keyword"))
                {
                    dependencies.Add(Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID(RepositoryItemType.Keyword, mappingNode.InnerText));
                }

                // keyword dependencies within token
                foreach (XmlNode valueNode in xmlMethod.SelectNodes(".//Mapping/Value[@parseTokens='true']"))
                {
                    dependencies.AddRange(DependencyServiceBase.GetDependenciesFromTokens(valueNode.InnerText));
                }
            }

            return dependencies;
        }

        internal static XmlElement GetXmlMethod(String xml)
        {
            // Any exception from loading or querying, such as malformed XML, is swallowed and ends
            // in the null return below, which callers treat as having no mappings.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, the document does not fetch external resources that the XML
                // refers to.
                xmlDoc.XmlResolver = null;
                xmlDoc.SecureLoadXml(xml);

                // Both attributes must exist. The default configuration has no protocol attribute,
                // so it yields null here.
                XmlNode node = xmlDoc.SelectSingleNode("/Config/Settings/@protocol");
                if (node != null)
                {
                    string protocolValue = node.Value;

                    node = xmlDoc.SelectSingleNode("/Config/Settings/@methodName");
                    if (node != null)
                    {
                        string methodValue = node.Value;

                        return xmlDoc.SelectSingleNode(
                            string.Format("/Config/ProtocolList/Protocol[@name='{0}']/MethodList/Method[@name='{1}']",
                            protocolValue,
                            methodValue)) as XmlElement;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        public override String UpdateXmlDependencies(IDictionary<ImportId, long> mappings, String xml, String dataSource, IEnumerable<ImportRow> importRows, ImportRow xmlItem)
        {
            XmlElement xmlMethod = GetXmlMethod(xml);
            if (xmlMethod != null)
            {
                foreach (XmlNode mappingNode in xmlMethod.SelectNodes(".//Mapping/Keyword"))
                {
                    UpdatedKeywordXmlNode(mappingNode, mappings);
                }

                // keyword dependencies within token
                foreach (XmlNode valueNode in xmlMethod.SelectNodes(".//Mapping/Value[@parseTokens='true']"))
                {
                    var oldTokens = valueNode.InnerText;
                    // Each token in the original text is looked up once, so a new ID that equals a
                    // later old ID is not replaced again.
                    var tokenMap = new Dictionary<string, string>();
                    // When two mappings share the same DatabaseId, only the first one enumerated
                    // is kept.
                    foreach (KeyValuePair<ImportId, long> mapping in mappings)
                    {
                        // The format pads to at least five digits: DatabaseId 42 gives K00042,
                        // while 123456 gives K123456 with nothing cut off.
                        var oldToken = string.Format("K{0:00000}", mapping.Key.DatabaseId);
                        var newToken = string.Format("K{0:00000}", mapping.Value);
                        // Whole tokens are matched, so K00042 does not match inside a longer token
                        // such as K000421.
                        if (!tokenMap.ContainsKey(oldToken))
                            tokenMap.Add(oldToken, newToken);
                    }
                    // Each match is a K followed by its whole run of five or more digits. With a
                    // mapping from 42 to 57, "K00042 and K000421" becomes "K00057 and K000421",
                    // and unmapped tokens are returned unchanged.
                    valueNode.InnerText = Regex.Replace(oldTokens, @"K\d{5,}", m =>
                    {
                        string mapped;
                        return tokenMap.TryGetValue(m.Value, out mapped) ? mapped : m.Value;
                    });
                }

                // The Keyword nodes edited above and these Value nodes belong to the same
                // document, so OuterXml carries both sets of changes.
                return xmlMethod.OwnerDocument.OuterXml;
            }

            // When no method element is found the result is an empty string, not the input XML.
            return string.Empty;
        }

    }
}
