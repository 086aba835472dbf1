/*
 * Reports what a Call REST API task configuration depends on: the keyword types it maps and the
 * property names it uses. Both methods wrap the configuration in a ConfigurationViewModel and
 * parse its Xml with an XmlConfigurationBuilder. They then ask three sources in turn for their
 * mappings: the view model itself, the builder's root request object, and each of the builder's
 * responses.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI.Xml;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module)
        {
        }

        /// <summary>
        /// Keyword type IDs from all three sources are appended as they come, so an ID mapped in
        /// more than one place appears more than once. The returned task is already complete.
        /// </summary>
        public override Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
        {
            List<ItemID> dependencies = new List<ItemID>();

            var vmConfiguration = new ConfigurationViewModel(null, configuration);
            XmlConfigurationBuilder xmlConfigBuilder = new XmlConfigurationBuilder( vmConfiguration.Xml, null );
            vmConfiguration.GetMappedKeywordsAndPropertyNames(out var mappedKeywordIDs, out var mappedPropertyNames);
            dependencies.AddRange(mappedKeywordIDs.Select(o => new ItemID(RepositoryItemType.KeywordType, o)));
            // This call overwrites the out variables from the previous call; their IDs were
            // already copied into dependencies.
            xmlConfigBuilder.RootRequestObject.GetMappedKeywordsAndPropertyNames(out mappedKeywordIDs, out mappedPropertyNames);
            dependencies.AddRange(mappedKeywordIDs.Select(o => new ItemID(RepositoryItemType.KeywordType, o)));
            foreach (SchemaResponseViewModel response in xmlConfigBuilder.Responses)
            {
                response.GetMappedKeywordsAndPropertyNames(out mappedKeywordIDs, out mappedPropertyNames);
                dependencies.AddRange(mappedKeywordIDs.Select(o => new ItemID(RepositoryItemType.KeywordType, o)));
            }
            return Task.FromResult(dependencies.AsEnumerable());
        }

        /// <summary>
        /// Unlike the dependency list, names gathered here go into a set, so a property mapped in
        /// several places is returned once.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            var vmModel = new ConfigurationViewModel(null, configuration);
            XmlConfigurationBuilder xmlConfigBuilder = new XmlConfigurationBuilder( vmModel.Xml, null);
            HashSet<string> propertyNames = new HashSet<string>();
            vmModel.GetMappedKeywordsAndPropertyNames(out var _, out var requestPropertyNames);
            propertyNames.AddRange(requestPropertyNames);
            xmlConfigBuilder.RootRequestObject.GetMappedKeywordsAndPropertyNames(out _, out var newPropertyNames);
            propertyNames.AddRange(newPropertyNames);
            foreach (SchemaResponseViewModel response in xmlConfigBuilder.Responses)
            {
                response.GetMappedKeywordsAndPropertyNames(out _, out newPropertyNames);
                propertyNames.AddRange(newPropertyNames);
            }
            return propertyNames;
        }
    }
}
