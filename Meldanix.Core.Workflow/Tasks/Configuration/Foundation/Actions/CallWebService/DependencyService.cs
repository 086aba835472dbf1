/*
 * Lists the repository items and property-bag names a web service call task depends on, taken from
 * the mappings of its selected method. Both methods find that method element through
 * ImportExportXmlService.GetXmlMethod and produce nothing when it returns null. Keyword
 * dependencies come from Mapping/Keyword text and from Value nodes marked parseTokens='true',
 * which go through the inherited token parser.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks.Actions.CallWebService;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWebService
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module) { }

        public override Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, Meldanix.Workflow.Tasks.ITaskConfiguration configuration, CancellationToken cancellation)
        {
            // This is a list, not a set, so a keyword mapped twice is reported twice; the import
            // path in ImportExportXmlService collapses duplicates with a HashSet.
            List<ItemID> dependencies = new List<ItemID>();

            XmlElement xmlMethod = ImportExportXmlService.GetXmlMethod(configuration.Xml);
            if (xmlMethod != null)
            {
                foreach (XmlNode mappingNode in xmlMethod.SelectNodes(".//Mapping/Keyword"))
                {
                    dependencies.Add(Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID(RepositoryItemType.Keyword, mappingNode.InnerText));
                }
                // keyword dependencies within token
                foreach (XmlNode valueNode in xmlMethod.SelectNodes(".//Mapping/Value[@parseTokens='true']"))
                {
                    dependencies.AddRange(GetDependenciesFromTokens(valueNode.InnerText));
                }
            }

            return Task.FromResult((IEnumerable<ItemID>)dependencies);
        }

        public override IEnumerable<String> GetPropertyNames(Meldanix.Workflow.Tasks.ITaskConfiguration configuration)
        {
            // Extract Property Bag Values
            XmlElement xmlMethod = ImportExportXmlService.GetXmlMethod(configuration.Xml);
            if (xmlMethod != null)
            {
                // As an iterator, this parses the XML only when the caller enumerates, and a
                // property name is yielded as often as it appears.
                foreach (XmlNode mappingNode in xmlMethod.SelectNodes(".//Mapping/Property"))
                {
                    yield return mappingNode.InnerText;
                }
            }
        }
    }
}
