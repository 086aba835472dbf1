/*
 * Holds escalation settings for expired approvals: the life cycle and queue to act on, the
 * escalation target kind, a user or role ID, and three options for setting a property to the
 * escalated user. ConvertFromStudioTaskConfigurationOverride checks found item IDs for null before
 * taking their numbers. It also resets the escalation type and the property name before reading,
 * so those two never carry over from an earlier state. ConvertToStudioTaskConfigurationOverride
 * writes the life cycle, queue, escalation type and the three property options on every call, and
 * the user and role only when they are set.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Workflow.Tasks.WAM.Actions.EscalateExpiredApprovals
{
    public class TaskConfiguration : TaskConfigurationBase
    {
        internal static class TaskConfigurationConstants
        {
            public const string LifeCycleID = "LifeCycleID";
            public const string QueueID = "QueueID";
            public const string EscalateToType = "EscalateToType";
            public const string UserID = "UserID";
            public const string RoleID = "RoleID";
            public const string SetPropToEscalatedUser = "SetPropToEscalatedUser";
            public const string EscalatedUserPropertyName = "EscalatedUserPropertyName";
            public const string SetPropertyToUserID = "SetPropertyToUserID";
        }

        private long _lifecycleID;
        private long _queueID;
        private EscalateToType _escalateToType;
        private long _userID;
        private long _roleID;
        private bool _setPropToEscalatedUser;
        private string _propNameForEscalatedUser;
        private bool _setPropToUserID;

        public long LifeCycleID
        {
            get => _lifecycleID;
            set => SetField(ref _lifecycleID, value);
        }
        public long QueueID
        {
            get => _queueID;
            set => SetField(ref _queueID, value);
        }
        public EscalateToType EscalateToType
        {
            get => _escalateToType;
            set => SetField(ref _escalateToType, value);
        }
        public long UserID
        {
            get => _userID;
            set => SetField(ref _userID, value);
        }
        public long RoleID
        {
            get => _roleID;
            set => SetField(ref _roleID, value);
        }
        public bool SetPropertyToEscatedUserProperty
        {
            get => _setPropToEscalatedUser;
            set => SetField(ref _setPropToEscalatedUser, value);
        }
        public string PropertyNameForEscatedUserProperty
        {
            get => _propNameForEscalatedUser;
            set => SetField(ref _propNameForEscalatedUser, value);
        }
        public bool SetPropertyToEscatedUserID
        {
            get => _setPropToUserID;
            set => SetField(ref _setPropToUserID, value);
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {

            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // A key that is present with a null item ID is treated the same as a missing key and
            // leaves LifeCycleID unchanged.
            if (configuration.TryGetValue(TaskConfigurationConstants.LifeCycleID, out IItemID lifeCycleID) && lifeCycleID != null)
            {
                LifeCycleID = lifeCycleID.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.QueueID, out IItemID queueID) && queueID != null)
            {
                QueueID = queueID.ID;
            }
            // Reset to the enum's zero value first, so a configuration without the key yields that
            // value instead of keeping an earlier one. A found number is cast without checking
            // that it is a defined member.
            EscalateToType = (EscalateToType)0;
            if (configuration.TryGetValue(TaskConfigurationConstants.EscalateToType, out long escalateToType))
            {
                EscalateToType = (EscalateToType)escalateToType;
            }
            if (configuration.TryGetValue(TaskConfigurationConstants.UserID, out IItemID user) && user != null)
            {
                UserID = user.ID;
            }
            if (configuration.TryGetValue(TaskConfigurationConstants.RoleID, out IItemID role) && role != null)
            {
                RoleID = role.ID;
            }
            // The bool options are overwritten only when present. Unlike the escalation type they
            // are not reset, so a missing key keeps the current value.
            if (configuration.TryGetValue(TaskConfigurationConstants.SetPropToEscalatedUser, out bool setPropToEscalatedUser))
            {
                SetPropertyToEscatedUserProperty = setPropToEscalatedUser;
            }
            // Set to empty first; a found name replaces it only if it has a non-whitespace
            // character, so " " and a missing key both leave an empty string.
            PropertyNameForEscatedUserProperty = string.Empty;
            if (configuration.TryGetValue(TaskConfigurationConstants.EscalatedUserPropertyName, out string escalatedUserPropertyName) && !string.IsNullOrWhiteSpace(escalatedUserPropertyName))
            {
                PropertyNameForEscatedUserProperty = escalatedUserPropertyName;
            }
            if (configuration.TryGetValue(TaskConfigurationConstants.SetPropertyToUserID, out bool setPropertyToUserID))
            {
                SetPropertyToEscatedUserID = setPropertyToUserID;
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Written even when 0, as item IDs typed as life cycle and queue carrying 0.
            configuration.Set(TaskConfigurationConstants.LifeCycleID, ctx.ItemID.Create(IDType.WFLifeCycle, LifeCycleID));
            configuration.Set(TaskConfigurationConstants.QueueID, ctx.ItemID.Create(IDType.WFQueue, QueueID));
            configuration.Set(TaskConfigurationConstants.EscalateToType, (long)EscalateToType);
            // User and role are each written only when non-zero, each with its own ID type, so
            // both can be stored at once.
            if (UserID != 0)
            {
                configuration.Set(TaskConfigurationConstants.UserID, ctx.ItemID.Create(IDType.User, UserID));
            }
            if (RoleID != 0)
            {
                configuration.Set(TaskConfigurationConstants.RoleID, ctx.ItemID.Create(IDType.WFApprovalRole, RoleID));
            }
            configuration.Set(TaskConfigurationConstants.SetPropToEscalatedUser, SetPropertyToEscatedUserProperty);
            // Always written, so an empty name is stored as empty; reading it back maps it to
            // empty again.
            configuration.Set(TaskConfigurationConstants.EscalatedUserPropertyName, PropertyNameForEscatedUserProperty);
            configuration.Set(TaskConfigurationConstants.SetPropertyToUserID, SetPropertyToEscatedUserID);
        }
    }
}
