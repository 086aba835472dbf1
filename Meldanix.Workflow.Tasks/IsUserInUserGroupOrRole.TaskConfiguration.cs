/*
 * Holds settings that choose a group or a role, choose whose user name is used, give optional
 * property names to take the user name or group type from, and carry user, group and role IDs.
 * ReadOverride takes each value from the task-type reader only when its key is present.
 * WriteOverride writes the enums and booleans every time. It writes a property name only when its
 * matching flag is on and the name is not null, and it writes an ID only when the ID is not 0.
 * This class has no studio conversion overrides.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using System;

namespace Meldanix.Workflow.Tasks
{
    namespace Rules
    {
        namespace IsUserInUserGroupOrRole
        {
            public class TaskConfiguration
                : TaskConfigurationBase
            {
                /// <summary>
                /// Group is 0 and Role is 1; UserGroup has the same value as Group, so both names
                /// store and read as 0.
                /// </summary>
                public enum GroupOrRoleEnum
                {
                    Group,
                    Role,
                    UserGroup = Group
                }

                /// <summary>
                /// CurrentUser is 0 and SpecificUser is 1; User has the same value as SpecificUser
                /// and stores as 1.
                /// </summary>
                public enum SourceUserNameEnum
                {
                    CurrentUser,
                    SpecificUser,
                    User = SpecificUser
                }

                #region Configuration Object Properties

                /// <summary>
                /// Defaults to Group (0) when nothing is read.
                /// </summary>
                private GroupOrRoleEnum _groupOrRole;

                /// <summary>
                /// Defaults to CurrentUser (0) when nothing is read.
                /// </summary>
                private SourceUserNameEnum _sourceUserNameType;

                private bool _isUserNameFromProperty;

                private string _userNamePropName;

                /// <summary>
                /// IDs use 0 as unset: WriteOverride skips a 0 ID, and ReadOverride leaves a field
                /// at 0 when its key is absent.
                /// </summary>
                private long _userID;

                private long _userGroupID;

                private long _roleID;

                private bool _isGroupTypeFromProperty;

                private string _groupTypePropName;

                #endregion Configuration Object Properties

                #region Constructors

                public TaskConfiguration()
                {
                    //// Because many of these are IDs, which don't really have
                    //// a default value and can't specifically be set to '0',
                    //// do not set defaults here
                }

                #endregion

                #region Public Properties - Configuration

                public GroupOrRoleEnum GroupOrRole
                {
                    get { return _groupOrRole; }
                    set { SetField(ref _groupOrRole, value); }
                }

                public SourceUserNameEnum SourceUserNameType
                {
                    get { return _sourceUserNameType; }
                    set { SetField(ref _sourceUserNameType, value); }
                }

                public bool IsUserNameFromProperty
                {
                    get { return _isUserNameFromProperty; }
                    set { SetField(ref _isUserNameFromProperty, value); }
                }

                public string UserNamePropertyName
                {
                    get { return _userNamePropName; }
                    set { SetField(ref _userNamePropName, value); }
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

                public bool IsGroupTypeFromProperty
                {
                    get { return _isGroupTypeFromProperty; }
                    set { SetField(ref _isGroupTypeFromProperty, value); }
                }

                public string GroupTypePropertyName
                {
                    get { return _groupTypePropName; }
                    set { SetField(ref _groupTypePropName, value); }
                }

                #endregion Public Properties - Configuration

                #region TaskConfigurationBaseOverrides

                protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
                {
                    Guard.VerifyArgumentNotNull(reader, "reader");

                    // Enums are stored as long numbers and cast back without a range check. A
                    // stored 1 becomes Role, and a number with no matching member is kept as an
                    // unnamed enum value.
                    if (reader.TryGetValue(TaskConfigurationConstants.GrouporRole, out long grouporRoleEnumVal))
                        GroupOrRole = (GroupOrRoleEnum)grouporRoleEnumVal;

                    if (reader.TryGetValue(TaskConfigurationConstants.SourceUserNameType, out long nameTypeEnumVal))
                        SourceUserNameType = (SourceUserNameEnum)nameTypeEnumVal;

                    if (reader.TryGetValue(TaskConfigurationConstants.UserNameFromProperty, out bool userNameFromProp))
                        IsUserNameFromProperty = userNameFromProp;

                    if (reader.TryGetValue(TaskConfigurationConstants.UserNamePropName, out string usernamePropName))
                        UserNamePropertyName = usernamePropName;

                    // IDs are stored as typed item IDs. Only the numeric ID part is kept, and the
                    // type stored with it is not checked here.
                    if (reader.TryGetValue(TaskConfigurationConstants.UserID, out IItemID userItemID))
                        UserID = userItemID.ID;

                    if (reader.TryGetValue(TaskConfigurationConstants.UserGroupID, out IItemID userGroupItemID))
                        UserGroupID = userGroupItemID.ID;

                    if (reader.TryGetValue(TaskConfigurationConstants.RoleID, out IItemID roleItemID))
                        RoleID = roleItemID.ID;

                    if (reader.TryGetValue(TaskConfigurationConstants.GroupTypeFromProperty, out bool groupTypeFromProperty))
                        IsGroupTypeFromProperty = groupTypeFromProperty;

                    if (reader.TryGetValue(TaskConfigurationConstants.GroupTypePropName, out string groupTypePropName))
                        GroupTypePropertyName = groupTypePropName;
                }

                protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
                {
                    Guard.VerifyArgumentNotNull(writer, "writer");

                    // Because the group/role enum is an enum, will always be a value,
                    // so just always write back out
                    writer.Set(TaskConfigurationConstants.GrouporRole, (long)GroupOrRole);

                    // The source type is written as its number, so SpecificUser and User both go
                    // out as 1.
                    writer.Set(TaskConfigurationConstants.SourceUserNameType, (long)SourceUserNameType);
                    writer.Set(TaskConfigurationConstants.UserNameFromProperty, IsUserNameFromProperty);
                    // Both booleans are written every time, so false is stored explicitly rather
                    // than left absent.
                    writer.Set(TaskConfigurationConstants.GroupTypeFromProperty, IsGroupTypeFromProperty);

                    // A property name is written only when its flag is on. With
                    // IsUserNameFromProperty false and a name set, the name is dropped, so reading
                    // the output into a new instance leaves UserNamePropertyName null.
                    if (IsUserNameFromProperty && UserNamePropertyName != null)
                        writer.Set(TaskConfigurationConstants.UserNamePropName, UserNamePropertyName);

                    if (IsGroupTypeFromProperty && GroupTypePropertyName != null)
                        writer.Set(TaskConfigurationConstants.GroupTypePropName, GroupTypePropertyName);

                    ////Everything else is an ID -- if the id is none, then don't actually write this guy.
                    if (UserID != 0)
                        writer.Set(TaskConfigurationConstants.UserID, IDType.User, UserID);

                    // Each ID is tagged with its IDType when written; for example, a UserGroupID
                    // of 12 goes out as a UserGroup item ID 12.
                    if (UserGroupID != 0)
                        writer.Set(TaskConfigurationConstants.UserGroupID, IDType.UserGroup, UserGroupID);

                    if (RoleID != 0)
                        writer.Set(TaskConfigurationConstants.RoleID, IDType.Role, RoleID);
                }

                #endregion TaskConfigurationBaseOverrides

                /// <summary>
                /// The GrouporRole constant maps to the "GroupOrRole" key.
                /// </summary>
                private static class TaskConfigurationConstants
                {
                    public const string GrouporRole = "GroupOrRole";
                    public const string SourceUserNameType = "SourceUserNameType";
                    public const string UserNameFromProperty = "UserNameFromProperty";
                    public const string UserNamePropName = "UserNamePropName";
                    public const string UserID = "UserID";
                    public const string UserGroupID = "UserGroupID";
                    public const string RoleID = "RoleID";
                    public const string GroupTypeFromProperty = "GroupTypeFromProperty";
                    public const string GroupTypePropName = "GroupTypePropName";
                }
            }
        }
    }
}
