/*
 * Reports what a DisplayURL configuration depends on by scanning its XML. Every Mapping/Keyword
 * element becomes a keyword type item dependency, and every Mapping/Property element contributes a
 * property name.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;
using System.Linq;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayURL
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        public override Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
        {
            var keywordTypeDataDependencies = new List<ItemID>();
            try
            {
                // Clearing the resolver stops the parse from fetching external resources that the
                // XML references.
                var xml = new XmlDocument { XmlResolver = null };
                xml.SecureLoadXml(configuration.Xml);
                // Keywords must be in the format // Mapping/Keyword
                var keywordTypes = xml.SelectNodes("//Mapping/Keyword").Cast<XmlNode>().ToArray();
                foreach (var keywordType in keywordTypes)
                {
                    // The keyword element's text is the keyword type ID, and the utility turns it
                    // into an ItemID for that repository item type.
                    keywordTypeDataDependencies.Add(Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID(RepositoryItemType.KeywordType,
                        keywordType.InnerText));
                }
            }
            catch
            {
                // Ignore invalid configurations
            }
            // The work is synchronous, so the result is wrapped in a completed task. A parse or
            // conversion failure above leaves the list with whatever was gathered before it, which
            // may be nothing.
            return Task.FromResult<IEnumerable<ItemID>>(keywordTypeDataDependencies);
        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            var properties = new List<string>();
            try
            {
                var xml = new XmlDocument { XmlResolver = null };
                xml.SecureLoadXml(configuration.Xml);
                // Properties are ony in the format Mapping/Property
                var propertyNodes = xml.SelectNodes("//Mapping/Property").Cast<XmlNode>().ToArray();
                foreach (var propertyNode in propertyNodes)
                {
                    // Names are taken verbatim, so a parameter with an empty Property element
                    // yields an empty string entry.
                    properties.Add(propertyNode.InnerText);
                }
            }
            catch
            {
                // Ignore invalid configurations
            }

            return properties;
        }
    }
}
