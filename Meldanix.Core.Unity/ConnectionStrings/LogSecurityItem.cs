namespace Meldanix.Core.Unity.ConnectionStrings
{
    /// <summary>
    /// Security change logging items for connection info.
    /// </summary>
    internal static class LogSecurityItem
    {
        /// <summary>
        /// Contains formatting logic shared by all connection info log item types.
        /// </summary>
        public abstract class LogItem : Meldanix.Core.Audit.StandardSecurityLogItem
        {
            /// <summary>
            /// Gets the data ID.
            /// </summary>
            public long Id
            {
                // These security entries reuse the same message keys as the connection-info config
                // entries.
                get { return this.DataObject.securitylognum; }
            }

            /// <summary>
            /// Gets or sets the name of the connection info from the log.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Gets or sets the ID of the connection info.
            /// </summary>
            public long ItemId { get; set; }
        }

        /// <summary>
        /// Logs the creation of a connection info.
        /// </summary>
        public class Created : LogItem
        {
            public override Meldanix.Core.Audit.SecurityLogAuditEntry.SecurityLogEvent LogAction
            {
                get
                {
                    // On the security log, all three connection-info operations are flagged
                    // UnityBase|Updated.
                    return Meldanix.Core.Audit.SecurityLogAuditEntry.SecurityLogEvent.UnityBase
                        | Meldanix.Core.Audit.SecurityLogAuditEntry.SecurityLogEvent.Updated;
                }
            }

            protected sealed override string FormatMessage()
            {
                // ExtraInfo1 is set only as a side effect of formatting, so it stays unset until
                // the message is produced.
                base.ExtraInfo1 = this.ItemId;
                string name = (!string.IsNullOrEmpty(this.Name)) ? this.Name : "<unknown>";
                return Localization.Strings.GetString(
                    "STR_RC_UNITY_SCRIPT_CONNECTION_INFO_CREATED_LOG",
                    this.ItemId,
                    name);
            }
        }

        /// <summary>
        /// Logs a change to a connection info.
        /// </summary>
        public class Changed : LogItem
        {
            public override Meldanix.Core.Audit.SecurityLogAuditEntry.SecurityLogEvent LogAction
            {
                get
                {
                    return Meldanix.Core.Audit.SecurityLogAuditEntry.SecurityLogEvent.UnityBase
                        | Meldanix.Core.Audit.SecurityLogAuditEntry.SecurityLogEvent.Updated;
                }
            }

            protected sealed override string FormatMessage()
            {
                // An empty name shows as "<unknown>", while the ID is always shown as a number.
                base.ExtraInfo1 = this.ItemId;
                string name = (!string.IsNullOrEmpty(this.Name)) ? this.Name : "<unknown>";
                return Localization.Strings.GetString(
                    "STR_RC_UNITY_SCRIPT_CONNECTION_INFO_CHANGED_LOG",
                    this.ItemId,
                    name);
            }
        }

        /// <summary>
        /// Logs the deletion of a connection info.
        /// </summary>
        public class Deleted : LogItem
        {
            public override Meldanix.Core.Audit.SecurityLogAuditEntry.SecurityLogEvent LogAction
            {
                get
                {
                    return Meldanix.Core.Audit.SecurityLogAuditEntry.SecurityLogEvent.UnityBase
                        | Meldanix.Core.Audit.SecurityLogAuditEntry.SecurityLogEvent.Updated;
                }
            }

            protected sealed override string FormatMessage()
            {
                // Deletion records the same ID and name as creation, so a deleted item can be
                // traced by its ID.
                base.ExtraInfo1 = this.ItemId;
                string name = (!string.IsNullOrEmpty(this.Name)) ? this.Name : "<unknown>";
                return Localization.Strings.GetString(
                    "STR_RC_UNITY_SCRIPT_CONNECTION_INFO_DELETED_LOG",
                    this.ItemId,
                    name);
            }
        }
    }
}
