namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.EscalateExpiredApprovals
{
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Workflow.Tasks;
    using TaskConfigurationBase = Meldanix.Common.Core.Workflow.Tasks.TaskConfigurationBase;

    /// <summary>
    /// Provides configuration data for Escalate Expired Approvals
    /// </summary>
    public class EscalateExpiredApprovalsTaskConfiguration : TaskConfigurationBase
    {
        #region TaskConfigurationProperty Registrations

        /// <summary>
        /// Identifies the LifeCycleID TaskConfigurationProperty.
        /// </summary>
        public static readonly TaskConfigurationProperty LifeCycleIDProperty =
            TaskConfigurationProperty.Register("LifeCycleID", typeof(ItemID), typeof(EscalateExpiredApprovalsTaskConfiguration));

        /// <summary>
        /// Identifies the ApprovalQueueID TaskConfigurationProperty.
        /// </summary>
        public static readonly TaskConfigurationProperty ApprovalQueueIDProperty =
            TaskConfigurationProperty.Register("ApprovalQueueID", "QueueID", typeof(ItemID), typeof(EscalateExpiredApprovalsTaskConfiguration));

        /// <summary>
        /// An enumeration that indicates whether to escalate to an approval user or role.
        /// </summary>
        public enum EscalateToTypeEnum : long
        {
            /// <summary>
            /// Stored as 0. The numeric values are persisted, so reordering these members would
            /// change the meaning of saved configurations.
            /// </summary>
            ApprovalUser,
            /// <summary>
            /// Stored as 1.
            /// </summary>
            ApprovalRole
        }

        /// <summary>
        /// Identifies the EscalateToType TaskConfigurationProperty.
        /// </summary>
        public static readonly TaskConfigurationProperty EscalateToTypeProperty =
            TaskConfigurationProperty.Register("EscalateToType", typeof(EscalateToTypeEnum), typeof(EscalateExpiredApprovalsTaskConfiguration), EscalateToTypeEnum.ApprovalUser);

        /// <summary>
        /// Identifies the UserID TaskConfigurationProperty.
        /// </summary>
        public static readonly TaskConfigurationProperty UserIDProperty =
            TaskConfigurationProperty.Register("UserID", typeof(ItemID), typeof(EscalateExpiredApprovalsTaskConfiguration));

        /// <summary>
        /// Identifies the RoleID TaskConfigurationProperty.
        /// </summary>
        public static readonly TaskConfigurationProperty RoleIDProperty =
            TaskConfigurationProperty.Register("RoleID", typeof(ItemID), typeof(EscalateExpiredApprovalsTaskConfiguration));

        /// <summary>
        /// Identifies the SetPropToEscalatedUser TaskConfigurationProperty.
        /// </summary>
        public static readonly TaskConfigurationProperty SetPropToEscalatedUserProperty =
            TaskConfigurationProperty.Register("SetPropToEscalatedUser", typeof(bool), typeof(EscalateExpiredApprovalsTaskConfiguration), false);

        /// <summary>
        /// Identifies the EscalatedUserPropertyName TaskConfigurationProperty.
        /// </summary>
        public static readonly TaskConfigurationProperty EscalatedUserPropertyNameProperty =
            TaskConfigurationProperty.Register("EscalatedUserPropertyName", typeof(string), typeof(EscalateExpiredApprovalsTaskConfiguration), string.Empty);

        /// <summary>
        /// Identifies the SetPropertyToUserID TaskConfigurationProperty.
        /// </summary>
        public static readonly TaskConfigurationProperty SetPropertyToUserIDProperty =
            TaskConfigurationProperty.Register("SetPropertyToUserID", typeof(bool), typeof(EscalateExpiredApprovalsTaskConfiguration), false);

        #endregion

        /// <summary>
        /// This keeps the raw source; all the property accessors go through the base class instead.
        /// </summary>
        private ITaskConfiguration _config;

        #region Constructor

        /// <summary>
        /// Initializes the fields of the <see cref="EscalateExpiredApprovalsTaskConfiguration"/> class.
        /// </summary>
        /// <param name="config">The configuration style source.</param>
        public EscalateExpiredApprovalsTaskConfiguration(ITaskConfiguration config)
            : base(config)
        {
            // The base class also receives config, and GetValue and SetValue read from and write
            // to it.
            _config = config;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Get the LifeCycle
        /// </summary>
        public ItemID LifeCycleID => (ItemID)GetValue(LifeCycleIDProperty);

        /// <summary>
        /// Get the Approval Queue
        /// </summary>
        public ItemID ApprovalQueueID => (ItemID)GetValue(ApprovalQueueIDProperty);

        /// <summary>
        /// Get the escalate to type (User or Role)
        /// Set Escalate to type (User or Role)
        /// </summary>
        public EscalateToTypeEnum EscalateToType
        {
            // The cast assumes the stored value converts to the enum; a missing value falls back
            // to the registered ApprovalUser default.
            get => (EscalateToTypeEnum)GetValue(EscalateToTypeProperty);
            // Setting the value writes through to the underlying configuration, not to a local
            // copy.
            set => SetValue(EscalateToTypeProperty, value);
        }

        /// <summary>
        /// Get the assigned user to the task
        /// </summary>
        public ItemID UserID => (ItemID)GetValue(UserIDProperty);

        /// <summary>
        /// Get the assigned role to the task
        /// </summary>
        public ItemID RoleID => (ItemID)GetValue(RoleIDProperty);

        /// <summary>
        /// Get whether or not to set a parameter to the escalated user
        /// Set whether or not to set a parameter to the escalated user
        /// </summary>
        public bool SetPropToEscalatedUser
        {
            // The value defaults to false, so property mapping stays off unless it is enabled
            // explicitly.
            get => (bool)GetValue(SetPropToEscalatedUserProperty);
            set => SetValue(SetPropToEscalatedUserProperty, value);
        }

        /// <summary>
        /// Get the name of the property to set to the escalated user
        /// Set the name of the property to set to the escalated user
        /// </summary>
        public string EscalatedUserPropertyName
        {
            // The default is string.Empty, not null; the validator treats both the same way
            // through IsNullOrWhiteSpace.
            get => (string)GetValue(EscalatedUserPropertyNameProperty);
            set => SetValue(EscalatedUserPropertyNameProperty, value);
        }

        /// <summary>
        /// Get whether or not to set a parameter to the escalated user's ID instead of their name
        /// Set whether or not to set a parameter to the escalated user's ID instead of their name
        /// </summary>
        public bool SetPropertyToUserID
        {
            // This setting only matters when SetPropToEscalatedUser is true; the report hides it
            // otherwise.
            get => (bool)GetValue(SetPropertyToUserIDProperty);
            set => SetValue(SetPropertyToUserIDProperty, value);
        }
        #endregion
    }
}
