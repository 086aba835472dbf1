using System.Globalization;

namespace Meldanix.Core.Unity.Projects
{
    /// <summary>
    /// Data change logging items for projects.
    /// </summary>
    internal static class LogConfigItem
    {
        /// <summary>
        /// Abstract shared logic for project logging.
        /// </summary>
        public abstract class ProjectLogItem : Meldanix.Core.Audit.ConfigLogItem
        {
            /// <summary>
            /// Gets the data ID.
            /// </summary>
            public long Id
            {
                // Id comes from the stored record's configlognum, so it is meaningful only for an
                // item backed by a saved log row.
                get { return this.DataObject.configlognum; }
            }

            /// <summary>
            /// Gets or sets the ID of the project.
            /// </summary>
            public long ProjectID
            {
                // ProjectID has no field of its own and lives in ExtraInfo1, so any other write to
                // ExtraInfo1 on the same item replaces it.
                get { return this.ExtraInfo1; }
                set { this.ExtraInfo1 = value; }
            }

            /// <summary>
            /// Gets or sets the name of the project from the log.
            /// </summary>
            public string ProjectName { get; set; }
        }

        /// <summary>
        /// Abstract shared logic for command logging.
        /// </summary>
        public abstract class CommandLogItem : Meldanix.Core.Audit.ConfigLogItem
        {
            /// <summary>
            /// Gets the data ID.
            /// </summary>
            public long Id
            {
                get { return this.DataObject.configlognum; }
            }

            /// <summary>
            /// Gets or sets the name of the unity command.
            /// </summary>
            public string CommandName { get; set; }
        }

        /// <summary>
        /// Logs the creation of a project.
        /// </summary>
        public class Created : ProjectLogItem
        {
            /// <summary>
            /// Creation is logged with the Updated flag, not Added, so a filter on Added will not
            /// find project creations.
            /// </summary>
            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                get { return Meldanix.Core.Audit.ConfigLogEvent.UnityBase | Meldanix.Core.Audit.ConfigLogEvent.Updated; }
            }

            /// <summary>
            /// Sealed so every project-created entry keeps the same message key and argument order.
            /// </summary>
            protected sealed override string FormatMessage()
            {
                // A null or empty name becomes "<unknown>", so the message always gets a non-empty
                // argument.
                string projectName = (!string.IsNullOrEmpty(this.ProjectName)) ? this.ProjectName : "<unknown>";
                return Localization.Strings.GetString(
                    "STR_RC_UNITY_SCRIPT_PROJECT_CREATED_LOG",
                    projectName);
            }
        }

        /// <summary>
        /// Logs the publication of a project.
        /// </summary>
        public class Published : ProjectLogItem
        {
            /// <summary>
            /// Gets or sets the version.
            /// </summary>
            public long ProjectVersion { get; set; }

            /// <summary>
            /// Publication shares the UnityBase|Updated action with creation, activation, deletion
            /// and recovery, so only the message key tells them apart.
            /// </summary>
            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                get { return Meldanix.Core.Audit.ConfigLogEvent.UnityBase | Meldanix.Core.Audit.ConfigLogEvent.Updated; }
            }

