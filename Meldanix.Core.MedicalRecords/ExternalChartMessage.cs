using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using Meldanix.Core.Distribution;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Common.MedicalRecords;
using Meldanix.Logging;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// A message sent by e-mail as well as stored; it cannot be replied to.
    /// </summary>
    public class ExternalChartMessage : ChartMessage
    {
        /// <summary>
        /// Marked as an error to use so that instances always have a session and the External flag.
        /// </summary>
        [Obsolete("Do not use", true)]
        public ExternalChartMessage()
        {
        }

        public ExternalChartMessage(Session session) : base(session)
        {
            base.SetRoutingType(RoutingType.External);
        }

        public ExternalChartMessage(ChartMessage cm) : base(cm)
        {
        }

        private string _subject = string.Empty;
        /// <summary>
        /// Gets and sets the Subject of the Message for processing
        /// </summary>
        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        /// <summary>
        /// Sends Message.  The message is then written to the distribution queue
        /// for sending to the EMail recipient and record keeping purposes
        /// </summary>
        public override void Send()
        {
            // Errors from insert, enqueue or logging are written to the error log and then
            // rethrown. A failure after the insert leaves a stored message with no e-mail or log
            // entry.
            try
            {
                // DIRECTLY calling the base send rather than TEMPLATE METHOD pattern use of the base class like we normally do.
                base.Send();
                AddToDistributionList();
                LogSend(DeficiencyTransactionLogAction.ExternalMessageSent);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
                throw;
            }
        }

        public override void Reply(string text)
        {
            // Only Internal messages can be replied to, not External messages.
            throw new NotSupportedException();
        }

        public static ExternalChartMessageList GetSentMessages(Session session)
        {
            ChartMessageDataAccess messageDa = new ChartMessageDataAccess(session);
            // Only messages the current user sent that carry the External flag, each wrapped as an
            // ExternalChartMessage.
            return ExternalChartMessage.FilterExternal(messageDa.GetChartMessagesFromUser(session.User.ID));
        }

        private static ExternalChartMessageList FilterExternal(IEnumerable<ChartMessage> messages)
        {
            ExternalChartMessageList filtered = new ExternalChartMessageList();

            foreach (ChartMessage msg in messages)
            {
                if (msg.IsExternal)
                {
                    filtered.Add(new ExternalChartMessage(msg));
                }
            }

            return filtered;
        }

        /// <summary>
        /// Adds the e-mail to the distribution queue
        /// </summary>
        private void AddToDistributionList()
        {
            EmailRequest emailInfo = new EmailRequest("");
            // Requires the recipient to exist in the cached user info; otherwise this throws, and
            // Send catches it.
            emailInfo.AddRecipient(this.ToUserInfo.EmailAddress, EmailRecipientType.To);
            emailInfo.Subject = _subject;
            emailInfo.Body = Text;
            EmailRequest.Enqueue(this.Session, emailInfo);
        }
    }
}
