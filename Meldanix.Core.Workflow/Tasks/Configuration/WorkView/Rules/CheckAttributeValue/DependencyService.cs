/*
 * Lists what the attribute-check rule depends on: the application and class IDs when the base
 * helpers find them, plus one WorkViewAttribute ItemID for each ID in the DataAddress property.
 * GetPropertyNames separately yields the property names the configuration refers to.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.CheckAttributeValue
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Workflow.Tasks;

    internal class DependencyService : WVDependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        public override Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
        {
            var dependencies = new List<ItemID>();

            // Get our app ID
            ItemID appId = this.getApplicationID(configuration);
            if (appId != null)
            {
                dependencies.Add(appId);
            }

            // Get our class ID
            ItemID classId = this.getClassID(configuration);
            if (classId != null)
            {
                dependencies.Add(classId);
            }

            var attributes = this.getDataAddressComponentsFromProperty(configuration, "DataAddress");
            foreach (long attributeID in attributes)
            {
                dependencies.Add(new ItemID(RepositoryItemType.WorkViewAttribute, attributeID));
            }

            // The list is built synchronously and wrapped in a completed task. IDs appear in the
            // order application, class, then attributes in address order.
            return Task.FromResult(dependencies as IEnumerable<ItemID>);
        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // Up to three names are yielded, each only when its key holds non-blank text and
            // whatever the CompareCurrentValue and ComparePreviousValue flags say. A name stored
            // under more than one key is yielded more than once.
            if (configuration.TryGetValue("PropertyValue", out string value) && !string.IsNullOrWhiteSpace(value))
            {
                yield return value;
            }

            if (configuration.TryGetValue("PrevPropertyValue", out string prevValue) && !string.IsNullOrWhiteSpace(prevValue))
            {
                yield return prevValue;
            }

            if (configuration.TryGetValue("SaveDifferenceToPropertyName", out string prevDiffProp) && !string.IsNullOrWhiteSpace(prevDiffProp))
            {
                yield return prevDiffProp;
            }
        }
    }
}
