namespace Meldanix.Core.Distribution
{
    /// <summary>
    /// Contains information about the status of the email that was sent to the 
    /// specified target.
    /// </summary>
    public class EmailRecipientStatusInformation
    {
        /// <summary>
        /// An immutable pairing of an address and its send result. Both values are set only by the
        /// constructor.
        /// </summary>
        private RecipientStatus _status;
        private string _emailAddress;

        /// <summary>
        /// Constructor
        /// </summary>
        public EmailRecipientStatusInformation(string emailAddress, RecipientStatus status)
        {
            this._emailAddress = emailAddress;
            this._status = status;
        }

        /// <summary>
        /// The email address of the message.
        /// </summary>
        public string EmailAddress
        {
            get { return this._emailAddress; }
        }

        /// <summary>
        /// Gets the RecipientStatus of the email's EmailRecipient.
        /// </summary>
        public RecipientStatus Status
        {
            get { return this._status; }
        }
    }
}
