using System;

namespace Meldanix.Core.Distribution
{
    ///<summary>
    /// Settings for the email distribution service.
    ///</summary>
    public class DistributionServiceSettings
    {
        ///<summary>
        /// Flags for the distribution service
        ///</summary>
        public DistributionServiceFlags Flags { get; set; }
        ///<summary>
        /// Name of the mail server
        ///</summary>
        public string Server { get; set; }
        ///<summary>
        /// Port to connect to on the mail server
        ///</summary>
        public int Port { get; set; }
        ///<summary>
        /// Authentication settings
        ///</summary>
        public string UserName { get; set; }
        ///<summary>
        /// Authentication - Password field
        ///</summary>
        public string Password { get; set; }
        ///<summary>
        /// Authentication - domain field
        ///</summary>
        public string Domain { get; set; }
        ///<summary>
        /// Connection timeout
        ///</summary>
        public int Timeout { get; set; }
        ///<summary>
        /// Fax server to connect to
        ///</summary>
        public string FaxServer { get; set; }
        ///<summary>
        /// Fax service port
        ///</summary>
        public int FaxPort { get; set; }
        ///<summary>
        /// Fax service username
        ///</summary>
        public string FaxUserName { get; set; }
        ///<summary>
        /// Fax service password
        ///</summary>
        public string FaxPassword { get; set; }
        ///<summary>
        /// Fax service domain
        ///</summary>
        public string FaxDomain { get; set; }
        ///<summary>
        /// Fax service connection timeout
        ///</summary>
        public int FaxTimeout { get; set; }
        /// <summary>
        /// How frequently the email distribution service checks for emails
        /// to be sent.
        /// </summary>
        public int PollingFrequency { get; set; }
        /// <summary>
        /// Type of server the email distribution has been configured to use.
        /// </summary>
        public ServerType ServerType { get; set; }
    }

    ///<summary>
    /// Contains the settings used when sending an email.
    ///</summary>
    public class EmailDistributionInfo
    {
        ///<summary>
        /// This is the IP address from which the request originated.
        ///</summary>
        public string OriginatingAddress { get; set; }
        ///<summary>
        /// Identifies the machine from which the request originated.
        ///</summary>
        public string OriginatingMachine { get; set; }
        ///<summary>
        /// This is the value of the "from" field indicated on the
        /// email.
        ///</summary>
        public string From { get; set; }
        ///<summary>
        /// Contains addresses in the to field separated by valid delimiter (comma).
        ///</summary>
        public string To { get; set; }
        ///<summary>
        /// Contains email addresses in the cc field separated by valid delimiter (comma).
        ///</summary>
        public string CC { get; set; }
        ///<summary>
        /// Contains email addresses in the bcc field separated by valid delimiter (comma).
        ///</summary>
        public string BCC { get; set; }
        ///<summary>
        /// Contains email addresses in the reply to field separated by valid delimiter (comma).
        ///</summary>
        public string ReplyTo { get; set; }
        ///<summary>
        /// The subject as it will be displayed in the email.
        ///</summary>
        public string Subject { get; set; }
        ///<summary>
        /// The actual email text.
        ///</summary>
        public string MessageText { get; set; }
        ///<summary>
        /// Flags for the email message.
        ///</summary>
        public EmailRequestFlags EmailFlags { get; set; }
    }

    ///<summary>
    /// Contains information available at the time of the distribution request.
    ///</summary>
    public class DistributionInfo
    {
        ///<summary>
        /// DataSource distributing from.
        ///</summary>
        public string DataSource { get; set; }
        ///<summary>
        /// Current status of the distribution request.
        ///</summary>
        public RequestStatus Status { get; set; }
        ///<summary>
        /// Unique identifier given at the time of request creation.
        ///</summary>
        public long RequestID { get; set; }
        ///<summary>
        /// Date & time of the last update using UTC.
        ///</summary>
        public DateTime UpdateDateUtc { get; set; }
        ///<summary>
        /// Error code if the request terminated with an error.
        ///</summary>
        public string ErrorCode { get; set; }
        ///<summary>
        /// Type of distribution request.
        ///</summary>
        public RequestType Type { get; set; }
        /// <summary>
        /// If the distribution request was an EMail request this structure will
        /// contain the EMail specific data.
        /// </summary>
        public EmailDistributionInfo EmailInfo { get; set; }
        /// <summary>
        /// If the distribution request was a Fax request this structure will
        /// contain the Fax specific data.
        /// </summary>
        public object FaxInfo { get; set; }
        /// <summary>
        /// If the distribution request was an Outlook Meeting request this structure will
        /// contain the Outlook meeting specific data.
        /// </summary>
        public object MeetingInfo { get; set; }
    }
}
