using System;

namespace Meldanix.Core.Unity.Integrations
{
    /// <summary>
    /// Data change logging items for external system integrations.
    /// </summary>
    internal static class LogConfigItem
    {
        /// <summary>
        /// Abstract shared logic for integration configuration logging.
        /// </summary>
        public abstract class IntegrationConfigLogItem : Meldanix.Core.Audit.ConfigLogItem
        {
            /// <summary>
            /// The integration is held here so that setting it can also fill ExtraInfo1.
            /// </summary>
            private Integration _integration;

            /// <summary>
            /// Gets the data ID.
            /// </summary>
            public long Id
            {
                get { return DataObject.configlognum; }
            }

            /// <summary>
            /// Gets or sets the integration associated with the audit log record.
            /// </summary>
            public Integration Integration
            {
                get
                {
                    return _integration;
                }

                set
                {
                    _integration = value;
                    // ExtraInfo1 follows the integration's Id, and a null integration stores 0, so
                    // 0 here means no integration was linked.
                    ExtraInfo1 = value != null ? (long)value.Id : 0L;
                }
            }

            /// <summary>
            /// Converts the specified message <paramref name="value"/> to
            /// the desired <paramref name="length"/> by truncating the message
            /// string so it meets the desired length and combines the truncated
            /// string with an ellipses.
            /// </summary>
            /// <param name="value"> The value to truncate. </param>
            /// <param name="length">
            /// The maximum length of the value to be returned with respect
            /// to the length of the ellipses.
            /// </param>
            /// <returns>
            /// The truncated value with any specified ellipses.
            /// </returns>
            protected static string Truncate(string value, int length)
            {
                // Ensure we have a non-null message for edge-case data migrations
                value = value ?? String.Empty;

                // If we don't need to truncate, return the value
                if (value.Length <= length)
                {
                    // A value that fits is returned whole. For example, a 150-character name with
                    // a limit of 150 gets no ellipsis.
                    return value;
                }

                // Convert the value to the desired length with an ellipses
                return String.Format("{0}...", value.Substring(0, length - 3));
            }
        }

        /// <summary>
        /// Logs the creation of an integration.
        /// </summary>
        public class IntegrationCreated : IntegrationConfigLogItem
        {
            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                get
                {
                    // Creation carries SchemaBase as well as UnityBase, which sets integration
                    // entries apart from the other Unity entries.
                    return Meldanix.Core.Audit.ConfigLogEvent.UnityBase
                        | Meldanix.Core.Audit.ConfigLogEvent.SchemaBase
                        | Meldanix.Core.Audit.ConfigLogEvent.Added;
                }
            }

            protected sealed override string FormatMessage()
            {
                // Only one name goes into this message, so it gets the whole 150-character budget.
                string integrationName = Truncate(
                    Integration != null ? Integration.Name : "<unknown>", 150);

                return Localization.Strings.GetString(
                    "STR_RC_UNITY_INTEGRATION_CREATED",
                    integrationName);
            }
        }

        /// <summary>
        /// Logs the change of an integration's name.
        /// </summary>
        public class IntegrationNameChanged : IntegrationConfigLogItem
        {
            /// <summary>
            /// Gets or sets the integration's old name for log purposes.
            /// </summary>
            public string OldName { get; set; }

            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                get
                {
                    return Meldanix.Core.Audit.ConfigLogEvent.UnityBase
                        | Meldanix.Core.Audit.ConfigLogEvent.SchemaBase
                        | Meldanix.Core.Audit.ConfigLogEvent.Changed;
                }
            }

