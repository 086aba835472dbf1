/*
 * Holds the settings of an action that replaces an approver: the life cycle and queue to act on,
 * how the approver being replaced is found, what kind of approver takes its place, and the keyword
 * type, property name, user or role these choices can refer to.
 * ConvertFromStudioTaskConfigurationOverride reads each found key through the property setters and
 * leaves missing ones as they are. ConvertToStudioTaskConfigurationOverride always writes the two
 * enums as numbers and the prompt flag. It writes each ID or name only when it is set, so unset
 * values travel as absent keys.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.WAM.Actions.ReplaceApprovalUser
{
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// Has four distinct numbers, 0 to 3, in the order CurrentUser, Prompt, Keyword, Property.
        /// The later members are aliases with the same numbers, so a value saved under an alias
        /// reads back equal to its base member.
        /// </summary>
        public enum ReplacedApproverTypeEnum
        {
            CurrentUser,
            Prompt,
            Keyword,
            Property,
            PromptForApprover = Prompt,
            GetApproverFromKey = Keyword,
            GetApproverFromProperty = Property,
            // The action replaces the user running the session (the script user).
            Script = CurrentUser,
        }

        /// <summary>
        /// Unlike the enum above, PromptForApprover here is its own value, 3, separate from Prompt
        /// at 0.
        /// </summary>
        public enum ApproverTypeEnum
        {
            Prompt,
            User,
            Role,
            PromptForApprover,
        }

        private static class TaskConfigurationConstants
        {
            public const string LifeCycleID = "LifeCycleID";

            public const string QueueID = "QueueID";

            public const string ReplacedApproverType = "ReplacedApproverType";

            public const string ApproverType = "ApproverType";

            public const string PromptUserOnly = "PromptUserOnly";

            public const string KeywordTypeID = "KeywordTypeID";

            public const string ReplacedPropertyName = "ReplacedPropertyName";

            public const string UserID = "UserID";

            public const string RoleID = "RoleID";
        }

        private long _lifeCycleId;
        private long _queueId;
        private ReplacedApproverTypeEnum _replacedApproverType;
        private ApproverTypeEnum _approverType;
        private bool _promptUserOnly;
        private long _keywordTypeID;
        private string _replacedPropertyName;
        private long _userID;
        private long _roleID;

        public long LifeCycleID
        {
            get => _lifeCycleId;
            set => SetField(ref _lifeCycleId, value);
        }
        public long QueueID
        {
            get => _queueId;
            set => SetField(ref _queueId, value);
        }
        public ReplacedApproverTypeEnum ReplacedApproverType
        {
            get => _replacedApproverType;
            set => SetField(ref _replacedApproverType, value);
        }
        public ApproverTypeEnum ApproverType
        {
            get => _approverType;
            set => SetField(ref _approverType, value);
        }
        public bool PromptUserOnly
        {
            get => _promptUserOnly;
            set => SetField(ref _promptUserOnly, value);
        }
        public long KeywordTypeID
        {
            get => _keywordTypeID;
            set => SetField(ref _keywordTypeID, value);
        }
        public string ReplacedPropertyName
        {
            get => _replacedPropertyName;
            set => SetField(ref _replacedPropertyName, value);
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
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Only each item ID's number is kept; the ID types are restored on write from a fixed
            // type per key.
            if (configuration.TryGetValue(TaskConfigurationConstants.LifeCycleID, out IItemID lifeCycleID))
            {
                LifeCycleID = lifeCycleID.ID;
            }
            if (configuration.TryGetValue(TaskConfigurationConstants.QueueID, out IItemID queueID))
            {
                QueueID = queueID.ID;
            }
            // Both enum values are cast from long without checking that the number is a defined
            // member, so stored numbers must match the declaration order above.
            if (configuration.TryGetValue(TaskConfigurationConstants.ReplacedApproverType, out long replacedTypeValueId))
            {
                ReplacedApproverType = (ReplacedApproverTypeEnum)replacedTypeValueId;
            }
            if (configuration.TryGetValue(TaskConfigurationConstants.ApproverType, out long type))
            {
                ApproverType = (ApproverTypeEnum)type;
            }
            if (configuration.TryGetValue(TaskConfigurationConstants.PromptUserOnly, out bool promptUserOnly))
            {
                PromptUserOnly = promptUserOnly;
            }
            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out IItemID keywordTypeID))
            {
                KeywordTypeID = keywordTypeID.ID;
            }
            // A found name is taken as is, including empty or whitespace-only text.
            if (configuration.TryGetValue(TaskConfigurationConstants.ReplacedPropertyName, out string replacedPropertyName))
            {
                ReplacedPropertyName = replacedPropertyName;
            }
            if (configuration.TryGetValue(TaskConfigurationConstants.UserID, out IItemID user))
            {
                UserID = user.ID;
            }
            if (configuration.TryGetValue(TaskConfigurationConstants.RoleID, out IItemID role))
            {
                RoleID = role.ID;
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // A life cycle or queue of 0 means not set and is left out; reading back then keeps
            // the current values.
            if (LifeCycleID != 0)
            {
                configuration.Set(TaskConfigurationConstants.LifeCycleID, ctx.ItemID.Create(IDType.WFLifeCycle, LifeCycleID));
            }
            if (QueueID != 0)
            {
                configuration.Set(TaskConfigurationConstants.QueueID, ctx.ItemID.Create(IDType.WFQueue, QueueID));
            }
            // Always written, so a fresh instance stores ReplacedApproverType 0, which is
            // CurrentUser, and ApproverType 0, which is Prompt.
            configuration.Set(TaskConfigurationConstants.ReplacedApproverType, (long)ReplacedApproverType);
            configuration.Set(TaskConfigurationConstants.ApproverType, (long)ApproverType);
            configuration.Set(TaskConfigurationConstants.PromptUserOnly, PromptUserOnly);
            if(KeywordTypeID != 0)
            {
                configuration.Set(TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, KeywordTypeID));
            }
            // Null, empty and whitespace-only names are not written; a name such as "Owner" is
            // stored as given.
            if (!string.IsNullOrWhiteSpace(ReplacedPropertyName))
            {
                configuration.Set(TaskConfigurationConstants.ReplacedPropertyName, ReplacedPropertyName);
            }
            // User and role are each written only when non-zero, typed as User and WFApprovalRole.
            // Both can be present together, and nothing here ties them to ApproverType.
            if (UserID != 0)
            {
                configuration.Set(TaskConfigurationConstants.UserID, ctx.ItemID.Create(IDType.User, UserID));
            }
            if(RoleID != 0)
            {
                configuration.Set(TaskConfigurationConstants.RoleID, ctx.ItemID.Create(IDType.WFApprovalRole, RoleID));
            }
        }
    }
}
