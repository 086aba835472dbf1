/*
 * Supplies the starting configuration for a new data-modification notification task and tells the
 * base class that this task type supports property bags. The four string settings start as empty
 * strings and the operation type starts as the long 0.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyDataModification;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyDataModification
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService) { }

        public override bool SupportsPropertyBags { get => true; }

        public override void SetDefaultConfiguration(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
        {
            args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.IdpIssuer, "");
            args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.IdpTenant, "");
            args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.IdpClientID, "");
            args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.APServiceEndpoint, "");
            // The L suffix stores a long, which is the type the report service asks for when it
            // reads OperationType back.
            args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.OperationType, 0L);
        }
    }
}
