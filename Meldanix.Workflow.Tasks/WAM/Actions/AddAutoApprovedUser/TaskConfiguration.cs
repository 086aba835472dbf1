using System;

using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WAM;

namespace Meldanix.Workflow.Tasks.WAM.Actions.AddAutoApprovedUser
{
    /// <summary>
    /// Represents a task configuration associated with adding an auto-approved user to some WAM approval configuration.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Fields

        private long _processID;
        private long _keywordTypeID;
        private string _propertyName;
        private ApprovalUserFromType _userFromType;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the identifier of the approval process to use for the task.
        /// </summary>
        public long ProcessID
        {
            get { return _processID; }
            set { SetField(ref _processID, value); }
        }

        /// <summary>
        /// Gets or sets the identifier for the Keyword Type of the property to check for user approval.
        /// </summary>
        public long KeywordTypeID
        {
            get { return _keywordTypeID; }
            set { SetField(ref _keywordTypeID, value); }
        }

        /// <summary>
        /// Gets or sets value of a keyword which is used to specify the user to add to the list of auto approved users.
        /// </summary>
        public string PropertyName
        {
            get { return _propertyName; }
            set { SetField(ref _propertyName, value); }
        }

        /// <summary>
        /// Gets or sets the approval user from
        /// </summary>
        public ApprovalUserFromType UserFromType
        {
            get { return _userFromType; }
            set { SetField(ref _userFromType, value); }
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
            // Only the configuration is checked; ctx is never used here, so a null context is
            // accepted when reading from the designer format.
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // One IItemID variable serves both lookups; each key that is missing leaves its
            // property at its current value, not at zero.
            IItemID itemId;
            if (configuration.TryGetValue(TaskConfigurationConstants.ProcessID, out itemId))
            {
                ProcessID = itemId.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out itemId))
            {
                KeywordTypeID = itemId.ID;
            }

            string propName;
            if (configuration.TryGetValue(TaskConfigurationConstants.PropertyName, out propName))
            {
                PropertyName = propName;
            }

            long userFromTypeValue;
            if (configuration.TryGetValue(TaskConfigurationConstants.UserFromType, out userFromTypeValue))
            {
                // The stored long is cast straight to the enum with no range check, so an unknown
                // number survives as an undefined ApprovalUserFromType value.
                UserFromType = (ApprovalUserFromType)userFromTypeValue;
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

            // Zero means "not set": a zero ID is left out of the designer configuration rather
            // than wrapped in an item ID, and reading it back leaves ProcessID unchanged.
            if (ProcessID != 0)
            {
                configuration.Set(TaskConfigurationConstants.ProcessID, ctx.ItemID.Create(IDType.WFApprovalProcess, ProcessID));
            }

            if (KeywordTypeID != 0)
            {
                configuration.Set(TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, KeywordTypeID));
            }

            // A null, empty or whitespace-only name is omitted, so a round trip turns whitespace
            // into whatever PropertyName held before reading.
            if (!String.IsNullOrWhiteSpace(PropertyName))
            {
                configuration.Set(TaskConfigurationConstants.PropertyName, PropertyName);
            }

            // UserFromType is always written, even at its default, because an enum has no "not
            // set" value here.
            configuration.Set(TaskConfigurationConstants.UserFromType, (long)UserFromType);
        }
        #endregion

        #region TaskConfigurationConstants

        private static class TaskConfigurationConstants
        {
            public const string ProcessID = "ProcessID";
            public const string KeywordTypeID = "KeywordTypeID";
            public const string PropertyName = "PropertyName";
            public const string UserFromType = "UserFromType";
        }

        #endregion
    }
}
