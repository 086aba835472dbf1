namespace Meldanix.Core.Unity.ConfigurationItems
{
    /// <summary>
    /// Data change logging items for configuration items.
    /// </summary>
    internal static class LogConfigItem
    {
        /// <summary>
        /// Contains formatting logic shared by all configuration item log item types.
        /// </summary>
        public abstract class LogItem : Meldanix.Core.Audit.ConfigLogItem
        {
            /// <summary>
            /// Gets the data ID.
            /// </summary>
            public long Id
            {
                // The configuration item ID is a plain property and reaches ExtraInfo1 only
                // through FormatMessage.
                get { return this.DataObject.configlognum; }
            }

            /// <summary>
            /// Gets or sets the configuration item ID.
            /// </summary>
            public long ItemId { get; set; }

            /// <summary>
            /// Gets or sets the name of the configuration item.
            /// </summary>
            public string ItemName { get; set; }
        }

        /// <summary>
        /// Logs the creation of a configuration item.
        /// </summary>
        public class Created : LogItem
        {
            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                // Create, change and delete of a configuration item all carry the Added flag, so
                // only the message key tells them apart.
                get { return Meldanix.Core.Audit.ConfigLogEvent.UnityBase | Meldanix.Core.Audit.ConfigLogEvent.Added; }
            }

            protected sealed override string FormatMessage()
            {
                // This copies ItemId into ExtraInfo1 when the message is built, and an unset
                // ItemId stores 0.
                base.ExtraInfo1 = this.ItemId;
                string name = (!string.IsNullOrEmpty(this.ItemName)) ? this.ItemName : "<unknown>";
                return Localization.Strings.GetString(
                    "STR_RC_UNITY_SCRIPT_CONFIGURATION_ITEM_CREATED_LOG",
                    this.ItemId,
                    name);
            }
        }

        /// <summary>
        /// Logs a change to a configuration item.
        /// </summary>
        public class Changed : LogItem
        {
            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                get { return Meldanix.Core.Audit.ConfigLogEvent.UnityBase | Meldanix.Core.Audit.ConfigLogEvent.Added; }
            }

            protected sealed override string FormatMessage()
            {
                // The copy happens before formatting, the same as in creation, so both entries
                // link to the same item ID.
                base.ExtraInfo1 = this.ItemId;
                string name = (!string.IsNullOrEmpty(this.ItemName)) ? this.ItemName : "<unknown>";
                return Localization.Strings.GetString(
                    "STR_RC_UNITY_SCRIPT_CONFIGURATION_ITEM_CHANGED_LOG",
                    this.ItemId,
                    name);
            }
        }

        /// <summary>
        /// Logs the deletion of a configuration item.
        /// </summary>
        public class Deleted : LogItem
        {
            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                // A deletion is flagged Added like the others, so a filter on Deleted will not
                // find it.
                get { return Meldanix.Core.Audit.ConfigLogEvent.UnityBase | Meldanix.Core.Audit.ConfigLogEvent.Added; }
            }

            protected sealed override string FormatMessage()
            {
                // The ID is kept on the deleted entry so the removed item can still be found.
                base.ExtraInfo1 = this.ItemId;
                string name = (!string.IsNullOrEmpty(this.ItemName)) ? this.ItemName : "<unknown>";
                return Localization.Strings.GetString(
                    "STR_RC_UNITY_SCRIPT_CONFIGURATION_ITEM_DELETED_LOG",
                    this.ItemId,
                    name);
            }
        }
    }
}