            protected sealed override string FormatMessage()
            {
                string projectName = (!string.IsNullOrEmpty(this.ProjectName)) ? this.ProjectName : "<unknown>";
                // The version is formatted with the current culture, so the digits may be grouped
                // differently from server to server. For example, 1234 may show as "1,234" under
                // one culture and "1.234" under another.
                string version = this.ProjectVersion.ToString(CultureInfo.CurrentCulture);
                return Localization.Strings.GetString(
                    "STR_RC_UNITY_SCRIPT_PROJECT_PUBLISHED_LOG",
                    projectName,
                    version);
            }
        }

        /// <summary>
        /// Logs the activation status change of a project.
        /// </summary>
        public class Activated : ProjectLogItem
        {
            /// <summary>
            /// Gets or sets the version.
            /// </summary>
            public long ProjectVersion { get; set; }

            /// <summary>
            /// Activation uses the same action flags as publication, so a filter on LogAction
            /// cannot separate the two.
            /// </summary>
            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                get { return Meldanix.Core.Audit.ConfigLogEvent.UnityBase | Meldanix.Core.Audit.ConfigLogEvent.Updated; }
            }

            protected sealed override string FormatMessage()
            {
                string projectName = (!string.IsNullOrEmpty(this.ProjectName)) ? this.ProjectName : "<unknown>";
                // ProjectVersion is a long that defaults to 0, so an unset version shows as "0"
                // rather than "<unknown>".
                string version = this.ProjectVersion.ToString(CultureInfo.CurrentCulture);
                return Localization.Strings.GetString(
                    "STR_RC_UNITY_SCRIPT_PROJECT_ACTIVATED_LOG",
                    projectName,
                    version);
            }
        }

        /// <summary>
        /// Logs the deletion of a project.
        /// </summary>
        public class Deleted : ProjectLogItem
        {
            /// <summary>
            /// Deletion is flagged Updated rather than as a removal, which keeps it with the other
            /// project lifecycle entries.
            /// </summary>
            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                get { return Meldanix.Core.Audit.ConfigLogEvent.UnityBase | Meldanix.Core.Audit.ConfigLogEvent.Updated; }
            }

            protected sealed override string FormatMessage()
            {
                string projectName = (!string.IsNullOrEmpty(this.ProjectName)) ? this.ProjectName : "<unknown>";
                return Localization.Strings.GetString(
                    "STR_RC_UNITY_SCRIPT_PROJECT_DELETED_LOG",
                    projectName);
            }
        }

        /// <summary>
        /// Logs the recovery of a project.
        /// </summary>
        public class Recovered : ProjectLogItem
        {
            /// <summary>
            /// Recovery uses the same UnityBase|Updated action as deletion, so the message key
            /// alone marks it as a recovery.
            /// </summary>
            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                get { return Meldanix.Core.Audit.ConfigLogEvent.UnityBase | Meldanix.Core.Audit.ConfigLogEvent.Updated; }
            }

            protected sealed override string FormatMessage()
            {
                string projectName = (!string.IsNullOrEmpty(this.ProjectName)) ? this.ProjectName : "<unknown>";
                return Localization.Strings.GetString(
                    "STR_RC_UNITY_SCRIPT_DELETED_PROJECT_RECOVERED_LOG",
                    projectName);
            }
        }

        /// <summary>
        /// Logs the change of a project name.
        /// </summary>
        public class NameChanged : ProjectLogItem
        {
            /// <summary>
            /// Gets or sets the name of the project from the log.
            /// </summary>
            public string OldProjectName { get; set; }

            /// <summary>
            /// Property edits such as a rename use Modified, which keeps them apart from the
            /// lifecycle events flagged Updated.
            /// </summary>
            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                get { return Meldanix.Core.Audit.ConfigLogEvent.UnityBase | Meldanix.Core.Audit.ConfigLogEvent.Modified; }
            }

            protected sealed override string FormatMessage()
            {
                // Each name falls back on its own, so a missing old name still shows the new one.
                string oldProjectName = (!string.IsNullOrEmpty(this.OldProjectName)) ? this.OldProjectName : "<unknown>";
                string projectName = (!string.IsNullOrEmpty(this.ProjectName)) ? this.ProjectName : "<unknown>";
                // The argument order is old name, then new name, and the localized string must
                // expect that order.
                return Localization.Strings.GetString(
                    "STR_RC_UNITY_SCRIPT_PROJECT_NAME_CHANGED_LOG",
                    oldProjectName,
                    projectName);
            }
        }

        /// <summary>
        /// Logs the change of a project owner.
        /// </summary>
        public class OwnerChanged : ProjectLogItem
        {
            /// <summary>
            /// Gets or sets the name of the old owner.
            /// </summary>
            public string OldOwnerName { get; set; }

            /// <summary>
            /// Gets or sets the name of the new owner.
            /// </summary>
            public string OwnerName { get; set; }

            /// <summary>
            /// An owner change is filed under the project through ProjectID in ExtraInfo1, not
            /// under either owner.
            /// </summary>
            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                get { return Meldanix.Core.Audit.ConfigLogEvent.UnityBase | Meldanix.Core.Audit.ConfigLogEvent.Modified; }
            }

            protected sealed override string FormatMessage()
            {
                string projectName = (!string.IsNullOrEmpty(this.ProjectName)) ? this.ProjectName : "<unknown>";
                string oldOwnerName = (!string.IsNullOrEmpty(this.OldOwnerName)) ? this.OldOwnerName : "<unknown>";
                string ownerName = (!string.IsNullOrEmpty(this.OwnerName)) ? this.OwnerName : "<unknown>";
                // The arguments go in as project, old owner, new owner, and the resource string
                // must match that order.
                return Localization.Strings.GetString(
                    "STR_RC_UNITY_SCRIPT_PROJECT_OWNER_CHANGED_LOG",
                    projectName,
                    oldOwnerName,
                    ownerName);
            }
        }

        /// <summary>
        /// Logs the change of project developer permissions.
        /// </summary>
        public class DeveloperPermissionChanged : ProjectLogItem
        {
            /// <summary>
            /// Gets or sets the name of the user group.
            /// </summary>
            public string UserGroupName { get; set; }

            /// <summary>
            /// The entry records only the affected user group and not which permissions changed.
            /// </summary>
            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                get { return Meldanix.Core.Audit.ConfigLogEvent.UnityBase | Meldanix.Core.Audit.ConfigLogEvent.Modified; }
            }

            /// <summary>
            /// A null or empty group name becomes "&lt;unknown&gt;", and so does a null or empty
            /// project name.
            /// </summary>
            protected sealed override string FormatMessage()
            {
                string projectName = (!string.IsNullOrEmpty(this.ProjectName)) ? this.ProjectName : "<unknown>";
                string userGroupName = (!string.IsNullOrEmpty(this.UserGroupName)) ? this.UserGroupName : "<unknown>";
                return Localization.Strings.GetString(
                    "STR_RC_UNITY_SCRIPT_PROJECT_DEV_PERMS_CHANGED_LOG",
                    projectName,
                    userGroupName);
            }
        }

        /// <summary>
        /// Logs the update of a command's settings.
        /// </summary>
        public class CommandSettingsChanged : CommandLogItem
        {
            /// <summary>
            /// Command items get their Id from the log record, but this class never sets
            /// ExtraInfo1, so it keeps whatever value it had before.
            /// </summary>
            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                get { return Meldanix.Core.Audit.ConfigLogEvent.UnityBase | Meldanix.Core.Audit.ConfigLogEvent.Modified; }
            }

            /// <summary>
            /// The message carries only the command name and not the settings that changed.
            /// </summary>
            protected sealed override string FormatMessage()
            {
                string commandName = (!string.IsNullOrEmpty(this.CommandName)) ? this.CommandName : "<unknown>";
                return Localization.Strings.GetString(
                    "STR_RC_UNITY_SCRIPT_COMMAND_SETTINGS_CHANGED_LOG",
                    commandName);
            }
        }

        /// <summary>
        /// Logs the addition of a command's user permissions.
        /// </summary>
        public class CommandUserPermissionAdded : CommandLogItem
        {
            /// <summary>
            /// Gets or sets the name of the user group.
            /// </summary>
            public string UserGroupName { get; set; }

            /// <summary>
            /// Adding and removing a permission share the same Modified action, so only the message
            /// key tells them apart.
            /// </summary>
            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                get { return Meldanix.Core.Audit.ConfigLogEvent.UnityBase | Meldanix.Core.Audit.ConfigLogEvent.Modified; }
            }

            protected sealed override string FormatMessage()
            {
                // The command name and the group name each fall back to "<unknown>" on their own.
                string commandName = (!string.IsNullOrEmpty(this.CommandName)) ? this.CommandName : "<unknown>";
                string userGroupName = (!string.IsNullOrEmpty(this.UserGroupName)) ? this.UserGroupName : "<unknown>";
                return Localization.Strings.GetString(
                    "STR_RC_UNITY_SCRIPT_COMMAND_USER_PERMS_ADDED_LOG",
                    commandName,
                    userGroupName);
            }
        }

        /// <summary>
        /// Logs the removal of a command's user permissions.
        /// </summary>
        public class CommandUserPermissionRemoved : CommandLogItem
        {
            /// <summary>
            /// Gets or sets the name of the user group.
            /// </summary>
            public string UserGroupName { get; set; }

            /// <summary>
            /// Removal is logged with the same flags as addition, so any filtering has to use the
            /// message key.
            /// </summary>
            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                get { return Meldanix.Core.Audit.ConfigLogEvent.UnityBase | Meldanix.Core.Audit.ConfigLogEvent.Modified; }
            }

            protected sealed override string FormatMessage()
            {
                // The same fallback rules as in the permission-added entry keep the two messages
                // alike in shape.
                string commandName = (!string.IsNullOrEmpty(this.CommandName)) ? this.CommandName : "<unknown>";
                string userGroupName = (!string.IsNullOrEmpty(this.UserGroupName)) ? this.UserGroupName : "<unknown>";
                return Localization.Strings.GetString(
                    "STR_RC_UNITY_SCRIPT_COMMAND_USER_PERMS_REMOVED_LOG",
                    commandName,
                    userGroupName);
            }
        }
    }
}
