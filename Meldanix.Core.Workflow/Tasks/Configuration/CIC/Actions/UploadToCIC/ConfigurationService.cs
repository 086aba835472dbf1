/*
 * Configuration service for the upload-to-CIC action, tied to its Configuration type through the
 * generic base. Its default-configuration override leaves the arguments unchanged, so new tasks
 * get no preset values here.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.CIC.Actions.UploadToCIC
{
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Workflow.DatabaseFlags;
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
        }
    }
}
