/*
 * Reports the task's property dependencies: the single name stored under StoreAgendaItemProp,
 * yielded only when that setting exists and is not an empty string. An unset or empty setting
 * yields nothing.
 */
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.CreateOrUpdateAgendaItem
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            string configPropStoreAgendaItemProp;

            if (configuration.TryGetValue("StoreAgendaItemProp", out configPropStoreAgendaItemProp)
                && configPropStoreAgendaItemProp != string.Empty)
            {
                yield return configPropStoreAgendaItemProp;
            }
        }
    }
}
