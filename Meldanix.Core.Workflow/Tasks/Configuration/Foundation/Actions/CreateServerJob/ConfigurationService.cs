/*
 * Fills in defaults for a create server job action: an empty job description, the Localhost server
 * flag, a server value of 7, and document recipient use switched off.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateServerJob
{
    using Meldanix.Workflow.Tasks;
    using Meldanix.Workflow.Tasks.Actions.CreateServerJob;
    using Meldanix.Common.Core.Workflow.Tasks;

    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Validation rejects blank or whitespace text, so a new action reports a critical
            // issue until a description is entered.
            args.Configuration.Set(TaskConfiguration.JobDescriptionPropertyKey, string.Empty);
            // With Localhost rather than SpecificServer, validation skips the server ID check.
            args.Configuration.Set(TaskConfiguration.ServerFlagsPropertyKey, (long)TaskConfiguration.CreateServerJobFlags.Localhost);
            args.Configuration.Set(TaskConfiguration.ServerPropertyKey, 7L);
            args.Configuration.Set(TaskConfiguration.IfUseDocRecipientPropertyKey, false);
        }
    }
}
