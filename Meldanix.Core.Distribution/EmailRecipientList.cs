/*
 * Holds the recipients of one email request, either built from the older single-string recipient
 * form or filled by callers, and can return a new list limited to one recipient type. Building
 * from a string keeps every address that parses and logs a warning for each one that does not, so
 * one bad address does not fail the whole list.
 */
using System;
using Meldanix.Data.Legacy;
using Meldanix.Logging;

namespace Meldanix.Core.Distribution
{
	/// <summary>
	/// Container holding email recipients
	/// </summary>
	public class EmailRecipientList : DataObjectList<EmailRecipient>
	{
        /// <summary>
        /// Constructor
        /// </summary>
        public EmailRecipientList()
            : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public EmailRecipientList(String oldStyleRecipientList, EmailRecipientType type = EmailRecipientType.To)
            : base()
        {
            foreach (String sRecip in EmailRequest.SplitStringByDelimitter(oldStyleRecipientList))
            {
                // Blank or whitespace-only pieces are skipped without a warning.
                if (sRecip.Trim().Length > 0)
                {
                    EmailRecipient mAddress = null;
                    try
                    {
                        // The constructor validates the address and splits it into display name,
                        // user and domain, throwing InvalidRecipientException when it is longer
                        // than 320 characters or malformed.
                        mAddress = new EmailRecipient(sRecip, type);
                    }
                    catch (InvalidRecipientException mIRex)
                    {
                        // The bad address is dropped, and mAddress stays null so the check below
                        // skips it.
                        DiagnosticsLogger.WriteWarning(mIRex.Message);
                    }
                    if (mAddress != null)
                    {
                        this.Add(mAddress);
                    }
                }
            }
        }

        #region Public Methods
        /// <summary>
        /// Gets the recipients filtered by the specified recipient type
        /// </summary>
        /// <param name="type">recipient type</param>
        /// <returns>recipient list of the requested type</returns>
        public EmailRecipientList GetRecipientsByType(EmailRecipientType type)
        {
            // Returns a new list and leaves this one unchanged; it is empty when no recipient has
            // the requested type.
            EmailRecipientList recipients = new EmailRecipientList();
            foreach (EmailRecipient recipient in this)
            {
                if (recipient.RecipientType == type)
                {
                    recipients.Add(recipient);
                }
            }
            return recipients;
        }
        #endregion
	}
}
