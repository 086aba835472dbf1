/*
 * Provides an ISignOnBaseService implementation for a signing job. It covers recipient lists,
 * upload and download, sender, history and modify tokens, archiving of envelope PDFs and
 * completion certificates, resending notifications and voiding envelopes. Every property getter
 * and method here throws NotImplementedException when called, so no member returns a value or
 * changes any state.
 */
using Meldanix.Core.HostedSigning.Models;
using System.Collections.Generic;
using Meldanix.Core.HostedSigning.Interfaces;

namespace Meldanix.Core.HostedSigning.Services
{
    /// <summary>
    /// Subset of IDocuSignJob
    /// </summary>
    public class AdobeSignJob : ISignOnBaseService
    {

        /// <summary>
        /// Only getters are declared, so callers can read these properties but cannot assign them.
        /// </summary>
        public List<DSRecipientInfo> Recipients
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public bool TokenIsForDraft
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public string ErrorMessage
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// The exception is thrown before itemnum is written, so a caller's variable keeps whatever
        /// it held before the call.
        /// </summary>
        public bool ArchiveCertificateOfCompletion(DocumentGeneric certificate, long itemtypenum, string envelopeID, out long itemnum)
        {
            throw new System.NotImplementedException();
        }

        public bool ArchiveEnvelopePDF(DocumentGeneric envelopePDF, long itemtypenum, long keytypenum, string envelopeID, out long itemnum)
        {
            throw new System.NotImplementedException();
        }

        public bool AttemptDownload()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// senderToken is passed by ref, but the exception is thrown before any write, so the
        /// caller's string is left as it was.
        /// </summary>
        public ErrorCodeDocuSignJob BeginUpload(ref string senderToken)
        {
            throw new System.NotImplementedException();
        }

        public long DownloadCertificateForEnvelope(string envelopeid)
        {
            throw new System.NotImplementedException();
        }

        public string GetHistoryToken(long docID)
        {
            throw new System.NotImplementedException();
        }

        public string GetModifyToken(long docID)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// redirectUrl is optional, so callers may pass only the envelope ID.
        /// </summary>
        public string GetSenderToken(string envelopeID, string redirectUrl = "")
        {
            throw new System.NotImplementedException();
        }

        public bool ResendEnvelopeNotifications(long docID)
        {
            throw new System.NotImplementedException();
        }

        public bool VoidEnvelope(long docID, string _reason)
        {
            throw new System.NotImplementedException();
        }
    }
}
