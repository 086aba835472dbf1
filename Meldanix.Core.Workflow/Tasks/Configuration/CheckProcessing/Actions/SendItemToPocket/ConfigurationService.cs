/*
 * Configuration service for the send-item-to-pocket action. New tasks start with the pocket
 * property set to an empty string, which ValidationService reports as a pocket-required error
 * until a pocket is set.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.CheckProcessing.Actions.SendItemToPocket
{
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Workflow.Tasks;

    /// <inheritdoc cref="ConfigurationServiceBase{TyConfigTemp}" />
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("SendItemToPocketProperty", string.Empty);
        }
    }
}
