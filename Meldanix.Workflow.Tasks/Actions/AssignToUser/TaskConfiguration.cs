/*
 * Holds the settings for assigning an item to a user and moves them between two stores. One is the
 * task reader and writer, which use named values plus the FLAGS column through the internal reader
 * and writer. The other is a Studio ITaskConfiguration, which stores IDs as typed item IDs. In
 * ReadOverride and WriteOverride, AssignmentType decides which values are touched: a first switch
 * handles the assignee or required role, and a second handles the keyword type, property name or
 * replaced assignment. The Studio conversion methods ignore AssignmentType and copy every value
 * that is present or nonzero. WriteOverride also picks the task type, depending on whether
 * RelatedConfiguration is null.
 */
using System;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Shared;
using Schema = FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.AssignToUser
{
    /// <summary>
    /// The configuration for a "Assign to user" task type.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// The constants for the task configuration that are read and write.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            /// <summary>
            /// These values match the literal keys used by the two Studio conversion methods.
            /// ReadOverride and WriteOverride use their own keys, such as "StateNum", "UserNum" and
            /// "Assignment Type", and share only "RequiredRole" and "CustomPrompt" with this set.
            /// </summary>
            public const string AssignmentType = "AssignmentType";
            public const string AssigneeID = "AssigneeID";
            public const string RequiredRoleID = "RequiredRole";
            public const string KeywordTypeIDForLoadBalanceAssign =
                "KeyTypeIDForLBAssign";
            public const string PropertyNameForLoadBalanceAssign =
                "PropertyNameForLBAssign";
            public const string AssignmentReplacingType =
                "AssignmentReplacingType";
            public const string CustomPrompt = "CustomPrompt";
            public const string Flags = "Flags";
            public const string QueueID = "QueueID";
        }

        /// <summary>
        /// Drives both switches in ReadOverride and WriteOverride. None means no "Assignment Type"
        /// value is written.
        /// </summary>
        private AssignmentType _assignmentType;
        private long _assigneeID;
        /// <summary>
        /// Says which key AssigneeID is written under. Only Users, UserGroups and Roles are
        /// handled, and any other value causes the assignee to be skipped on write and on Studio
        /// conversion.
        /// </summary>
        private LoadBalanceMemberType _assigneeIDType;
        /// <summary>
        /// Kept apart from AssigneeID. A SelectedUser assignment with a role keeps that role in
        /// AssigneeID with type Roles, not here.
        /// </summary>
        private long _requiredRoleID;
        private long _keywordTypeIDForLoadBalanceAssign;
        private string _propertyNameForLoadBalanceAssign;
        private AssignmentReplacingType _assignmentReplacingType;
        private bool _useCustomPrompt;
        private string _customPrompt;
        /// <summary>
        /// Starts at -1, not 0. ReadOverride sets the same -1 when no "StateNum" value is present.
        /// </summary>
        private long _queueID = -1;

        /// <summary>
        /// Constructor.
        /// </summary>
        public TaskConfiguration()
        {
        }

        /// <summary>
        /// Gets or sets the type of assignment.
        /// </summary>
        public AssignmentType AssignmentType
        {
            get => _assignmentType;
            set => SetField(ref _assignmentType, value);
        }

        /// <summary>
        /// Gets or sets the ID for the selected assignee.
        /// </summary>
        public long AssigneeID
        {
            get => _assigneeID;
            set => SetField(ref _assigneeID, value);
        }

        /// <summary>
        /// Gets or sets the type of the selected assignee.
        /// </summary>
        public LoadBalanceMemberType AssigneeIDType
        {
            get => _assigneeIDType;
            set => SetField(ref _assigneeIDType, value);
        }

        /// <summary>
        /// Gets or sets the required role ID.
        /// </summary>
        public long RequiredRoleID
        {
            get => _requiredRoleID;
            set => SetField(ref _requiredRoleID, value);
        }

        /// <summary>
        /// Gets or sets the Keyword Type ID to get the load-balanced
        /// assign-to member from.
        /// </summary>
        public long KeywordTypeIDForLoadBalanceAssign
        {
            get => _keywordTypeIDForLoadBalanceAssign;
            set => SetField(ref _keywordTypeIDForLoadBalanceAssign, value);
        }

        /// <summary>
        /// Gets or sets the property name to get the load-balanced assign-to
        /// member from.
        /// </summary>
        public string PropertyNameForLoadBalanceAssign
        {
            get => _propertyNameForLoadBalanceAssign;
            set => SetField(
                ref _propertyNameForLoadBalanceAssign,
                value);
        }

        /// <summary>
        /// Gets or sets the assignment replacing type.
        /// </summary>
        public AssignmentReplacingType AssignmentReplacingType
        {
            get => _assignmentReplacingType;
            set => SetField(
                ref _assignmentReplacingType,
                value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the task uses a custom user prompt.
        /// </summary>
        public bool UseCustomPrompt
        {
            get => _useCustomPrompt;
            set => SetField(ref _useCustomPrompt, value);
        }

        /// <summary>
        /// Gets or sets a custom prompt string for the Prompt For User select box.
        /// </summary>
        public string CustomPrompt
        {
            get => _customPrompt;
            set => SetField(ref _customPrompt, value);
        }

        /// <summary>
        /// Gets or sets the queue ID for the work item state the work item will automatically advance to.
        /// </summary>
        public long QueueID
        {
            get => _queueID;
            set => SetField(ref _queueID, value);
        }

        /// <summary>
        /// Reads the configuration from the task reader.
        /// </summary>
        /// <param name="ctx">The serialization context.</param>
        /// <param name="reader">The reader.</param>
        protected override void ReadOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
            var configReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // Reset before the lookup so that a missing "StateNum" gives -1 instead of keeping an
            // earlier value.
            QueueID = -1;
            long queueId;
            if (reader.TryGetValue("StateNum", out queueId))
            {
                QueueID = queueId;
            }

            AssignmentType = AssignmentType.None;
            long assignmentType;
            // A stored 0 counts as absent. For example, a stored 0 leaves AssignmentType at None,
            // just as a missing key does.
            if (reader.TryGetValue("Assignment Type", out assignmentType)
                && assignmentType != 0)
            {
                AssignmentType = (AssignmentType)assignmentType;
            }

            long requiredRole = 0;

            switch (AssignmentType)
            {
                case AssignmentType.SelectedUser:
                    long userGroupID;
                    long userID;
                    long roleID;
                    // The order gives group, then user, then role, and the first key found wins.
                    // With UserGroupNum 5 and UserNum 9 both present, AssigneeID becomes 5 and its
                    // type UserGroups. If none is found, AssigneeID and AssigneeIDType keep their
                    // previous values.
                    if (reader.TryGetValue("UserGroupNum", out userGroupID))
                    {
                        AssigneeID = userGroupID;
                        AssigneeIDType = LoadBalanceMemberType.UserGroups;
                    }
                    else if (reader.TryGetValue("UserNum", out userID))
                    {
                        AssigneeID = userID;
                        AssigneeIDType = LoadBalanceMemberType.Users;
                    }
                    else if (reader.TryGetValue("RequiredRole", out roleID))
                    {
                        AssigneeID = roleID;
                        AssigneeIDType = LoadBalanceMemberType.Roles;
                    }
                    break;
                case AssignmentType.PromptForUser:
                case AssignmentType.Enterprise_LoadBalance_AssignTo_ByKeyword:
                case AssignmentType.Enterprise_LoadBalance_AssignTo_ByProperty:
                    // The result of the lookup is not checked. requiredRole takes whatever value
                    // the call assigns to its out argument.
                    reader.TryGetValue("RequiredRole", out requiredRole);
                    break;
            }

            // The manager types and the prompt and load-balance types copy the role read above;
            // the manager types do not read it in the first switch, so RequiredRoleID is set to 0
            // for them.
            if (AssignmentType == AssignmentType.Manager
                || AssignmentType == AssignmentType.ManagerFromKeyword
                || AssignmentType == AssignmentType.ManagerFromProperty
                || AssignmentType == AssignmentType.PromptForUser
                || AssignmentType == AssignmentType.Enterprise_LoadBalance_AssignTo_ByKeyword
                || AssignmentType == AssignmentType.Enterprise_LoadBalance_AssignTo_ByProperty)
            {
                RequiredRoleID = requiredRole;
            }

            // This switch is separate from the first one. Enterprise_LoadBalance_AssignTo and the
            // paginated types appear only here, so they never read a required role.
            switch (AssignmentType)
            {
                case AssignmentType.Enterprise_LoadBalance_AssignTo:
                case AssignmentType.Enterprise_LoadBalance_AssignTo_ByKeyword:
                case AssignmentType.ManagerFromKeyword:
                    long keywordTypeID;
                    // The key is used as written, including "%d". Only positive IDs are stored: a
                    // value of 0 or -3 leaves KeywordTypeIDForLoadBalanceAssign unchanged.
                    if (reader.TryGetValue(
                            "KeyWordTypeNum%d",
                            out keywordTypeID) && keywordTypeID > 0)
                    {
                        KeywordTypeIDForLoadBalanceAssign = keywordTypeID;
                    }
                    break;
                case AssignmentType.Enterprise_LoadBalance_AssignTo_ByProperty:
                case AssignmentType.PromptForUser_Paginated:
                case AssignmentType.Manager_Paginated:
                    string propertyName;
                    // A missing key and a null value both end as an empty string, so after this
                    // branch the property is never null.
                    if (!reader.TryGetValue(
                            "PropertyName",
                            out propertyName))
                    {
                        propertyName = string.Empty;
                    }
                    PropertyNameForLoadBalanceAssign = propertyName ?? string.Empty;
                    break;
                case AssignmentType.Enterprise_LoadBalance_AssignTo_Paginate:
                    // Reset first so that a missing "ReplacedAssignment" clears any earlier value
                    // instead of keeping it.
                    AssignmentReplacingType = AssignmentReplacingType.None;
                    if (reader.TryGetValue(
                        "ReplacedAssignment",
                        out long replacedAssignment))
                    {
                        AssignmentReplacingType =
                            (AssignmentReplacingType)replacedAssignment;
                    }
                    break;
            }

            // The flags come from the FLAGS column, not from a named value. UseCustomPrompt is
            // then set from this column for every assignment type.
            long flags = configReader.ReadColumn<long>(Schema.action.Columns.FLAGS);

            UseCustomPrompt = FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.DisplaySeparate);

            string customPrompt;
            // CustomPrompt is read only for PromptForUser. For every other type it keeps its
            // current value.
            if (AssignmentType == AssignmentType.PromptForUser)
            {
                if (reader.TryGetValue("CustomPrompt", out customPrompt))
                {
                    CustomPrompt = customPrompt ?? string.Empty;
                }
            }
        }

        /// <summary>
        /// Writes the configuration to the task writer.
        /// </summary>
        /// <param name="ctx">The serialization context.</param>
        /// <param name="writer">The writer.</param>
        protected override void WriteOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            var configWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // Written every time, including the -1 default, which ReadOverride reads back
            // unchanged.
            writer.Set("StateNum", QueueID);
            
            // Skipping None keeps the round trip: ReadOverride turns a missing key back into None.
            if (AssignmentType != AssignmentType.None)
            {
                writer.Set("Assignment Type", (long)AssignmentType);
            }

            long flags;

            switch (AssignmentType)
            {
                case AssignmentType.SelectedUser:
                    // An AssigneeID of 0 writes no assignee key at all. Otherwise exactly one key
                    // is written, matching the three keys ReadOverride tries. Any other
                    // AssigneeIDType also writes nothing.
                    if (AssigneeID != 0)
                    {
                        switch (AssigneeIDType)
                        {
                            case LoadBalanceMemberType.Users:
                                writer.Set("UserNum", AssigneeID);
                                break;
                            case LoadBalanceMemberType.UserGroups:
                                writer.Set("UserGroupNum", AssigneeID);
                                break;
                            case LoadBalanceMemberType.Roles:
                                writer.Set("RequiredRole", AssigneeID);
                                break;
                        }
                    }
                    break;
                case AssignmentType.PromptForUser:
                case AssignmentType.Enterprise_LoadBalance_AssignTo_ByKeyword:
                case AssignmentType.Enterprise_LoadBalance_AssignTo_ByProperty:
                    // A RequiredRoleID of 0 is omitted. The manager types are not listed here, so
                    // a role they hold is never written by this method.
                    if (RequiredRoleID != 0)
                    {
                        writer.Set("RequiredRole", RequiredRoleID);
                    }
                    break;
            }

            switch (AssignmentType)
            {
                case AssignmentType.Enterprise_LoadBalance_AssignTo:
                case AssignmentType.Enterprise_LoadBalance_AssignTo_ByKeyword:
                case AssignmentType.ManagerFromKeyword:
                    // 0 is omitted. ReadOverride also ignores values that are not positive, so a
                    // missing key and 0 read back the same.
                    if (KeywordTypeIDForLoadBalanceAssign != 0)
                    {
                        writer.Set(
                            "KeyWordTypeNum%d",
                            KeywordTypeIDForLoadBalanceAssign);
                    }
                    break;
                case AssignmentType.Enterprise_LoadBalance_AssignTo_ByProperty:
                case AssignmentType.PromptForUser_Paginated:
                case AssignmentType.Manager_Paginated:
                    // Empty or whitespace-only names are not written. ReadOverride turns the
                    // missing key back into an empty string.
                    if (!string.IsNullOrWhiteSpace(PropertyNameForLoadBalanceAssign))
                    {
                        writer.Set("PropertyName", PropertyNameForLoadBalanceAssign);
                    }
                    break;
                case AssignmentType.Enterprise_LoadBalance_AssignTo_Paginate:
                    if (AssignmentReplacingType != AssignmentReplacingType.None)
                    {
                        writer.Set(
                            "ReplacedAssignment",
                            (long)AssignmentReplacingType);
                    }
                    break;
            }

            // The value is built from scratch, so any other bits the FLAGS column held when read
            // are not carried over to the write.
            flags = UseCustomPrompt ? 16L : 0L;

            configWriter.WriteColumn(Schema.action.Columns.FLAGS, flags);

            // The prompt is written only for PromptForUser, only when the flags value just built
            // tests as having DisplaySeparate set, and only when CustomPrompt has text.
            if (AssignmentType == AssignmentType.PromptForUser
                && FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.DisplaySeparate))
            {
                if (!string.IsNullOrWhiteSpace(CustomPrompt))
                {
                    writer.Set("CustomPrompt", CustomPrompt);
                }
            }

            // Without a related configuration the plain assign-to-user type is set. Otherwise the
            // related-document variant is set.
            if (RelatedConfiguration == null)
            {
                configWriter.SetTaskType(ActionType.Sys_AssignToUser);
            }
            else
            {
                configWriter.SetTaskType(
                    ActionType.Sys_AssignRelatedDocumentToUser);
            }
        }

        /// <summary>
        /// Converts a Studio task configuration to a Workflow.Client configuration.
        /// </summary>
        /// <param name="ctx">The serialization context.</param>
        /// <param name="configuration">The configuration to read from.</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            long assignmentTypeID;
            // Unlike ReadOverride, a missing key leaves AssignmentType as it was instead of
            // resetting it to None.
            if (configuration.TryGetValue("AssignmentType", out assignmentTypeID))
            {
                AssignmentType = (AssignmentType)assignmentTypeID;
            }

            IItemID assigneeID;
            if (configuration.TryGetValue("AssigneeID", out assigneeID))
            {
                AssigneeID = assigneeID.ID;

                // Only user group, role and user IDs map to a member type. Any other IDType
                // updates AssigneeID but leaves AssigneeIDType unchanged.
                switch (assigneeID.IDType)
                {
                    case IDType.UserGroup:
                        AssigneeIDType = LoadBalanceMemberType.UserGroups;
                        break;
                    case IDType.Role:
                        AssigneeIDType = LoadBalanceMemberType.Roles;
                        break;
                    case IDType.User:
                        AssigneeIDType = LoadBalanceMemberType.Users;
                        break;
                }
            }

            IItemID requiredRoleID;
            if (configuration.TryGetValue("RequiredRole", out requiredRoleID))
            {
                RequiredRoleID = requiredRoleID.ID;
            }

            IItemID keywordTypeID;
            if (configuration.TryGetValue("KeyTypeIDForLBAssign", out keywordTypeID))
            {
                KeywordTypeIDForLoadBalanceAssign = keywordTypeID.ID;
            }

            string propertyName;
            if (configuration.TryGetValue("PropertyNameForLBAssign", out propertyName))
            {
                PropertyNameForLoadBalanceAssign = propertyName;
            }

            long replacingType;
            if (configuration.TryGetValue(
                    "AssignmentReplacingType",
                    out replacingType))
            {
                AssignmentReplacingType = (AssignmentReplacingType)replacingType;
            }
            else
            {
                // A missing key resets the value to None. Most other values in this method keep
                // their previous value when their key is absent.
                AssignmentReplacingType = AssignmentReplacingType.None;
            }

            long flags;
            if (configuration.TryGetValue("Flags", out flags))
            {
                // Only the DisplaySeparate bit is taken from "Flags". Every other bit is ignored.
                UseCustomPrompt = FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.DisplaySeparate);
            }

            string customPrompt;
            if (configuration.TryGetValue("CustomPrompt", out customPrompt))
            {
                CustomPrompt = customPrompt;
            }

            IItemID queueID;
            if (configuration.TryGetValue("QueueID", out queueID))
            {
                QueueID = queueID.ID;
            }
        }

        /// <summary>
        /// Converts the Workflow.Client configuration to a Studio task configuration.
        /// </summary>
        /// <param name="ctx">The serialization context.</param>
        /// <param name="configuration">The configuration to write to.</param>
        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Set every time, even for None, so ConvertFromStudioTaskConfigurationOverride always
            // finds the key.
            configuration.Set(
                "AssignmentType",
                (long)AssignmentType);

            // Both values must be nonzero; the type test compares the enum against its zero value.
            // The item ID type chosen mirrors the mapping in
            // ConvertFromStudioTaskConfigurationOverride.
            if (AssigneeID != 0 && AssigneeIDType != 0)
            {
                switch (AssigneeIDType)
                {
                    case LoadBalanceMemberType.Users:
                        configuration.Set(
                            "AssigneeID",
                            ctx.ItemID.Create(IDType.User, AssigneeID));
                        break;
                    case LoadBalanceMemberType.UserGroups:
                        configuration.Set(
                            "AssigneeID",
                            ctx.ItemID.Create(IDType.UserGroup, AssigneeID));
                        break;
                    case LoadBalanceMemberType.Roles:
                        configuration.Set(
                            "AssigneeID",
                            ctx.ItemID.Create(IDType.Role, AssigneeID));
                        break;
                }
            }

            // Written for any assignment type whenever it is nonzero, unlike WriteOverride, which
            // writes it only for the prompt and load-balance types.
            if (RequiredRoleID != 0)
            {
                configuration.Set(
                    "RequiredRole",
                    ctx.ItemID.Create(IDType.Role, RequiredRoleID));
            }

            if (KeywordTypeIDForLoadBalanceAssign != 0)
            {
                configuration.Set(
                    "KeyTypeIDForLBAssign",
                    ctx.ItemID.Create(IDType.KeywordType, KeywordTypeIDForLoadBalanceAssign));
            }

            if (!string.IsNullOrWhiteSpace(PropertyNameForLoadBalanceAssign))
            {
                configuration.Set(
                    "PropertyNameForLBAssign",
                    PropertyNameForLoadBalanceAssign);
            }

            if (AssignmentReplacingType != AssignmentReplacingType.None)
            {
                configuration.Set(
                    "AssignmentReplacingType",
                    (long)AssignmentReplacingType);
            }

            // The flags start from 0 with only DisplaySeparate set from UseCustomPrompt. The
            // reverse conversion reads back only that bit.
            var flags = FlagUtility.SetFlag(
                0L,
                DatabaseFlags.ActionFlags.DisplaySeparate,
                UseCustomPrompt);
            configuration.Set("Flags", flags);

            // Written whenever it has text, whatever the AssignmentType and UseCustomPrompt,
            // unlike WriteOverride.
            if (!string.IsNullOrWhiteSpace(CustomPrompt))
            {
                configuration.Set("CustomPrompt", CustomPrompt);
            }

            // Only 0 is skipped. The -1 default passes this test and is written as a WFQueue item
            // ID with ID -1.
            if (QueueID != 0)
            {
                configuration.Set("QueueID", ctx.ItemID.Create(IDType.WFQueue, QueueID));
            }
        }
    }
}
