/*
 * Configuration service for the OCR-queue action. New tasks get the auto-indexing option set to
 * None, stored as a long under the same key that Configuration converts from and the report
 * service reads.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Capture.Actions.QueueDocumentForOCRProcessing
{
    /// <inheritdoc cref="ConfigurationServiceBase{TyConfigTemp}" />
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set(Configuration.TaskConfigurationConstants.AutoIndexOptions, (long)Configuration.AutoIndexEnum.None);
        }
    }
}
