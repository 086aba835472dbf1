using System;

namespace Meldanix.Core.Distribution
{
    ///<summary>
    /// Error codes that can occur during email distribution
    ///</summary>
    static class DistributionErrorCodes
    {
        ///<summary>
        /// Invalid email request.
        ///</summary>
        public const string INVALIDREQUEST = "INVALID_REQ";

        ///<summary>
        /// Request had no recipients.
        ///</summary>
        public const string NORECIPS = "NO_RECIPS"; 

        ///<summary>
        /// There was an invalid recipient passed in the request.
        ///</summary>
        public const string INVALIDRECIP = "INVALID_RECIP";

        ///<summary>
        /// The attachment(s) for this request was invalid.
        ///</summary>
        public const string INVALIDATTACH = "INVALID_ATTACH";

        ///<summary>
        /// The datasource was not valid.
        ///</summary>
        public const string NODATASOURCE = "NODATASOURCE";

        ///<summary>
        /// There was no settings loaded on the email distribution service.
        ///</summary>
        public const string NOSETTINGS = "NOSETTINGS";

        ///<summary>
        /// An error occurred while trying to communicate with the mail server.
        ///</summary>
        public const string MAILSERVERERROR = "MAILSERVERERROR";

        ///<summary>
        /// Too many datasources are attempting to connect to the email server.
        ///</summary>
        public const string TOOMANYDATASOURCES = "TOOMANYDATASOURCES";

        ///<summary>
        /// Unrecoverable error reported by SMTP server.
        ///</summary>
        public const string FATALSMTPSERVERERROR = "FATALSMTPSERVERERROR";
    }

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
    /// The current status of the email distribution service. The
    /// data is simply a set of counters indicating the number of
    /// distribution requests that are in the specified status.
    ///</summary>
    public class ServiceStatus
    {
        ///<summary>
        /// Count of the number of requests that are in an
        /// in-progress status.
        ///</summary>
        public long ProcessCount { get; set; } = 0;
        
        ///<summary>
        /// Count of the number of requests that are in a
        /// queued status.
        ///</summary>
        public long QueueCount { get; set; } = 0;
        
        ///<summary>
        /// Count of the number of requests that are complete and
        /// successful in processing.
        ///</summary>
        public long CompleteCountSuccess { get; set; } = 0;
        
        ///<summary>
        /// Count of the number of requests that are complete but
        /// failed in processing.
        ///</summary>
        public long CompleteCountError { get; set; } = 0;

        /// <summary>
        /// Timestamp when the email distribution service started in UTC.
        /// </summary>
        public DateTime ServiceStartTimeUTC { get; set; }
    }

    ///<summary>
    /// Flags defining how attachments are processed.
    ///</summary>
    [Flags]
    public enum EmailRequestFlags : long
    {
        ///<summary>
        /// The attachments specified for the request are to be used by
        /// the UPOP client
        ///</summary>
        UPopAttachments = 0x00000001,

        ///<summary>
        /// The attachment specified for the request is to be used by the work
        /// UPOP client
        ///</summary>
        WorkflowUPopAttachments = 0x00000002,

        ///<summary>
        /// Indicate that this is an email distribution package secure request.  This flag
        /// is used internally to indicate the type of attachment held in the raw attachments.
        ///</summary>
        SecurePackage = 0x00000004,

        ///<summary>
        /// Tell the service to use the OB14 tables instead of the OB20 tables
        ///</summary>
        UsesOB14DatabaseTables = 0x00000008,

        ///<summary>
        /// Tells the service to use the temporary cache table to generate the HTML
        /// and plain text versions of the message
        ///</summary>
        UseTemporaryCacheTable = 0x00000010,

        ///<summary>
        /// Tells the service that this is a test configuration.  The service will then
        /// set the TestConfigCacheID that was given to it and DTS will look for it in 'options'
        /// when trying to create the mail
        ///</summary>
        TestConfigEmailMessage = 0x00000020,

        ///<summary>
        /// Tells the service that this is an archive email.  The recipient and text that will be in the
        /// generated message will be different that will be sent to the recipients.
        ///</summary>
        ArchiveNotification = 0x00000040,
        
        ///<summary>
        /// Tells the service that this is an archive email with multiple document attachments on behalf of a user
        ///</summary>
        ArchiveAttachments = 0x00000080,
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
