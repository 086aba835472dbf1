/*
 * Converts the settings of a step that removes user assignments from a queue between two stores.
 * One store is the internal action tree, handled by ReadOverride and WriteOverride; the other is
 * the studio configuration, handled by the two Convert overrides. In the tree, the action type
 * carries two settings: whether all assignments are removed, and, on write, whether
 * RelatedConfiguration is set, which picks the related-document form. The assignee is stored under
 * one of three tree keys, chosen by the queue's load-balance member type on read and by
 * AssigneeIDType on write. The studio side keeps the assignee as a typed item ID whose IDType
 * gives the member type. Every property setter goes through SetField.
 */
using System;

using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions.RemoveUserAssignment
{
    /// <summary>
    /// This class represents the Remove Queue Membership task configuration.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>The designer key of the queue.</summary>
        public const string QueueIDConfigurationKey = TaskConfigurationConstants.QueueID;

        /// <summary>The designer key of the assignment type.</summary>
        public const string AssignmentTypeConfigurationKey = TaskConfigurationConstants.AssignmentType;

        /// <summary>The designer key of the assignee.</summary>
        public const string AssigneeIDConfigurationKey = TaskConfigurationConstants.AssigneeID;

        /// <summary>The designer key of the remove-all setting.</summary>
        public const string RemoveAllAssignmentsConfigurationKey = TaskConfigurationConstants.RemoveAllAssignments;

        #region Private Fields

        /// <summary>
        /// Both read paths fill this by casting a stored long to the enum, so a number with no
        /// matching member is kept as it is.
        /// </summary>
        private AssignmentType _assignmentType;
        /// <summary>
        /// Holds -1 after ReadOverride when the tree has no StateNum value.
        /// ConvertToStudioTaskConfigurationOverride skips only 0, so that -1 still reaches the
        /// studio side as a queue item ID.
        /// </summary>
        private long _queueID;
        private long _assigneeID;
        /// <summary>
        /// Decides, in WriteOverride and ConvertToStudioTaskConfigurationOverride, which tree key
        /// or item ID type carries AssigneeID. ConvertToStudioTaskConfigurationOverride treats its
        /// zero value as unset and writes no assignee.
        /// </summary>
        private LoadBalanceMemberType _assigneeIDType;
        /// <summary>
        /// Has no tree key of its own: ReadOverride derives it from the action type, and
        /// WriteOverride encodes it back into the action type.
        /// </summary>
        private bool _removeAllAssignments;

        #endregion // Private Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="Meldanix.Workflow.Tasks.Actions.RemoveUserAssignment.TaskConfiguration"/>
        /// class.
        /// </summary>
        public TaskConfiguration()
        {
        }

        #endregion // Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating the type of assignment action that was performed.
        /// </summary>
        public AssignmentType AssignmentType
        {
            get { return _assignmentType; }
            set { SetField(ref _assignmentType, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the workflow queue ID for this task.
        /// </summary>
        public long QueueID
        {
            get { return _queueID; }
            set { SetField(ref _queueID, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the ID of the user, user group, or role
        /// that was assigned.
        /// </summary>
        public long AssigneeID
        {
            get { return _assigneeID; }
            set { SetField(ref _assigneeID, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the load balance member type for the AssigneeID.
        /// </summary>
        public LoadBalanceMemberType AssigneeIDType
        {
            get { return _assigneeIDType; }
            set { SetField(ref _assigneeIDType, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to remove all queue memberships.
        /// </summary>
        public bool RemoveAllAssignments
        {
            get { return _removeAllAssignments; }
            set { SetField(ref _removeAllAssignments, value); }
        }

        #endregion // Public Properties

        #region TaskConfiguration Overrides

        /// <inheritdocs />
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // Cast to the internal reader, which gives the task type and the queue load-balance
            // lookup used below.
            var actionTreeReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            var actionType = actionTreeReader.GetTaskType<ActionType>();
            // Only the two remove-all action types set this; the two single-removal types leave it
            // false.
            RemoveAllAssignments = actionType == ActionType.Sys_RemoveAllUserAssignmentsFromThisDocument || actionType == ActionType.Sys_RemoveAllUserAssignmentsFromRelatedDocument;

            long stateNum;
            // A missing StateNum leaves QueueID at -1, not 0.
            if (reader.TryGetValue("StateNum", out stateNum))
                QueueID = stateNum;
            else
                QueueID = -1;

            // Assignment type and assignee are read only for the single-removal action types. For
            // remove-all types, both keep whatever values they held before the call.
            if (actionType == ActionType.Sys_RemoveUserAssignmentFromThisDocument || actionType == ActionType.Sys_RemoveUserAssignmentFromRelatedDocument)
            {
                // Reset first, so a missing Assignment Type value yields None instead of an
                // earlier value.
                AssignmentType = AssignmentType.None;
                long assignmentType;
                if (reader.TryGetValue("Assignment Type", out assignmentType))
                    AssignmentType = (AssignmentType)assignmentType;

                // Because && binds tighter than ||, the block runs whenever AssignmentType is not
                // PromptForUser, or when QueueID is positive and AssignmentType is not Current.
                // For example, AssignmentType Current with QueueID -1 still enters the block,
                // since Current differs from PromptForUser.
                if (QueueID > 0 && AssignmentType != AssignmentType.Current || AssignmentType != AssignmentType.PromptForUser)
                {
                    LoadBalanceType loadBalanceType;
                    LoadBalanceMemberType loadBalanceMemberType;
                    // The queue's member type, not a stored value, decides which key holds the
                    // assignee. If the lookup fails, AssigneeIDType and AssigneeID are left
                    // unchanged.
                    if (actionTreeReader.TryGetQueueLoadBalanceTypeAndMemberType(QueueID, out loadBalanceType, out loadBalanceMemberType))
                    {
                        switch (loadBalanceMemberType)
                        {
                            // Each case sets AssigneeIDType even when its key is missing; in that
                            // case AssigneeID keeps its previous value.
                            case LoadBalanceMemberType.Users:
                                AssigneeIDType = LoadBalanceMemberType.Users;
                                long userID;
                                if (reader.TryGetValue("UserNum", out userID))
                                    AssigneeID = userID;
                                break;
                            case LoadBalanceMemberType.UserGroups:
                                AssigneeIDType = LoadBalanceMemberType.UserGroups;
                                long userGroupID;
                                if (reader.TryGetValue("UserGroupNum", out userGroupID))
                                    AssigneeID = userGroupID;
                                break;
                            case LoadBalanceMemberType.Roles:
                                AssigneeIDType = LoadBalanceMemberType.Roles;
                                long roleID;
                                if (reader.TryGetValue("RequiredRole", out roleID))
                                    AssigneeID = roleID;
                                break;
                        }
                    }
                }
            }
        }

        /// <inheritdocs />
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            var actionTreeWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // Four action types cover two settings: RemoveAllAssignments picks all-removal versus
            // single removal, and a non-null RelatedConfiguration picks the related-document form.
            // ReadOverride recovers only the first of these choices.
            ActionType actionType;
            if (RemoveAllAssignments)
                actionType = RelatedConfiguration == null ? ActionType.Sys_RemoveAllUserAssignmentsFromThisDocument : ActionType.Sys_RemoveAllUserAssignmentsFromRelatedDocument;
            else
                actionType = RelatedConfiguration == null ? ActionType.Sys_RemoveUserAssignmentFromThisDocument : ActionType.Sys_RemoveUserAssignmentFromRelatedDocument;
            actionTreeWriter.SetTaskType(actionType);

            // Written every time, so a QueueID of 0 or -1 is stored as it is.
            writer.Set("StateNum", QueueID);

            // Remove-all steps store neither an assignment type nor an assignee. This matches
            // ReadOverride, which reads them only for the single-removal types.
            if (!RemoveAllAssignments)
            {
                writer.Set("Assignment Type", (long)AssignmentType);

                // No assignee is written for Current or PromptForUser. For other types the key
                // follows AssigneeIDType, and a member type outside the three cases writes no
                // assignee.
                if (AssignmentType != AssignmentType.Current && AssignmentType != AssignmentType.PromptForUser)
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
            }
        }

        /// <inheritdocs />
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Each key is optional, and a missing key leaves its property as it was, so this call
            // overlays the studio values on the current state.
            if (configuration.TryGetValue(TaskConfigurationConstants.QueueID, out IItemID queueID))
            {
                QueueID = queueID.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.AssignmentType, out long assignmentType))
            {
                AssignmentType = (AssignmentType)assignmentType;
            }

            // The item's IDType gives the member type. An IDType other than User, UserGroup or
            // Role sets AssigneeID but leaves AssigneeIDType unchanged.
            if (configuration.TryGetValue(TaskConfigurationConstants.AssigneeID, out IItemID assigneeID))
            {
                AssigneeID = assigneeID.ID;
                switch (assigneeID.IDType)
                {
                    case IDType.User:
                        AssigneeIDType = LoadBalanceMemberType.Users;
                        break;
                    case IDType.UserGroup:
                        AssigneeIDType = LoadBalanceMemberType.UserGroups;
                        break;
                    case IDType.Role:
                        AssigneeIDType = LoadBalanceMemberType.Roles;
                        break;
                }
            }

            // ConvertToStudioTaskConfigurationOverride stores AssignmentType.All when this flag is
            // true. A round trip therefore sets AssignmentType to All as well as restoring this
            // flag.
            if (configuration.TryGetValue(TaskConfigurationConstants.RemoveAllAssignments, out bool removeAllAssignments))
            {
                RemoveAllAssignments = removeAllAssignments;
            }
        }

        /// <inheritdocs />
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Zero means no queue and is omitted, but the -1 that ReadOverride uses for a missing
            // StateNum is still written.
            if (QueueID != 0)
            {
                configuration.Set(TaskConfigurationConstants.QueueID, ctx.ItemID.Create(IDType.WFQueue, QueueID));
            }

            // For remove-all steps, AssignmentType.All is written in place of the AssignmentType
            // property, and no assignee is written.
            if (RemoveAllAssignments)
            {
                configuration.Set(TaskConfigurationConstants.AssignmentType, (long)AssignmentType.All);
            }
            else
            {
                configuration.Set(TaskConfigurationConstants.AssignmentType, (long)AssignmentType);
                // Needs both a nonzero ID and a nonzero member type. The switch then maps the
                // member type to the matching item ID type, which is the reverse of the mapping in
                // ConvertFromStudioTaskConfigurationOverride.
                if (AssigneeID != 0 && AssigneeIDType != 0)
                {
                    switch (AssigneeIDType)
                    {
                        case LoadBalanceMemberType.Users:
                            configuration.Set(TaskConfigurationConstants.AssigneeID, ctx.ItemID.Create(IDType.User, AssigneeID));
                            break;
                        case LoadBalanceMemberType.UserGroups:
                            configuration.Set(TaskConfigurationConstants.AssigneeID, ctx.ItemID.Create(IDType.UserGroup, AssigneeID));
                            break;
                        case LoadBalanceMemberType.Roles:
                            configuration.Set(TaskConfigurationConstants.AssigneeID, ctx.ItemID.Create(IDType.Role, AssigneeID));
                            break;
                    }
                }
            }

            // Keeping for backwards compatibility when I/S Extract then I/S Studio
            configuration.Set(TaskConfigurationConstants.RemoveAllAssignments, RemoveAllAssignments);
        }

        #endregion // TaskConfiguration Overrides

        #region Private Nested Class

        /// <summary>
        /// Represents the possible things that this step could write as a default value.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            /// <summary>
            /// These are studio-side keys. The action tree uses other names for the same settings:
            /// StateNum, Assignment Type, UserNum, UserGroupNum and RequiredRole.
            /// </summary>
            public const string AssignmentType = "AssignmentType";
            public const string RemoveAllAssignments = "RemoveAllAssignments";
            public const string QueueID = "QueueID";
            public const string AssigneeID = "AssigneeID";
        }

        #endregion // Private Nested Class
    }
}
