using System;
using System.Data;
using System.Net.Mail;
using Meldanix.Core.Distribution.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using FenteLor;

namespace Meldanix.Core.Distribution
{
	/// <summary>
	/// Container for information about an email recipient
	/// </summary>
	public class EmailRecipient : DataObjectContainer<emailqueuerecip>
	{
        #region ctors
        /// <summary>
        /// Constructor
        /// </summary>
        public EmailRecipient()
			: base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public EmailRecipient(String emailAddress, EmailRecipientType type = EmailRecipientType.To)
			: this()
		{
			// Validation also fills in the display name, user part and domain from the parsed
			// address. An invalid address throws InvalidRecipientException.
			this.Validate(emailAddress);
			this.RecipientType = type;
		}
        #endregion

        /// <summary>
        /// Gets or sets the id of the email recipient.
		/// </summary>
		public Int64 ID
		{
			get { return dataObject.emailqueuerecnum; }
			set { dataObject.emailqueuerecnum = value; }
        }

        /// <summary>
        /// Gets or sets the id of the email request
        /// </summary>
        public Int64 RequestId
        {
            get { return dataObject.distrequestnum; }
            set { dataObject.distrequestnum = value; }
        }

        /// <summary>
        /// Gets or sets the email recipient type.
        /// </summary>
        public EmailRecipientType RecipientType
        {
            get { return (EmailRecipientType)dataObject.recipienttype; }
            set { dataObject.recipienttype = (Int64)value; }
        }

        /// <summary>
        /// Gets or sets the sequence id of the recipient.
		/// </summary>
		public Int64 SequenceID
		{
			get { return dataObject.sequenceid; }
			set { dataObject.sequenceid = value; }
        }

        /// <summary>
        /// Gets or sets the recipients display name
        /// </summary>
        public String DisplayName
        {
            get { return dataObject.emaildisplayname; }
            set { dataObject.emaildisplayname = value; }
        }

        /// <summary>
        /// Gets or sets the recipients email address user part
        /// </summary>
        public String UserNamePartOfEmailAddress
        {
            get { return dataObject.emailuserpart; }
            set { dataObject.emailuserpart = value; }
        }

        /// <summary>
        /// Gets or sets the recipients email address domain
        /// </summary>
        public String EmailAddressDomain
        {
            get { return dataObject.domain; }
            set { dataObject.domain = value; }
        }

        /// <summary>
        /// Gets or sets the flags field of the recipient.
        /// </summary>
        public Int64 Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        /// <summary>
        /// Gets or sets the recipient's status
        /// </summary>
        public RecipientStatus Status
        {
            get { return (RecipientStatus)dataObject.status; }
            set { dataObject.status = (Int64)value; }
        }

        /// <summary>
        /// Gets a normalized email address. This will be the &lt;user@domain&gt; portion.
        /// </summary>
        public String GetNormalizedEmailAddress()
        {
            return String.Format("<{0}@{1}>",UserNamePartOfEmailAddress, EmailAddressDomain);
        }

        /// <summary>
        /// Gets an assembleded email address. This will be display and email address
        /// as one string.
        /// </summary>
        public String GetAssembledEmailAddress()
        {
            if(StringUtils.IsNotNullOrEmpty(DisplayName))
            {
                // With a display name set, the result looks like "Name" <user@domain>. With no
                // display name, it is the bracketed form <user@domain>.
                return String.Format("\"{0}\" <{1}@{2}>", DisplayName, UserNamePartOfEmailAddress, EmailAddressDomain);
            }
            else
            {
                return GetNormalizedEmailAddress();
            }
        }

        /// <summary>
        /// Gets an email address. This will be user@domain.
        /// </summary>
        public String GetEmailAddress()
        {
            return String.Format("{0}@{1}",UserNamePartOfEmailAddress, EmailAddressDomain);
        }

        #region Static Methods
		/// <summary>
		/// Gets the recipients for a specified email request.
		/// </summary>
		public static EmailRecipientList GetRecipients(string dataSource, long requestid)
		{
            return DistributionDataAccessRegistry.Instance.GetService().Create(dataSource).GetRecipientsForEmailRequest(requestid);
		}

        /// <summary>
        /// Gets the recipients that have not been attemped to sent yet for a specified email request.
        /// </summary>
        public static EmailRecipientList GetPendingToSendRecipients(string dataSource, long requestid)
        {
            return DistributionDataAccessRegistry.Instance.GetService().Create(dataSource).GetPendingToSendRecipientsForEmailRequest(requestid);
        }

		/// <summary>
        /// Store email recipient.
		/// </summary>
        /// <param name="dataSourceName">the datasourcename</param>
		/// <param name="recipient">the recipient object</param>
		public static void StoreEmailRecipent(string dataSourceName, EmailRecipient recipient)
		{
            DistributionDataAccessRegistry.Instance.GetService().Create(dataSourceName).StoreEmailRecipient(recipient);
        }

        /// <summary>
        /// A null address passes this check; the MailAddress parse below then rejects it.
        /// </summary>
        internal static bool IsValidEmailLength(string emailAddress)
        {
            // 320 is a known max length of an email addess
            return !(emailAddress?.Length > 320);
        }
        #endregion
        #region Privates
        private void Validate(string email)
        {
            if (!IsValidEmailLength(email))
            {
                throw new InvalidRecipientException("The email address provided for the recipient is too long");
            }

            MailAddress mAddress = null;
            try
            {
                // Exception order matters: ArgumentNullException derives from ArgumentException,
                // so it must be caught first to get the null-specific message.
                mAddress = new MailAddress(email);
            }
            catch (FormatException)
            {
                throw new InvalidRecipientException(Strings.GetString("STR_DISTRIBUTIONSERVICE_INVALID_EMAIL_FORMAT", email));
            }
            catch (ArgumentNullException)
            {
                throw new InvalidRecipientException(Strings.GetString("STR_DISTRUBUTIONSERVICE_NULL_ADDRESS", email));
            }
            catch (ArgumentException)
            {
                throw new InvalidRecipientException(Strings.GetString("STR_DISTRUBUTIONSERVICE_EMPTY_ADDRESS", email));
            }

            DisplayName = mAddress.DisplayName;
            UserNamePartOfEmailAddress = mAddress.User;
            EmailAddressDomain = mAddress.Host;
        }

        /// <summary>
        /// Returns the text between the first chStart and the next chEnd after it, or null if
        /// either is missing. When remove is true, both delimiters and the text between them are
        /// cut from source, and the rest is trimmed.
        /// </summary>
        private String getBetween(ref String source, Char chStart, Char chEnd, bool remove)
        {
            Int32 mStart = -1, mEnd = -1;
            mStart = source.IndexOf(chStart);

            if (mStart != -1)
            {
                mEnd = source.IndexOf(chEnd, mStart + 1);

                if (mEnd != -1)
                {
                    String mRetVal = source.Substring(mStart + 1, mEnd - mStart - 1);
                    if (remove)
                    {
                        source = source.Remove(mStart, mEnd - mStart + 1).Trim();
                    }
                    return mRetVal;
                }
            }

            return null;
        }
        #endregion
    }
}
