using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWebServiceUsingSOAPToolkit
{
    /// <summary>
    /// Dependency service for task type
    /// </summary>
    internal class DependencyService : DependencyServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DependencyService"/> class.
        /// </summary>
        /// <param name="module">Configuration module service.</param>
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Gets the dependent items for the specified task type's configuration.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="configuration">The configuration.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>The item identifiers.</returns>
        public override Task<IEnumerable<ItemID>> GetDependenciesAsync(
            IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
        {
            // Each Mapping/Keyword element adds one keyword-type dependency. Duplicates are kept,
            // since a list is used here.
            var dependencies = new List<ItemID>();
            // A configuration that fails to load or parse yields no dependencies instead of an
            // exception.
            try
            {
                var config = UIConfig.GetXmlConfiguration(configuration);

                var nodes = config.SelectNodes(".//Mapping/Keyword");
                foreach (XmlNode node in nodes)
                {
                    dependencies.Add(Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID(
                        RepositoryItemType.KeywordType, node.InnerText));
                }
            }
            catch
            {
            }

            return Task.FromResult<IEnumerable<ItemID>>(dependencies);
        }

        /// <summary>
        /// Gets property names that this task refers to
        /// </summary>
        /// <returns>A collection of property names</returns>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // Property names are returned as raw element text, duplicates included. Load or parse
            // errors give an empty list.
            var properties = new List<string>();
            try
            {
                // Setting XmlResolver to null stops external entities and DTDs from being resolved
                // while loading.
                var config = new XmlDocument { XmlResolver = null };
                config.SecureLoadXml(configuration.Xml);

                var nodes = config.SelectNodes(".//Mapping/Property");
                foreach (XmlNode node in nodes)
                {
                    properties.Add(node.InnerText);
                }
            }
            catch
            {
            }

            return properties;
        }
    }
}
