/*
 * Provides the LOB broker operation action's configuration service, which declares support for
 * property bags and seeds a new configuration with defaults. The defaults are a retry count of 0,
 * an inactive received container item, ItemID.None for the server item, and a localized not-set
 * text for the data source, operation, and request and response type keys.
 */
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallLOBBrokerOperation;
using Meldanix.Localization;
using System.Text;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallLOBBrokerOperation
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // 0L stores the value as a long, the type Configuration.ReadOverride requests when it
            // reads this key.
            args.Configuration.Set(Common.RetryCount, 0L);
            args.Configuration.Set(Common.ReceivedContainerItemActive, false);
            // The cast gives the value the type IItemID, matching how Configuration.ReadOverride
            // reads this key.
            args.Configuration.Set(Common.LOBBrokerServerUriPropName, (Meldanix.Workflow.Tasks.IItemID)Meldanix.Common.Core.Configuration.ItemID.None);
            args.Configuration.Set(Common.LOBBrokerDataSourceNamePropName, Strings.GetString("STR_RC_NOT_SET"));
            args.Configuration.Set(Common.LOBBrokerOperationNamePropName, Strings.GetString("STR_RC_NOT_SET"));
            args.Configuration.Set(Common.LOBBOpRequestTypePropName, Strings.GetString("STR_RC_NOT_SET"));
            args.Configuration.Set(Common.LOBBOpResponseTypePropName, Strings.GetString("STR_RC_NOT_SET"));
        }
    }
}
