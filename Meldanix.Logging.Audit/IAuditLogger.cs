using System;

namespace Meldanix.Logging.Audit
{
    /// <summary>
    /// Writes audit messages at a fixed severity and lets callers hook creation, saving and write
    /// errors.
    /// </summary>
    public interface IAuditLogger : IDisposable
    {
        /// <summary>
        /// Callback which will be invoked when rebuilding the message if a PopulateAuditMessage function is specified.
        /// </summary>
        Action<AuditMessage> SaveMessage { get; set; }

        /// <summary>
        /// Callback which will be invoked when initializing an AuditMessage from a called context.
        /// </summary>
        Action<AuditMessage, object> PopulateAuditMessage { get; set; }

        /// <summary>
        /// Callback for a message that could not be written.
        /// </summary>
        Action<AuditMessage> OnWriteError { get; set; }

        /// <summary>
        /// Creates Audit Message.
        /// </summary>
        AuditMessage CreateAuditMessage(object context);

        /// <summary>
        /// Writes the message with the matching AuditSeverity, one method for each of Success,
        /// Warning and Failure.
        /// </summary>
        void WriteSuccess(AuditMessage message);
        void WriteWarning(AuditMessage message);
        void WriteFailure(AuditMessage message);
    }
}
