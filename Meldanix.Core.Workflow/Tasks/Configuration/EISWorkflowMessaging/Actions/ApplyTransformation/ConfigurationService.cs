/*
 * Seeds a new transform-message action with no item type, no transformation and workflow
 * properties excluded; the name holder is left unset.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyTransformation;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration;

using Meldanix.Workflow.Tasks;

#pragma warning disable SA1601 // Partial elements should be documented

internal class ConfigurationService : ConfigurationServiceBase<Configuration>
{
    public ConfigurationService(
        ConfigurationModule module,
        ITaskTypeService taskTypeService)
        : base(
            module,
            taskTypeService)
    {
    }

    public override bool SupportsPropertyBags => true;

    public override void SetDefaultConfiguration(ConfigurationArgs args)
    {
        // ItemID.None makes ValidationService report both IDs as not configured. Together with the
        // missing name, a new action therefore shows three issues.
        args.Configuration.Set("eismsgitemtypenum", ItemID.None);
        args.Configuration.Set("eismsgitemtypetrnsfrmnum", ItemID.None);
        args.Configuration.Set("IncludeWorkflowProperties", false);
    }
}
