/*
 * Sends one notification per recipient that a subclass supplies, using three abstract hooks for
 * recipients, subject and body. A recipient with no email address gets an internal mail message
 * addressed by user ID. A recipient with an address gets an email request placed on a queue.
 * Subject and body are built again for every recipient, and a failure for one recipient is logged
 * without stopping the rest.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;

using Meldanix.Core.Mail;
using Meldanix.Core.Distribution;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer.Notifications
{
    public abstract class ComplianceTestingNotificationBase
    {
        protected Session session;

        protected abstract List<UserInfo> BuildRecipients();
        protected abstract String BuildSubject();
        protected abstract String BuildBody();

        public ComplianceTestingNotificationBase(Session session)
        {
            this.session = session;
        }

        public virtual void Send()
        {
            foreach (UserInfo user in BuildRecipients())
            {
                try
                {
                    // An empty or missing address is what selects internal delivery, so users
                    // without an email address still get the message inside the system.
                    if (user.EmailAddress.IsNullOrEmpty())
                    {
                        ISendInternalMailMessage msg = InternalMailMessage.NewMessage(session);

                        msg.AddRecipient(RecipientType.User, user.ID);
                        msg.Subject = BuildSubject();
                        msg.Body = BuildBody();
                        msg.Send();

                    }
                    else // External Email
                    {
                        var recipients = new System.Collections.Specialized.StringCollection();
                        recipients.Add(user.EmailAddress);

                        EmailRequest request = new EmailRequest(Localization.Strings.GetString("STR_RC_ADMIN"),
                            recipients,
                            BuildSubject(),
                            BuildBody(),
                            null,
                            MailPriority.Normal);

                        // The email is queued through the session rather than sent at once, so
                        // this loop does not wait on mail delivery.
                        EmailRequest.Enqueue(session, request);

                    }
                }
                catch (Exception e)
                {
                    //log failures and continue
                    Logging.ErrorViewerWriter.Write(e);
                }
            }
        }
    }
}