            protected sealed override string FormatMessage()
            {
                // With two names in the message, each is held to 75 characters, which keeps the
                // total at 150. A null old name becomes "", not "<unknown>".
                string oldName = Truncate(OldName, 75);
                string integrationName = Truncate(
                    Integration != null ? Integration.Name : "<unknown>", 75);

                return Localization.Strings.GetString(
                    "STR_RC_UNITY_INTEGRATION_NAME_CHANGED",
                    oldName,
                    integrationName);
            }
        }

        /// <summary>
        /// Logs the change of an integration's status.
        /// </summary>
        public class IntegrationStatusChanged : IntegrationConfigLogItem
        {
            /// <summary>
            /// Gets or sets the integration's old status for log purposes.
            /// </summary>
            public Integration.Statuses OldStatus { get; set; }

            /// <summary>
            /// A status change uses the Added flag, unlike the other integration changes, which use
            /// Changed.
            /// </summary>
            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                get
                {
                    return Meldanix.Core.Audit.ConfigLogEvent.UnityBase
                        | Meldanix.Core.Audit.ConfigLogEvent.SchemaBase
                        | Meldanix.Core.Audit.ConfigLogEvent.Added;
                }
            }

            protected sealed override string FormatMessage()
            {
                string integrationName = Truncate(
                    Integration != null ? Integration.Name : "<unknown>", 75);
                // The status names come from the enum's ToString, so renaming an enum member
                // changes what later entries show.
                string oldStatus = Truncate(OldStatus.ToString(), 50);
                string newStatus = Truncate(
                    Integration != null ? Integration.Status.ToString() : "<unknown>", 50);

                return Localization.Strings.GetString(
                    "STR_RC_UNITY_INTEGRATION_STATUS_CHANGED",
                    integrationName,
                    oldStatus,
                    newStatus);
            }
        }

        /// <summary>
        /// Logs the change of an integration's owner.
        /// </summary>
        public class IntegrationOwnerChanged : IntegrationConfigLogItem
        {
            /// <summary>
            /// Gets or sets the integration's old owner for log purposes.
            /// </summary>
            public UserInfo OldOwner { get; set; }

            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                get
                {
                    return Meldanix.Core.Audit.ConfigLogEvent.UnityBase
                        | Meldanix.Core.Audit.ConfigLogEvent.SchemaBase
                        | Meldanix.Core.Audit.ConfigLogEvent.Changed;
                }
            }

            protected sealed override string FormatMessage()
            {
                // DisplayName is read without a null check, and a null result is turned into "" by
                // Truncate.
                string oldOwnerDisplayName = (OldOwner != null)
                    ? OldOwner.DisplayName
                    : "<unknown>";

                // The new owner comes from the integration itself, so the integration must already
                // hold the new owner when this message is built.
                string owner = (Integration != null && Integration.Owner != null)
                    ? Integration.Owner.DisplayName
                    : "<unknown>";

                string integrationName = Truncate(
                    Integration != null ? Integration.Name : "<unknown>",
                    75);

                string oldOwner = Truncate(oldOwnerDisplayName, 50);
                string newOwner = Truncate(owner, 50);

                return Localization.Strings.GetString(
                    "STR_RC_UNITY_INTEGRATION_OWNER_CHANGED",
                    integrationName,
                    oldOwner,
                    newOwner);
            }
        }

        /// <summary>
        /// Logs the change of an integration's identity name.
        /// </summary>
        public class IntegrationIdentityNameChanged : IntegrationConfigLogItem
        {
            /// <summary>
            /// Gets or sets the old identity name for the integration.
            /// </summary>
            public string OldIdentityName { get; set; }

            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                get
                {
                    return Meldanix.Core.Audit.ConfigLogEvent.UnityBase
                        | Meldanix.Core.Audit.ConfigLogEvent.SchemaBase
                        | Meldanix.Core.Audit.ConfigLogEvent.Changed;
                }
            }

            protected sealed override string FormatMessage()
            {
                string integrationName = Truncate(
                    Integration != null ? Integration.Name : "<unknown>", 75);

                // The old identity name is cut to 50 characters but the new one to 75, so the two
                // limits differ.
                string oldIdentityName = Truncate(OldIdentityName, 50);

                string newIdentityName = Truncate(
                    Integration != null ? Integration.IdentityName : "<unknown>", 75);

                return Localization.Strings.GetString(
                    "STR_RC_UNITY_INTEGRATION_IDENTITY_NAME_CHANGED",
                    integrationName,
                    oldIdentityName,
                    newIdentityName);
            }
        }
    }
}
