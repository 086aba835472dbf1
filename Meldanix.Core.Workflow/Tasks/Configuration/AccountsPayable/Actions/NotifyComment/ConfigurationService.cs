/*
 * Supplies the starting values for a new comment notification task. SetDefaultConfiguration writes
 * an empty string under six keys named by nameof of TaskConfiguration properties, the same text
 * keys TaskConfiguration reads and writes. No reason or approval type keys are set, as this task's
 * configuration has neither. The class also reports that the task type supports property bags.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyComment
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        #region Constructors

        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) 
            : base(module, taskTypeService)
        {

        }

        #endregion

        #region ConfigurationServiceBase overrides

        public override bool SupportsPropertyBags
        {
            get
            {
                return true;
            }
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set(nameof(TaskConfiguration.IdpIssuer), "");
            args.Configuration.Set(nameof(TaskConfiguration.IdpTenant), "");
            args.Configuration.Set(nameof(TaskConfiguration.IdpClientID), "");
            args.Configuration.Set(nameof(TaskConfiguration.APServiceEndpoint), "");
            args.Configuration.Set(nameof(TaskConfiguration.UserPropertyName), "");
            args.Configuration.Set(nameof(TaskConfiguration.CommentPropertyName), "");
        }

        #endregion
    }
}
