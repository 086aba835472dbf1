using System;
using Meldanix.Core.Applications.Marketplace.Notifier;
using Meldanix.Core.Notifications;
using Meldanix.Common.Core.Reinsurance;
using System.Collections.Generic;
using System.Net.Mail;
using Meldanix.Core.Distribution;
using System.Collections.Specialized;

namespace Meldanix.Core.Applications.Marketplace
{
    /// <summary>
    /// Defines functions for working with Notifications through the Marketplace interface
    /// </summary>
    public class Notifications
    {
        private Session _session;

        public Notifications(Session session)
        {
            this._session = session;
        }

        /// <summary>
        /// Creates a notification record from the given parameters and returns the newly created NotificationListNum
        /// </summary>
        /// <param name="name">The Notification Name</param>
        /// <param name="subject">The Notification Subject</param>
        /// <param name="message">A formatted Notification Message with replacement strings</param>
        /// <returns>Notification ID</returns>
        public long CreateNotification(string name, string subject, string message)
        {
            NotificationsDataAccess notificationsDataAccess = new NotificationsDataAccess(_session.DataSourceName);
            return notificationsDataAccess.CreateNotification(name, subject, message);
        }

        /// <summary>
        /// Update an existing notification
        /// </summary>
        /// <param name="ID">The Notification Primary Key</param>
        /// <param name="name">The Notification Name</param>
        /// <param name="subject">The Notification Subject</param>
        /// <param name="message">A formatted Notifcation Message</param>
        public void UpdateNotification(long ID, string name, string subject, string message)
        {
            NotificationsDataAccess notificationsDataAccess = new NotificationsDataAccess(_session.DataSourceName);
            notificationsDataAccess.UpdateNotification(ID, name, subject, message);
        }

        /// <summary>
        /// Gets all Marketplace Notifications
        /// </summary>
        /// <returns>NotificationList</returns>
        public NotificationList GetNotifications()
        {
            NotificationsDataAccess notificationsDataAccess = new NotificationsDataAccess(this._session.DataSourceName);

            return notificationsDataAccess.GetNotifications();
        }

        /// <summary>
        /// Sends an email through the distribution service
        /// </summary>
        /// <param name="sender">An email, usually of the current user NOT A CONTACT</param>
        /// <param name="recipients">A sequence of emails to send to</param>
        /// <param name="itemnums">A sequence of itemnums to send as attachments</param>
        /// <param name="subject">String representing the message's Subject</param>
        /// <param name="message">String representing the message Body</param>
        public void SendEmail(string sender, IEnumerable<string> recipients, IEnumerable<long> itemnums, string subject, string message)
        {
            // Recipients, sender, body and subject start empty and are filled below.
            EmailRequest request = new EmailRequest("", (StringCollection)null, "", "", null, MailPriority.Normal);

            foreach (var itemnum in itemnums)
            {
                // Item numbers of zero or less are skipped instead of being attached.
                if (itemnum > 0)
                    request.AddAttachment(itemnum);
            }

            foreach (var recipient in recipients)
                request.AddRecipient(recipient, EmailRecipientType.To);

            request.Sender = sender;
            request.Body = message;
            request.Subject = subject;

            // A failed enqueue throws, so the caller never gets a silent non-delivery.
            if(!EmailRequest.Enqueue(this._session, request))
                throw new Exception();
        }

        /// <summary>
        /// The result of TryReplaceTokens is ignored here, so subject and message may be whatever
        /// the base leaves after a failed replacement.
        /// </summary>
        public ParsedNotification GetParsedNotification(long bidnum, MkplNotificationType type)
        {
            Common.Guard.VerifyArgumentGreaterThanZero(bidnum, "bidnum");
            var bid = Bid.FromID(_session, bidnum);
            var notifier = new MarketplaceNotifier(bid, _session, type);
            string subject; string message;
            notifier.TryReplaceTokens(notifier.Notification, out subject, out message);
            return new ParsedNotification { Message = message, Subject = subject };
        }

        /// <summary>
        /// Pairs whose token replacement fails are dropped, so the result can hold fewer entries
        /// than the input.
        /// </summary>
        public IEnumerable<ParsedNotification> GetParsedNotifications(List<Tuple<long, MkplNotificationType>> bidsAndTypes)
        {
            List<ParsedNotification> ret = new List<ParsedNotification>();

            foreach (var bidAndType in bidsAndTypes)
            {
                // Unlike GetParsedNotification, the bid number is not checked here before loading.
                var bid = Bid.FromID(_session, bidAndType.Item1);
                var type = bidAndType.Item2;
                var notifier = new MarketplaceNotifier(bid, _session, type);
                string subject; string message;
                if(notifier.TryReplaceTokens(notifier.Notification, out subject, out message))
                {
                    ret.Add(new ParsedNotification
                    {
                        BidNum = bidAndType.Item1,
                        Message = message,
                        Subject = subject,
                        Type = type
                    });
                }
            }

            return ret;
        }

        public Dictionary<string, Dictionary<string, string>> GetTokenDisplayList()
        {
            // The token list is built once and cached statically for every session.
            return MarketplaceNotifier.getDisplayTokenList(_session);
        }
    }
}
