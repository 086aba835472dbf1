using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Workflow.Tasks.WAM.Actions.AddApprover
{
    /// <summary>
    /// Represents a task configuration associated with adding an approval to some WAM approval configuration.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Fields

        private ApproverSourceType _approverSourceType;
        private bool _promptUserOnly;
        private long _approvalProcessID;
        private long _userID;
        private long _roleID;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the source type of the approver.
        /// </summary>
        public ApproverSourceType ApproverSourceType
        {            
            get { return _approverSourceType; }
            set { SetField(ref _approverSourceType, value); }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating whether or not the approver is dynamically assigned by the user
        /// at the time the process is executed.
        /// </summary>
        public bool PromptUserOnly
        {
            get { return _promptUserOnly; }
            set { SetField(ref _promptUserOnly, value); }
        }

        /// <summary>
        /// Gets or the approval process ID to be used as the approver source type.
        /// </summary>
        public long ApprovalProcessID
        {
            get { return _approvalProcessID; }
            set { SetField(ref _approvalProcessID, value); }
        }

        /// <summary>
        /// Gets or sets the user ID to be used as the approver source type.
        /// </summary>
        public long UserID
        {
            get { return _userID; }
            set { SetField(ref _userID, value); }
        }

        /// <summary>
        /// Gets or sets the role ID to be used as the approval source type.
        /// </summary>
        public long RoleID
        {
            get { return _roleID; }
            set { SetField(ref _roleID, value); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskConfiguration" /> class.
        /// </summary>
        public TaskConfiguration()
        { }

        #endregion

        #region Constructor helpers

        /// <summary>
        /// Hydrates this task configuration instance from its corresponding task configuration from a process definition.
        /// </summary>
        /// <param name="ctx">The context of the configuration serialization.</param>
        /// <param name="configuration">The process definition task configuration.</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            // Unlike the ID lookups below, the enum and flag lookups have no null guard because
            // they read value types.
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            long wfApprovalTypeNum;
            if (configuration.TryGetValue(TaskConfigurationConstants.ApproverType, out wfApprovalTypeNum))
            {
                // The designer key is "ApproverType" while the property is ApproverSourceType; the
                // cast does no range check, so unknown numbers pass through.
                ApproverSourceType = (ApproverSourceType)wfApprovalTypeNum;
            }

            bool promptUserOnly;
            if (configuration.TryGetValue(TaskConfigurationConstants.PromptUserOnly, out promptUserOnly))
            {
                PromptUserOnly = promptUserOnly;
            }

            IItemID itemID;
            // The null check guards against a key that is present but holds no item ID; without it
            // reading ID would throw.
            if (configuration.TryGetValue(TaskConfigurationConstants.ProcessID, out itemID) && itemID != null)
            {
                ApprovalProcessID = itemID.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.UserID, out itemID) && itemID != null)
            {
                UserID = itemID.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.RoleID, out itemID) && itemID != null)
            {
                RoleID = itemID.ID;
            }

        }

        /// <summary>
        /// Serializesthis instance into its corresponding configuration for a process defintion's action.
        /// </summary>
        /// <param name="ctx">The context of the configuration serialization operation in which we currently reside.</param>
        /// <param name="configuration">The representation of the action's configuration in a process definition.</param>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, "ctx");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Source type and PromptUserOnly are always written; the three IDs below are written
            // only when non-zero, so zero is the "not set" value for each.
            configuration.Set(TaskConfigurationConstants.ApproverType, (long)ApproverSourceType);

            configuration.Set(TaskConfigurationConstants.PromptUserOnly, PromptUserOnly);

            if (ApprovalProcessID != 0)
            {
                configuration.Set(TaskConfigurationConstants.ProcessID, ctx.ItemID.Create(IDType.WFApprovalProcess, ApprovalProcessID));
            }

            if (UserID != 0)
            {
                configuration.Set(TaskConfigurationConstants.UserID, ctx.ItemID.Create(IDType.User, UserID));
            }

            if (RoleID != 0)
            {
                // The role ID is tagged as a workflow approval role, not a general role type, when
                // wrapped for the designer.
                configuration.Set(TaskConfigurationConstants.RoleID, ctx.ItemID.Create(IDType.WFApprovalRole, RoleID));
            }

        }
        #endregion

        #region TaskConfigurationConstants

        internal static class TaskConfigurationConstants
        {
            public const string ApproverType = "ApproverType";
            public const string PromptUserOnly = "PromptUserOnly";
            public const string ProcessID = "ProcessID";
            public const string UserID = "UserID";
            public const string RoleID = "RoleID";
        }

        #endregion
    }
}
