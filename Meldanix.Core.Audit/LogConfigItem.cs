/*
 * Defines configuration audit entries for creating a user group, updating a user's settings and
 * subscribing a doc transfer site to a package, each fixing its ConfigLogEvent and formatting a
 * localized message. The group and user entries copy the changed object's ID into ExtraInfo1 in
 * OnBeforeSave and then run the base hook, so GroupChanged or UpdatedUser must be assigned before
 * the entry is saved or formatted.
 */
using static Meldanix.Core.Audit.ConfigLogAuditEntry;
using Meldanix.Localization;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Audit log entry for logging configuration items.
    /// </summary>
    /// <remarks>This is used internally to save the state of various objects.</remarks>
    public static class LogConfigItem
    {
        internal abstract class UserGroupLogItem : ConfigLogItem
        {
            /// <summary>
            /// Id is the configlognum of the underlying data object, not the ID of the group.
            /// </summary>
            public long Id => DataObject.configlognum;

            public UserGroup? GroupChanged { get; set; }
        }

        internal class UserGroupCreated : UserGroupLogItem
        {
            protected internal override ConfigLogEvent LogAction => ConfigLogEvent.SettingsCreateUserGroup;

            protected override void OnBeforeSave()
            {
                // A null GroupChanged throws here, before the base save hook runs.
                ExtraInfo1 = GroupChanged.ID;
                base.OnBeforeSave();
            }

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_USERGROUPCREATED", GroupChanged.Name);
            }
        }

        internal abstract class UserLogItem : ConfigLogItem
        {
            public long Id => DataObject.configlognum;

            public User? UpdatedUser { get; set; }
        }

        internal class UserSettingsUpdated : UserLogItem
        {
            protected internal override ConfigLogEvent LogAction => ConfigLogEvent.SettingsUpdateUser;

            protected override void OnBeforeSave()
            {
                // Same pattern as UserGroupCreated: the user ID is copied at save time, not when
                // UpdatedUser is assigned.
                ExtraInfo1 = UpdatedUser.ID;
                base.OnBeforeSave();
            }

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_USERSETTINGSUPDATED", UpdatedUser.Name);
            }
        }

        internal class DocTransferConfigLogItemSiteSubscribedToPackage : ConfigLogItem
        {
            protected internal override ConfigLogEvent LogAction => ConfigLogEvent.DocTransferSiteSubscribedToPackage;

            /// <summary>
            /// SiteNum has no field of its own; it reads and writes ExtraInfo1 directly.
            /// </summary>
            internal long SiteNum
            {
                get
                {
                    return ExtraInfo1;
                }
                set
                {
                    ExtraInfo1 = value;
                }
            }

            protected sealed override string FormatMessage()
            {
                // The site number is not put into the message; it is kept only in ExtraInfo1.
                return string.Format(
                    Strings.GetString("STR_RC_TLOG_DOCTRANSFERSITESUB"));
            }
        }
    }
}
