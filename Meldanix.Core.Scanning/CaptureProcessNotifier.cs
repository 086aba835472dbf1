/*
 * Resolves who should receive a capture notification and fills in its subject and message text.
 * The constructor checks and stores the session and capture notification, adds the notification's
 * own address as an external recipient, and sets the capture-plugin scope. AddRecipientsToNotifier
 * passes each configured recipient to a dispatcher that expands user groups, single users, roles
 * or plain email addresses into internal and external recipients, logging a warning and skipping
 * any entry it cannot resolve. PopulateTokenMap takes its map from the capture notification, and
 * TryReplaceTokens then fills in the subject and, depending on the notification type, either the
 * plain or the formatted message.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Notifications;
using Meldanix.Logging;
using Meldanix.Types;
using System;
using System.Net.Mail;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Notifications;


namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// The base notifier object for capture notifications e.g. Document Issue, Batch Ready
    /// </summary>
    public class CaptureProcessNotifier : NotifierBase 
    {
        /// <summary>
        /// Assigned only in the constructor. Every recipient lookup uses its DataSourceName, as
        /// does formatted-message replacement.
        /// </summary>
        private Session _session = null;
        /// <summary>
        /// Supplies both the constructor's direct recipient address and the token map.
        /// </summary>
        private ICaptureNotification _captureNotification = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session"></param>
        /// <param name="captureNotification"></param>
        public CaptureProcessNotifier(Session session, ICaptureNotification captureNotification)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session);
            Meldanix.Common.Guard.VerifyArgumentNotNull(captureNotification);

            _session = session;
            _captureNotification = captureNotification;

            // A blank or whitespace-only address is ignored. This call passes no To/Cc/Bcc choice,
            // unlike the per-recipient calls below.
            if (!string.IsNullOrWhiteSpace(_captureNotification.RecipientEmailAddress))
                this.AddExternalRecipient(_captureNotification.RecipientEmailAddress);

            //set the process level for capture plugins.
            this.ProcessScope = NotificationProcessScope.CapturePlugins;
        }

        /// <summary>
        /// Get the values for all mapped keywords defined in the notification.
        /// Always returns null for capture notifications.
        /// </summary>
        /// <param name="notification"></param>
        /// <returns></returns>
        public override KeywordRecordList GetMappedKeywords(Notification notification)
        {
            return null;
        }

        /// <summary>
        /// Determines what kind of recipient we have and calls the appropriate method to process them.
        /// </summary>
        /// <param name="recipient"></param>
        private void AddRecipientToNotifier(Recipient recipient)
        {
            // Null entries in the recipient list are skipped silently rather than logged.
            if (recipient == null) { return; }
            // Each resolvable type goes to its own helper; those helpers log and return rather
            // than throw when lookups fail.
            switch (recipient.Type)
            {
                // UserGroup
                case RecipientType.UserGroup:
                    this.AddUserGroupMembersToRecipientsList(recipient);
                    break;
                // UserID
                case RecipientType.User:
                    this.AddUserToRecipientsList(recipient);
                    break;
                // email
                case RecipientType.Email:
                    this.AddEmailAddressToRecipientsList(recipient);
                    break;
                // Role
                case RecipientType.OnBaseRole:
                    this.AddRoleMembersToRecipientsList(recipient);
                    break;
                // NA
                case RecipientType.OSCarrierRole:
                // These types, and any value not listed, add no recipient.
                case RecipientType.None:
                case RecipientType.OASRole:
                default:
                    break;
            }
        }

        private void AddUserGroupMembersToRecipientsList(Recipient recipient)
        {
            // Masks Flags down to just the Internal and External bits, so any other bits set on
            // the recipient don't affect the equality checks below. For example, Internal plus an
            // unrelated bit becomes plain Internal.
            var recipientFlags = (RecipientFlags)(recipient.Flags & (long)(RecipientFlags.Internal | RecipientFlags.External));
            var groups = UserGroup.GetUserGroups(_session.DataSourceName);
            if (groups == null)
            {
                DiagnosticsLogger.WriteWarning(String.Format("Notification {0}: The user group list could not be retrieved.", recipient.NotiID));
                return;
            }

            // The group is looked up by Usergroupnum. A missing group ends processing for this
            // recipient only.
            UserGroup group = groups.Find(recipient.Usergroupnum); 
            if (group == null)
            {
                DiagnosticsLogger.WriteWarning(String.Format("Notification {0}: User Group Id {1} is not valid.", recipient.NotiID, recipient.Usergroupnum));
                return;
            }

            var users = group.GetUsersInfo(_session);
            if (users == null || !users.HasItems())
            {
                DiagnosticsLogger.WriteWarning(String.Format("Notification {0}: User Group Id {1} has no members.", recipient.NotiID, recipient.Usergroupnum));
                return;
            }

            // Each member is handled on its own, so one deleted or address-less user doesn't stop
            // the others.
            foreach (UserInfo user in users)
            {
                if (user.IsDeleted)
                {
                    DiagnosticsLogger.WriteWarning(String.Format("Notification {0}: User Id {1} is deleted.", recipient.NotiID, user.ID));
                    continue;
                }

                // For groups, a recipient with neither flag set (None) is treated as internal.
                if (recipientFlags == RecipientFlags.Internal 
                    || recipientFlags == (RecipientFlags.Internal | RecipientFlags.External) 
                    || recipientFlags == RecipientFlags.None)
                {
                    this.AddInternalRecipient(user);
                }

                if (recipientFlags == RecipientFlags.External 
                    || recipientFlags == (RecipientFlags.Internal | RecipientFlags.External))
                {
                    // A user with both flags who has no address has already been added internally.
                    // The continue only skips the external part for this user.
                    if (string.IsNullOrWhiteSpace(user.EmailAddress))
                    {
                        DiagnosticsLogger.WriteWarning(String.Format("Notification {0}: User {1} '{2}' has no email address configured.", recipient.NotiID, user.ID, user.Name));
                        continue;
                    }

                    this.AddExternalRecipient(user.EmailAddress, recipient.ToCcOrBcc);
                }
            }
        }

        private void AddUserToRecipientsList(Recipient recipient)
        {
            var recipientFlags = (RecipientFlags)(recipient.Flags & (long)(RecipientFlags.Internal | RecipientFlags.External));
            // Looks the user up in the cached user info for the session's data source, not through
            // a fresh query.
            var user = CachedUserInfoProvider.GetCachedUserInfo(_session.DataSourceName).Find(recipient.Usernum); 
            if (user == null)
            {
                DiagnosticsLogger.WriteWarning(String.Format("Notification {0}: User Id {1} could not be retrieved.", recipient.NotiID, recipient.Usernum));
                return;
            }

            if (user.IsDeleted)
            {
                DiagnosticsLogger.WriteWarning(String.Format("Notification {0}: User Id {1} is deleted.", recipient.NotiID, user.ID));
                return;
            }

            // As with groups, None falls back to an internal-only recipient.
            if (recipientFlags == RecipientFlags.Internal 
                || recipientFlags == (RecipientFlags.Internal | RecipientFlags.External) 
                || recipientFlags == RecipientFlags.None)
            {
                this.AddInternalRecipient(user);
            }

            if (recipientFlags == RecipientFlags.External 
                || recipientFlags == (RecipientFlags.Internal | RecipientFlags.External))
            {
                if (string.IsNullOrWhiteSpace(user.EmailAddress))
                {
                    DiagnosticsLogger.WriteWarning(String.Format("Notification {0}: User {1} '{2}' has no email address defined.", recipient.NotiID, user.ID, user.Name));
                    // Ends the method, but any internal recipient added above stays added.
                    return;
                }

                this.AddExternalRecipient(user.EmailAddress, recipient.ToCcOrBcc);
            }
        }

        private void AddEmailAddressToRecipientsList(Recipient recipient)
        {
            if (string.IsNullOrWhiteSpace(recipient.Email))
            {
                // The warning identifies the recipient by Usernum, since there is no address to
                // show.
                DiagnosticsLogger.WriteWarning(String.Format("Notification {0}: Recipient {1} has no email address defined.", recipient.NotiID, recipient.Usernum));
                return;
            }

            this.AddExternalRecipient(recipient.Email, recipient.ToCcOrBcc);
        }

        private void AddRoleMembersToRecipientsList(Recipient recipient)
        {
            var recipientFlags = (RecipientFlags)(recipient.Flags & (long)(RecipientFlags.Internal | RecipientFlags.External));
            // Role recipients reuse the Usergroupnum field as the role ID.
            var role = Role.FromID(_session.DataSourceName, recipient.Usergroupnum);
            if (role == null)
            {
                DiagnosticsLogger.WriteWarning(String.Format("Notification {0}: Role Id {1} is invalid.", recipient.NotiID, recipient.Usergroupnum));
                return;
            }

            // Unlike the group path, there is no null or empty check on the member list here.
            foreach (UserInfo user in role.GetUsersInfo())
            {
                if (user.IsDeleted)
                {
                    DiagnosticsLogger.WriteWarning(String.Format("Notification {0}: User Id {1} is deleted.", recipient.NotiID, user.ID));
                    continue;
                }

                // Unlike groups and users, a role recipient with neither flag set (None) adds
                // nobody, either internally or externally.
                if (recipientFlags == RecipientFlags.Internal
                    || recipientFlags == (RecipientFlags.Internal | RecipientFlags.External))
                {
                    this.AddInternalRecipient(user);
                }

                if (recipientFlags == RecipientFlags.External
                    || recipientFlags == (RecipientFlags.Internal | RecipientFlags.External))
                {
                    // Only the external part is skipped for this member; an internal add above has
                    // already happened.
                    if (string.IsNullOrWhiteSpace(user.EmailAddress))
                    {
                        DiagnosticsLogger.WriteWarning(String.Format("Notification {0}: User {1} '{2}' has no email address defined.", recipient.NotiID, user.ID, user.Name));
                        continue;
                    }

                    this.AddExternalRecipient(user.EmailAddress, recipient.ToCcOrBcc);
                }
            }
        }       


        /// <summary>
        /// Populates the internal token map with "tokens" based on the notification type.
        /// </summary>
        /// <returns>True, if we successfully populated the map; otherwise, false.</returns>
        ///
        public override bool PopulateTokenMap()
        {           

            // Replaces any existing map with whatever the capture notification builds. A null
            // result makes this method report failure.
            this.TokenMap = _captureNotification.PopulateTokenMap();

            return TokenMap != null;
        }

        /// <summary>
        /// do a token replacement for subject and message
        /// </summary>
        /// <param name="notification"></param>
        /// <param name="subject"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public override bool TryReplaceTokens(Notification notification, out string subject, out string message)
        {
            // Both out values are set before the null check, so a caller always gets empty strings
            // rather than unassigned values when it is handed no notification.
            subject = string.Empty;
            message = string.Empty;

            if (notification == null)
                return false;

            //do replacment of tokens for Subject.
            bool success = false;
            success = this.TryReplaceTokens(notification.Subject, out subject);

            // HTML notifications go through the formatted-message path, which also needs the
            // stored session. All other types use plain token replacement on MessageText.
            if (notification.NotiType == NotificationType.Html)
            {
                // Message is Formatted Message, use an alternate replacement method
                success = this.ReplaceFormattedMsgTokens(_session, notification, out message);
            }
            else
                success = this.TryReplaceTokens(notification.MessageText, out message);

            return success;
        }        
               

        /// <summary>
        /// Add group, users & internal email addresses to Notifier
        /// </summary>
        /// <param name="session"></param>
        /// <param name="recipients"></param>
        public override void AddRecipientsToNotifier(Session session, RecipientList recipients)
        {
            // The session argument is only checked for null. Every lookup in the helpers uses the
            // session given to the constructor.
            if (session == null || recipients == null)
                return;

            foreach (Recipient recipient in recipients)
            {
                // Each recipient is dispatched on its own and may add zero, one or many
                // recipients.
                this.AddRecipientToNotifier(recipient);
            }
        }
    }
}
