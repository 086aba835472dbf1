/*
 * Finds and rewrites keyword type references in the XML form of a Call REST API task
 * configuration, covering the root request object and every response that XmlConfigurationBuilder
 * parses. Both methods load the XML with no XmlResolver and swallow any exception. A configuration
 * that fails to load or parse therefore yields no dependencies on export and comes back unchanged
 * on import.
 */
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI.Xml;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI
{
    internal class ImportExportXmlService : ImportExportXmlServiceBase
    {
        public ImportExportXmlService(ConfigurationModule module) : base(module)
        { }

        public override IEnumerable<ItemID> GetDependenciesFromXml(string xml, string dataAddress, long xmlItemID)
        {
            List<ItemID> dependentItems = new List<ItemID>();
            try
            {
                XmlDocument taskConfigurationXml = new XmlDocument
                {
                    XmlResolver = null
                };
                taskConfigurationXml.SecureLoadXml(xml);
                XmlConfigurationBuilder xmlConfigBuilder = new XmlConfigurationBuilder(taskConfigurationXml, null);
                // Response keyword IDs are appended to this same list, so request and response
                // mappings end up together, duplicates included.
                xmlConfigBuilder.RootRequestObject.GetMappedKeywordsAndPropertyNames(out var mappedKeywordIDs, out _);
                foreach (var response in xmlConfigBuilder.Responses)
                {
                    response.GetMappedKeywordsAndPropertyNames(out var responseKeywordIDs, out _);
                    mappedKeywordIDs.AddRange(responseKeywordIDs);
                }
                // This is the only place items are added, so a failure anywhere above leaves the
                // returned list empty rather than partly filled.
                dependentItems.AddRange(mappedKeywordIDs.Select(o => new ItemID(RepositoryItemType.KeywordType, o)));
            }
            catch
            {
                //Ignore any exceptions when an invalid Task Configuration exists, like if a keyword type is missing from a site.
            }

            return dependentItems;
        }

        public override string UpdateXmlDependencies(IDictionary<ImportId, long> mappings, string xml, string dataAddress, IEnumerable<ImportRow> importRows, ImportRow xmlItem)
        {
            try
            {
                XmlDocument taskConfigurationXml = new XmlDocument
                {
                    XmlResolver = null
                };
                taskConfigurationXml.SecureLoadXml(xml);
                XmlConfigurationBuilder xmlConfigBuilder = new XmlConfigurationBuilder( taskConfigurationXml, null );
                // Keeps only keyword type entries and keys them by their old database ID. For
                // example, an entry for keyword type 12 with value 57 becomes 12 mapped to 57.
                var mappedKeywordIds = mappings.Where(o => o.Key.Type == RepositoryItemType.KeywordType).ToDictionary(pair => pair.Key.DatabaseId, pair => pair.Value);
                xmlConfigBuilder.RootRequestObject.UpdateMappedKeywordTypeIds(mappedKeywordIds);
                foreach (var response in xmlConfigBuilder.Responses)
                {
                    response.UpdateMappedKeywordTypeIds(mappedKeywordIds);
                }
                // The builder's Xml carries the updated IDs; after any exception the original xml
                // is returned instead.
                return xmlConfigBuilder.Xml;
            }
            catch
            {
                //Ignore any exceptions when an invalid Task Configuration exists, like if a keyword type is missing from a site.
            }
            return xml;
        }
    }
}
