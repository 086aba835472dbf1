/*
 * Holds the settings of an approve-or-reject action and moves them between these typed properties
 * and a key-value task configuration. ConvertFromStudioTaskConfigurationOverride copies each key
 * it finds into the backing fields. ConvertToStudioTaskConfigurationOverride writes them back,
 * with the enums as long numbers and the three IDs wrapped as typed item IDs built through the
 * context. A key that is absent on read leaves the current value in place, so a new instance keeps
 * its defaults, including a user source of Current.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;

namespace Meldanix.Workflow.Tasks.WAM.Actions.ApproveRejectItem
{
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// Key names under which each setting is stored; reading and writing must use the same name
        /// for a value to round-trip.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string Status = "Status";
            public const string UserFromType = "UserFromType";
            public const string KeywordTypeID = "KeywordTypeID";
            public const string PropertyName = "PropertyName";
            public const string LifeCycleID = "LifeCycleID";
            public const string QueueID = "QueueID";
        }

        private ApprovalStatusType _status;
        private long _keywordTypeId;
        private string _propertyName;
        private long _lifeCycleId;
        private long _queueId;
        /// <summary>
        /// Starts as Current, so a configuration without the UserFromType key still reads as
        /// Current.
        /// </summary>
        private ApprovalUserFromType _userFromType = ApprovalUserFromType.Current;

        public ApprovalStatusType Status {
            get => _status; 
            set => SetField(ref _status, value);
        }

        public ApprovalUserFromType UserFromType {
            get => _userFromType;
            set => SetField(ref _userFromType, value);
        }

        public long KeywordTypeID {
            get => _keywordTypeId; 
            set => SetField(ref _keywordTypeId, value);
        }

        public string PropertyName {
            get => _propertyName; 
            set => SetField(ref _propertyName, value);
        }

        public long LifeCycleID {
            get => _lifeCycleId;
            set => SetField(ref _lifeCycleId, value);
        }
        public long QueueID {
            get => _queueId;
            set => SetField(ref _queueId, value);
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            long value = 0;
            // Found values are assigned to the backing fields directly, not through the property
            // setters, so SetField does not run while loading; the long is cast to the enum
            // without checking that it names a defined member.
            if (configuration.TryGetValue(TaskConfigurationConstants.Status, out value))
            {
                _status = (ApprovalStatusType)value;
            }
            value = 0;
            if (configuration.TryGetValue(TaskConfigurationConstants.UserFromType, out value))
            {
                _userFromType = (ApprovalUserFromType)value;
            }
            // Only the number of the stored item ID is kept; its ID type is dropped here and
            // supplied again on write.
            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out IItemID keywordType))
            {
                _keywordTypeId = keywordType.ID;
            }
            if (configuration.TryGetValue(TaskConfigurationConstants.PropertyName, out string propertyName))
            {
                _propertyName = propertyName;
            }
            if (configuration.TryGetValue(TaskConfigurationConstants.LifeCycleID, out IItemID lifeCycleType))
            {
                _lifeCycleId = lifeCycleType.ID;
            }
            if (configuration.TryGetValue(TaskConfigurationConstants.QueueID, out IItemID queueType))
            {
                _queueId = queueType.ID;
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            
            configuration.Set(TaskConfigurationConstants.Status, (long)_status);
            configuration.Set(TaskConfigurationConstants.UserFromType, (long)_userFromType);
            // A keyword type of 0 is left out entirely, whereas the life cycle and queue below are
            // written even when 0, as item IDs carrying 0.
            if (_keywordTypeId != 0)
            {
                configuration.Set(TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, _keywordTypeId));
            }
            configuration.Set(TaskConfigurationConstants.LifeCycleID, ctx.ItemID.Create(IDType.WFLifeCycle, _lifeCycleId));
            configuration.Set(TaskConfigurationConstants.QueueID, ctx.ItemID.Create(IDType.WFQueue, _queueId));
            // A null name is omitted, but an empty string is still written and reads back as
            // empty.
            if (_propertyName != null)
            {
                configuration.Set(TaskConfigurationConstants.PropertyName, _propertyName);
            }
        }
    }
}
