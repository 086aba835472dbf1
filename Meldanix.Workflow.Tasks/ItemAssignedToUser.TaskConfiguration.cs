/*
 * Holds a queue ID plus user, user group and role IDs, and moves them between stored configuration
 * and the studio configuration. In storage the queue ID lives in the rule table's STATENUM column,
 * reached through the internal reader and writer. The other IDs are named values under their own
 * storage keys. The studio configuration carries every ID as a typed item ID under a separate set
 * of keys.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

using System;
using SCHEMA = FenteLor;

namespace Meldanix.Workflow.Tasks
{
    namespace Rules
    {
        namespace ItemAssignedToUser
        {
            public class TaskConfiguration
                : TaskConfigurationBase
            {
                #region Configuration Object Properties

                /// <summary>
                /// Stored in a table column rather than as a named value; see ReadOverride and
                /// WriteOverride.
                /// </summary>
                private long _queueID;

                private long _userID;

                private long _userGroupID;

                private long _roleID;

                #endregion Configuration Object Properties

                #region Constructors

                public TaskConfiguration()
                {
                    //// Because many of these are IDs, which don't really have
                    //// a default value and can't specifically be set to '0',
                    //// do not set defaults here
                }

                #endregion Constructors

                #region Public Properties - Configuration

                public long QueueID
                {
                    get { return _queueID; }
                    set { SetField(ref _queueID, value); }
                }

                public long UserID
                {
                    get { return _userID; }
                    set { SetField(ref _userID, value); }
                }

                public long UserGroupID
                {
                    get { return _userGroupID; }
                    set { SetField(ref _userGroupID, value); }
                }

                public long RoleID
                {
                    get { return _roleID; }
                    set { SetField(ref _roleID, value); }
                }

                #endregion Public Properties - Configuration

                #region TaskConfigurationBaseOverrides

                protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
                {
                    Guard.VerifyArgumentNotNull(reader, "reader");

                    // The column read needs the internal reader interface, which GetReaderAs
                    // obtains from the same reader.
                    var queueConfigurationReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

                    QueueID = queueConfigurationReader.ReadColumn<long>(SCHEMA.ruletable.Columns.STATENUM);
                    // Storage keys differ from the studio keys ("UserNum" rather than "UserID"),
                    // and a missing value reads as 0.
                    UserID = reader.Get("UserNum", 0L);
                    UserGroupID = reader.Get("UserGroupNum", 0L);
                    RoleID = reader.Get("RequiredRole", 0L);
                }

                protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
                {
                    Guard.VerifyArgumentNotNull(writer, "writer");

                    // Mirrors the read: the queue ID goes to the same column through the internal
                    // writer.
                    var queueConfigurationWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
                    // QueueID has validation rule, so always write out
                    queueConfigurationWriter.WriteColumn<long>(SCHEMA.ruletable.Columns.STATENUM, QueueID);

                    // All three IDs are written even when 0, whereas the studio conversion skips
                    // them.
                    writer.Set("UserNum", UserID);
                    writer.Set("UserGroupNum", UserGroupID);
                    writer.Set("RequiredRole", RoleID);
                }

                protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
                {
                    Guard.VerifyArgumentNotNull(configuration, "configuration");

                    // A key missing from the studio configuration leaves the current value, so IDs
                    // the studio does not send keep what an earlier read gave them.
                    if (configuration.TryGetValue(TaskConfigurationConstants.QueueID, out IItemID queueItemID))
                        QueueID = queueItemID.ID;

                    if (configuration.TryGetValue(TaskConfigurationConstants.UserID, out IItemID userItemID))
                        UserID = userItemID.ID;

                    if (configuration.TryGetValue(TaskConfigurationConstants.UserGroupID, out IItemID userGroupItemID))
                        UserGroupID = userGroupItemID.ID;

                    if (configuration.TryGetValue(TaskConfigurationConstants.RoleID, out IItemID roleItemID))
                        RoleID = roleItemID.ID;
                }

                protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
                {
                    Guard.VerifyArgumentNotNull(ctx, "ctx");
                    Guard.VerifyArgumentNotNull(configuration, "configuration");

                    // The queue ID is sent only when positive, while the other IDs are sent
                    // whenever they are not 0. A QueueID of 0 or -1 is left out, but a UserID of
                    // -1 would be sent as a User item ID.
                    if (QueueID > 0)
                        configuration.Set(TaskConfigurationConstants.QueueID, ctx.ItemID.Create(IDType.WFQueue, QueueID));

                    if (UserID != 0)
                        configuration.Set(TaskConfigurationConstants.UserID, ctx.ItemID.Create(IDType.User, UserID));

                    if (UserGroupID != 0)
                        configuration.Set(TaskConfigurationConstants.UserGroupID, ctx.ItemID.Create(IDType.UserGroup, UserGroupID));

                    if (RoleID != 0)
                        configuration.Set(TaskConfigurationConstants.RoleID, ctx.ItemID.Create(IDType.Role, RoleID));
                }

                #endregion TaskConfigurationBaseOverrides

                /// <summary>
                /// These are studio keys only; the storage keys are the literals in ReadOverride
                /// and WriteOverride.
                /// </summary>
                private static class TaskConfigurationConstants
                {
                    public const string QueueID = "QueueID";
                    public const string UserID = "UserID";
                    public const string UserGroupID = "UserGroupID";
                    public const string RoleID = "RoleID";
                }
            }
        }
    }
}
