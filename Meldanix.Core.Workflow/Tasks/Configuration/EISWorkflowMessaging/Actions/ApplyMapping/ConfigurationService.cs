/*
 * Seeds a new apply-mapping action with zero IDs and attaches its related configuration.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyMapping;

using Meldanix.Common.Core.Workflow.Tasks;

using Meldanix.Workflow.Tasks;

#pragma warning disable SA1601 // Partial elements should be documented

/// <inheritdoc/>
internal class ConfigurationService : ConfigurationServiceBase<Configuration>
{
    public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
        : base(module, taskTypeService)
    {
    }

    /// <inheritdoc/>
    public override bool SupportsPropertyBags => true;

    /// <inheritdoc/>
    public override void SetDefaultConfiguration(ConfigurationArgs args)
    {
        // Zero means unset, because Configuration.WriteOverride skips any ID that is not above
        // zero.
        args.Configuration.Set(Common.MessageItemTypeNum, 0L);
        args.Configuration.Set(Common.MessageItemTypeMappingNum, 0L);
        // Built from the Service's RelatedConfigurationInfo, which is a central list covering the
        // Document and WorkviewItem types.
        args.Configuration.RelatedConfiguration = this.CreateRelatedTaskConfiguration(args);
    }
}
