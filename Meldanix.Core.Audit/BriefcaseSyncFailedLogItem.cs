using System;
using System.Text;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Audit Transaction item for briefcase sync failures.
    /// </summary>
    public sealed class BriefcaseSyncFailedLogItem :
        StandardBriefcaseLogItem
    {
        #region Constructors

        /// <summary>
        /// Constructor for the BriefcaseSyncFailedLogItem class.
        /// </summary>
        /// <param name="session">The session object for session id.</param>
        /// <param name="fapp">The FieldApplication for FA info.</param>
        /// <param name="errorMessage">Error messages for failure recording.</param>
        /// <param name="exceptionStackTrace">Exception stack trace info.</param>
        public BriefcaseSyncFailedLogItem(Session session,
            AuditBriefcaseFieldApplication fapp,
            string errorMessage,
            string exceptionStackTrace)
                : base(session, fapp, TransactionLogEvent.BriefcaseSyncFailed)
        {
            // Either value may be null or empty; FormatMessage then leaves out that line.
            this.ErrorMessage = errorMessage;
            this.ExceptionStackTrace = exceptionStackTrace;
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets Error messages.
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Gets the Exception stack trace.
        /// </summary>
        public string ExceptionStackTrace { get; private set; }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Format the message to save in the audit log.
        /// </summary>
        /// <returns>The formatted string.</returns>
        protected override string FormatMessage()
        {
            // The base text is always present; the error and stack trace each go on a new line
            // only when non-empty.
            string message = Localization.Strings.GetString("STR_RC_SYNC_FAILED");

            if (!String.IsNullOrEmpty(this.ErrorMessage))
            {
                message += Environment.NewLine + this.ErrorMessage;
            }

            if (!String.IsNullOrEmpty(this.ExceptionStackTrace))
            {
                message += Environment.NewLine + this.ExceptionStackTrace;
            }
            return message;
        }
        #endregion Methods
    }
}
