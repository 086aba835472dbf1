/*
 * Defines the DocTrack audit entries for folder creation and activation changes, document
 * exceptions and exclusions, user assignments, expected-date and expiration overrides, and sent
 * notifications. Each class pins one DocTrackLogEvent and builds its text with Strings.GetString
 * in ServerLogLocale, passing IDs and names of objects held by its base class (Folder, Document,
 * DocType, ChildFolder, ExceptionCode) or by its own property. Classes that own a property copy
 * its ID into ExtraInfo1 or ExtraInfo2 inside the setter, so that value is fixed at assignment,
 * and they check the property for null again when the message is formatted.
 */
using Meldanix.Localization;
using static Meldanix.Core.Audit.DocTrackLogAuditEntry;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Audit log entry for logging object created by DocTrack.
    /// </summary>
    /// <remarks>This is used internally to save the state of various objects.</remarks>
    public static class LogDocTrackItem
    {
        /// <summary>
        /// Reads Folder from FolderDocTrackLogItem; the resource receives the folder ID first and
        /// then its name.
        /// </summary>
        internal class ParentFolderCreated : FolderDocTrackLogItem
        {
            public override DocTrackLogEvent LogAction => DocTrackLogEvent.ParentFolderCreated;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DT_FOLDER_CREATED",
                    ServerLogLocale,
                    Folder.ID,
                    Folder.Name);
            }
        }

        /// <summary>
        /// Derives from StandardDocTrackLogItem rather than the folder base, so the created child
        /// folder is held in its own field here.
        /// </summary>
        internal class ChildFolderCreated : StandardDocTrackLogItem
        {
            private Folder _childFolder;

            public override DocTrackLogEvent LogAction => DocTrackLogEvent.ChildFolderCreated;

            /// <summary>
            /// Unlike the user properties below, the getter is not private, so callers in the
            /// assembly can read the child folder back.
            /// </summary>
            internal Folder ChildFolder
            {
                get
                {
                    return _childFolder;
                }
                set
                {
                    _childFolder = value;
                    // The child folder ID goes into ExtraInfo2, not ExtraInfo1. Because value.ID
                    // is read at once, assigning null throws here, and the guard in FormatMessage
                    // only catches a child folder that was never assigned.
                    ExtraInfo2 = _childFolder.ID;
                }
            }

            protected sealed override string FormatMessage()
            {
                // Checks the backing field rather than the property, and runs before any ID or
                // name is read, so an unset child folder fails with this message.
                Meldanix.Common.Guard.VerifyArgumentNotNull<Folder>(_childFolder, "Folder not set on Logging object.");

                return Strings.GetString("STR_RC_LOGX_DT_CHILD_FOLDER_CREATED",
                    ServerLogLocale,
                    ChildFolder.ID,
                    ChildFolder.Name);
            }
        }

        /// <summary>
        /// The exception code is passed ahead of the document ID and name; ExceptionDeleted uses
        /// the same argument order, so both resources must place their parameters alike.
        /// </summary>
        internal class ExceptionCreated : ExceptionDocTrackLogItem
        {
            public override DocTrackLogEvent LogAction => DocTrackLogEvent.ExceptionCreated;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DT_CREATED_EXCEPTION",
                    ServerLogLocale,
                    ExceptionCode,
                    Document.ID,
                    Document.Name);
            }
        }

        /// <summary>
        /// Mirrors ExceptionCreated and differs only in event and resource key.
        /// </summary>
        internal class ExceptionDeleted : ExceptionDocTrackLogItem
        {
            public override DocTrackLogEvent LogAction => DocTrackLogEvent.ExceptionDeleted;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DT_DELETED_EXCEPTION",
                    ServerLogLocale,
                    ExceptionCode,
                    Document.ID,
                    Document.Name);
            }
        }

        /// <summary>
        /// Exclusions carry no exception code, so only the document ID and name reach the resource.
        /// </summary>
        internal class ExclusionCreated : ExclusionDocTrackLogItem
        {
            public override DocTrackLogEvent LogAction => DocTrackLogEvent.ExclusionCreated;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DT_CREATED_EXCLUSION",
                    ServerLogLocale,
                    Document.ID,
                    Document.Name);
            }
        }

        /// <summary>
        /// Same arguments as ExclusionCreated; only the event and the resource key mark the
        /// exclusion as permanent.
        /// </summary>
        internal class PermanentExclusionCreated : ExclusionDocTrackLogItem
        {
            public override DocTrackLogEvent LogAction => DocTrackLogEvent.PermanentExclusionCreated;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DT_CREATED_PERMANENT_EXCLUSION",
                    ServerLogLocale,
                    Document.ID,
                    Document.Name);
            }
        }

        /// <summary>
        /// Paired with FolderReactivated below; both pass only the folder ID and name from the
        /// folder base.
        /// </summary>
        public class FolderInactivated : FolderDocTrackLogItem
        {
            public override DocTrackLogEvent LogAction => DocTrackLogEvent.FolderInactivated;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DT_INACTIVATED_FOLDER",
                    ServerLogLocale,
                    Folder.ID,
                    Folder.Name);
            }
        }

        /// <summary>
        /// Adds the assigned user to a folder entry; the user ID is kept in ExtraInfo1 while the
        /// folder comes from the base class.
        /// </summary>
        public class UserAssigned : FolderDocTrackLogItem
        {
            private UserInfo _userInfo;

            public override DocTrackLogEvent LogAction => DocTrackLogEvent.UserAssigned;

            public UserInfo UserInfo
            {
                // The getter is private, so outside code can set the user but only FormatMessage
                // reads it back.
                private get
                {
                    return _userInfo;
                }
                set
                {
                    _userInfo = value;
                    // Reading value.ID here means a null user throws at assignment, before the
                    // guard in FormatMessage.
                    ExtraInfo1 = _userInfo.ID;
                }
            }

            protected sealed override string FormatMessage()
            {
                Meldanix.Common.Guard.VerifyArgumentNotNull<UserInfo>(_userInfo, "User not set on Logging object.");

                // Arguments go user ID, display name, folder ID, folder name; the resource's
                // placeholders must follow this order.
                return Strings.GetString("STR_RC_LOGX_DT_ASSIGNED_USER",
                    ServerLogLocale,
                    UserInfo.ID,
                    UserInfo.DisplayName,
                    Folder.ID,
                    Folder.Name);
            }
        }

        /// <summary>
        /// Same shape as UserAssigned: ExtraInfo1 holds the user ID set through UserInfo, and only
        /// the event and resource key differ.
        /// </summary>
        public class UserAssignmentRemoved : FolderDocTrackLogItem
        {
            private UserInfo _userInfo;

            public override DocTrackLogEvent LogAction => DocTrackLogEvent.UserAssignmentRemoved;

            public UserInfo UserInfo
            {
                private get
                {
                    return _userInfo;
                }
                set
                {
                    _userInfo = value;
                    ExtraInfo1 = _userInfo.ID;
                }
            }

            protected sealed override string FormatMessage()
            {
                // Guards the backing field so a never-assigned user is reported before any member
                // of it is read.
                Meldanix.Common.Guard.VerifyArgumentNotNull<UserInfo>(_userInfo, "User not set on Logging object.");

                return Strings.GetString("STR_RC_LOGX_DT_REMOVED_USER_ASSIGNMENT",
                    ServerLogLocale,
                    UserInfo.ID,
                    UserInfo.DisplayName,
                    Folder.ID,
                    Folder.Name);
            }
        }

        public class FolderReactivated : FolderDocTrackLogItem
        {
            public override DocTrackLogEvent LogAction => DocTrackLogEvent.FolderReactivated;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DT_REACTIVATED_FOLDER",
                    ServerLogLocale,
                    Folder.ID,
                    Folder.Name);
            }
        }

        /// <summary>
        /// The override entries share the DocType and ChildFolder of OverrideDocTrackLogItem,
        /// passing document type ID and name followed by child folder ID and name; the five classes
        /// differ only in event and resource key.
        /// </summary>
        public class NumTrackedOverridden : OverrideDocTrackLogItem
        {
            public override DocTrackLogEvent LogAction => DocTrackLogEvent.NumTrackedOverridden;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DT_NUMTRACKED_OVERRIDE",
                    ServerLogLocale,
                    DocType.ID,
                    DocType.Name,
                    ChildFolder.ID,
                    ChildFolder.Name);
            }
        }

        public class ExpectedDateOverridden : OverrideDocTrackLogItem
        {
            public override DocTrackLogEvent LogAction => DocTrackLogEvent.ExpectedDateOverridden;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DT_EXPECTED_OVERRIDE",
                    ServerLogLocale,
                    DocType.ID,
                    DocType.Name,
                    ChildFolder.ID,
                    ChildFolder.Name);
            }
        }

        /// <summary>
        /// Records the removal of an expected-date override, the counterpart of
        /// ExpectedDateOverridden, with identical arguments.
        /// </summary>
        public class ExpectedDateOverrideRemoved : OverrideDocTrackLogItem
        {
            public override DocTrackLogEvent LogAction => DocTrackLogEvent.ExpectedDateOverrideRemoved;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DT_EXPECTED_REMOVE_OVERRIDE",
                    ServerLogLocale,
                    DocType.ID,
                    DocType.Name,
                    ChildFolder.ID,
                    ChildFolder.Name);
            }
        }

        public class ExpirationOverridden : OverrideDocTrackLogItem
        {
            public override DocTrackLogEvent LogAction => DocTrackLogEvent.ExpirationOverridden;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DT_EXPIRATION_OVERRIDE",
                    ServerLogLocale,
                    DocType.ID,
                    DocType.Name,
                    ChildFolder.ID,
                    ChildFolder.Name);
            }
        }

        /// <summary>
        /// Counterpart of ExpirationOverridden for removing the override.
        /// </summary>
        public class ExpirationOverrideRemoved : OverrideDocTrackLogItem
        {
            public override DocTrackLogEvent LogAction => DocTrackLogEvent.ExpirationOverrideRemoved;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DT_EXPIRATION_REMOVE_OVERRIDE",
                    ServerLogLocale,
                    DocType.ID,
                    DocType.Name,
                    ChildFolder.ID,
                    ChildFolder.Name);
            }
        }

        /// <summary>
        /// A folder-level notification, so only the folder ID and name are passed, unlike the
        /// document notifications below.
        /// </summary>
        public class FolderNoncompliantNotification : FolderDocTrackLogItem
        {
            public override DocTrackLogEvent LogAction => DocTrackLogEvent.FolderNoncompliantNotification;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DT_SENT_NONCOMPLIANT_NOTIF",
                    ServerLogLocale,
                    Folder.ID,
                    Folder.Name);
            }
        }

        /// <summary>
        /// The document notifications take DocType and ChildFolder from
        /// DocumentNotificationDocTrackLogItem and pass the same four values in the same order as
        /// the override entries.
        /// </summary>
        public class DocumentLateNotification : DocumentNotificationDocTrackLogItem
        {
            public override DocTrackLogEvent LogAction => DocTrackLogEvent.DocumentLateNotification;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DT_SENT_LATE_NOTIF",
                    ServerLogLocale,
                    DocType.ID,
                    DocType.Name,
                    ChildFolder.ID,
                    ChildFolder.Name);
            }
        }

        /// <summary>
        /// Distinct from DocumentExpiredNotification only by event and resource key.
        /// </summary>
        public class DocumentExpiresSoonNotification : DocumentNotificationDocTrackLogItem
        {
            public override DocTrackLogEvent LogAction => DocTrackLogEvent.DocumentExpiresSoonNotification;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DT_SENT_WARNING_NOTIF",
                    ServerLogLocale,
                    DocType.ID,
                    DocType.Name,
                    ChildFolder.ID,
                    ChildFolder.Name);
            }
        }

        public class DocumentExpiredNotification : DocumentNotificationDocTrackLogItem
        {
            public override DocTrackLogEvent LogAction => DocTrackLogEvent.DocumentExpiredNotification;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DT_SENT_EXPIRED_NOTIF",
                    ServerLogLocale,
                    DocType.ID,
                    DocType.Name,
                    ChildFolder.ID,
                    ChildFolder.Name);
            }
        }
    }
}
