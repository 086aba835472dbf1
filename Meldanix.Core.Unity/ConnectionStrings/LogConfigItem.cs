namespace Meldanix.Core.Unity.ConnectionStrings
{
    /// <summary>
    /// Data change logging items for connection info.
    /// </summary>
    internal static class LogConfigItem
    {
        /// <summary>
        /// Contains formatting logic shared by all connection info log item types.
        /// </summary>
        public abstract class LogItem : Meldanix.Core.Audit.ConfigLogItem
        {
            /// <summary>
            /// Gets the data ID.
            /// </summary>
            public long Id
            {
                // ItemId is a plain property, and the derived items copy it into ExtraInfo1 only
                // while the message is being formatted.
                get { return this.DataObject.configlognum; }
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
            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                get { return Meldanix.Core.Audit.ConfigLogEvent.UnityBase | Meldanix.Core.Audit.ConfigLogEvent.Changed; }
            }

            protected sealed override string FormatMessage()
            {
                // ExtraInfo1 is set here as a side effect of formatting, so it holds ItemId only
                // once FormatMessage has run.
                base.ExtraInfo1 = this.ItemId;
                string name = (!string.IsNullOrEmpty(this.Name)) ? this.Name : "<unknown>";
                // The numeric ItemId is passed as an argument in its own right, and an unset
                // ItemId shows as 0.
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
            /// <summary>
            /// Create, change and delete all use UnityBase|Changed, so only the message key tells
            /// them apart.
            /// </summary>
            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                get { return Meldanix.Core.Audit.ConfigLogEvent.UnityBase | Meldanix.Core.Audit.ConfigLogEvent.Changed; }
            }

            protected sealed override string FormatMessage()
            {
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
            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                get { return Meldanix.Core.Audit.ConfigLogEvent.UnityBase | Meldanix.Core.Audit.ConfigLogEvent.Changed; }
            }

            protected sealed override string FormatMessage()
            {
                // The item ID is copied in before the message is built, the same as in create and
                // change.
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
