/*
 * Configuration service for the split task; new configurations start with both the message item
 * type ID and its XPath ID set to ItemID.None, under the same keys that ValidationService later
 * checks.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SplitMessageItemintoChildWorkItems
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService) : base(module, taskTypeService)
        { }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("MsgItemTypeID", ItemID.None);
            args.Configuration.Set("MsgItemTypeXPathID", ItemID.None);
        }
    }
}
