/*
 * Holds the settings of an action that replaces one approval status with another: which user type,
 * the from and to statuses, and an optional life cycle and queue. Found keys are read through the
 * property setters, and missing ones leave the values as they are. On write, the three enums are
 * always stored as long numbers, while the life cycle and queue are stored as typed item IDs only
 * when non-zero.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Workflow.Tasks.WAM.Actions.ReplaceApprovalStatus
{
    public class TaskConfiguration : TaskConfigurationBase
    {
        private static class TaskConfigurationConstants
        {
            public const string UserType = "UserType";
            public const string FromStatus = "FromStatus";
            public const string ToStatus = "ToStatus";
            public const string LifeCycleID = "LifeCycleID";
            public const string QueueID = "QueueID";
        }

        private UserTypeEnum _userType;
        private StatusEnum _fromStatus;
        private StatusEnum _toStatus;
        private long _lifeCycleId;
        private long _queueId;

        public UserTypeEnum UserType
        {
            get => _userType;
            set => SetField(ref _userType, value);
        }
        public StatusEnum FromStatus
        {
            get => _fromStatus;
            set => SetField(ref _fromStatus, value);
        }
        public StatusEnum ToStatus
        {
            get => _toStatus;
            set => SetField(ref _toStatus, value);
        }
        public long LifeCycleID {
            get => _lifeCycleId;
            set => SetField(ref _lifeCycleId, value);
        }
        public long QueueID
        {
            get => _queueId;
            set => SetField(ref _queueId, value);
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Each enum comes back from a long; the cast accepts any number, including one that is
            // not a defined member of UserTypeEnum or StatusEnum.
            if (configuration.TryGetValue(TaskConfigurationConstants.UserType, out long userTypeValue)) {
                UserType = (UserTypeEnum)userTypeValue;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.FromStatus, out long fromStatusValue))
            {
                FromStatus = (StatusEnum)fromStatusValue;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.ToStatus, out long toStatusValue))
            {
                ToStatus = (StatusEnum)toStatusValue;
            }

            // Only the number of the item ID is kept; its type is set again to life cycle or queue
            // when writing.
            if (configuration.TryGetValue(TaskConfigurationConstants.LifeCycleID, out IItemID lifeCycleID))
            {
                LifeCycleID = lifeCycleID.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.QueueID, out IItemID queueID))
            {
                QueueID = queueID.ID;
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            
            // Enums are written as their underlying numbers, so reordering or renumbering members
            // changes the meaning of stored configurations.
            configuration.Set(TaskConfigurationConstants.UserType, (long)UserType);
            configuration.Set(TaskConfigurationConstants.FromStatus, (long)FromStatus);
            configuration.Set(TaskConfigurationConstants.ToStatus, (long)ToStatus);
            // 0 means not set. For example, LifeCycleID 0 writes no key, and reading back leaves
            // LifeCycleID at its current value, which is 0 on a fresh instance.
            if(LifeCycleID != 0)
            {
                configuration.Set(TaskConfigurationConstants.LifeCycleID, ctx.ItemID.Create(IDType.WFLifeCycle, LifeCycleID));
            }
            if (QueueID != 0)
            {
                configuration.Set(TaskConfigurationConstants.QueueID, ctx.ItemID.Create(IDType.WFQueue, QueueID));
            }
        }
    }
}
