/*
 * Sets the default configuration for this task type. It stores the approval process from the
 * context when one is set, and sets the user source to the current user. It also reports that
 * property bags are supported.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks.WAM.Actions.AddAutoApprovedUser;

using UserForType = Meldanix.Workflow.WAM.ApprovalUserFromType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.AddAutoApprovedUser
{
    internal class ConfigurationService : ConfigurationServiceBase<global::Meldanix.Workflow.Tasks.WAM.Actions.AddAutoApprovedUser.TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module,
                                    Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags
        {  
            get { return true; }
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // The process ID is copied only when the context holds a real item. A null ID or
            // ItemID.None leaves ProcessID unset rather than storing an empty ID.
            if (((ItemID)args.Context.ApprovalProcessID) != null &&
                args.Context.ApprovalProcessID != ItemID.None)
            {
                args.Configuration.Set("ProcessID", args.Context.ApprovalProcessID);
            }

            // The enum is stored as a long, so readers must fetch it as a long and cast it back.
            args.Configuration["UserFromType"] = (long)UserForType.Current;
        }
    }
}
