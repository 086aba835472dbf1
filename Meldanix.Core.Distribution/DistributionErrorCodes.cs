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
}
