using Meldanix;

namespace Meldanix.Core.MedicalRecords.Scheduler
{
    /// <summary>
    /// Provides an interface to generate a session for use in
    /// document attachment
    /// </summary>
    internal interface IAttachmentSession
    {
        /// <summary>
        /// Opens a new session used by the document attachment work; each call returns a separate
        /// session.
        /// </summary>
        Session GetNewTrustedSession();
    }
}
