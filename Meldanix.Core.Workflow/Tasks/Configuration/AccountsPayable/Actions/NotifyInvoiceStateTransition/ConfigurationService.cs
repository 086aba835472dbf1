/*
 * Supplies the defaults for the invoice-state-transition action. SetDefaultConfiguration writes an
 * empty string under each of the five keys named by TaskConfiguration constants, and
 * SupportsPropertyBags reports true. The module and task type service are handed to the base class
 * unchanged.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyInvoiceStateTransition;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyInvoiceStateTransition
{
    /// <summary>
    /// Supplies defaults for the invoice-state-transition action and enables property bags.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService) { }

        /// <summary>
        /// Returns true on every call, whatever the configuration holds.
        /// </summary>
        public override bool SupportsPropertyBags { get => true; }

        /// <summary>
        /// Only these five keys are written.
        /// </summary>
        public override void SetDefaultConfiguration(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
        {
            // All settings default to empty, so validation flags each one until it is configured.
            args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.IdpIssuer, "");
            args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.IdpTenant, "");
            args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.IdpClientID, "");
            args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.APServiceEndpoint, "");
            // The invoice state default is written as a string, the same type as the other four
            // values.
            args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.InvoiceState, "");
        }
    }
}
