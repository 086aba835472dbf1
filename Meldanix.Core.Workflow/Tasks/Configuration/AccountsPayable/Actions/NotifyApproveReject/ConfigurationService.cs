/*
 * Supplies the starting values for a new approve/reject notification task. SetDefaultConfiguration
 * writes an empty string under each of the seven text keys and 0 under ApprovalActionType. The
 * keys are formed with nameof of TaskConfiguration properties, so they match the names
 * TaskConfiguration reads and writes. The class also reports that the task type supports property
 * bags.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyApproveReject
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
            args.Configuration.Set(nameof(TaskConfiguration.ReasonPropertyName), "");
            args.Configuration.Set(nameof(TaskConfiguration.CommentPropertyName), "");
            // Stored as a long because TaskConfiguration reads this key with TryGetValue into a
            // long and casts it to ApprovalActionType, so 0L becomes the enum value 0.
            args.Configuration.Set(nameof(TaskConfiguration.ApprovalActionType), 0L);
        }

        #endregion
    }
}
