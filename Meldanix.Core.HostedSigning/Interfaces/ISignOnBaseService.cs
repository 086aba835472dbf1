using Meldanix.Core.HostedSigning.Models;
using System.Collections.Generic;

namespace Meldanix.Core.HostedSigning.Interfaces
{
    /// <summary>
    /// Pairs a document id with the template id it is sent with.
    /// </summary>
    public struct DocTemplatePair
    {
        public long DocID;
        public string TemplateID;
    }

    /// <summary>
    /// Result codes of an upload or download job. SUCCESS is the first member and therefore zero,
    /// so a default value reads as success.
    /// </summary>
    public enum ErrorCodeDocuSignJob
    {
        /// <summary>
        /// Keep SUCCESS first so the zero value still means success.
        /// </summary>
        SUCCESS,
        XMLFAILED,
        UPLOADFAILED,
        ZIPFAILED,
        NOSIGNERS,
        ALREADYUPLOADED,
        LOGFAILED,
        NODOCCONFIG,
        NOSIGNATURES,
        DOWNLOADFAILED,
        SENDERTOKEN_FAILED,
        NO_CREDENTIALS,
        VOID_FAILED,
        CORRECTTOKEN_FAILED,
        CHECKOUT_FAILED,
        COLLECT_TEMPLATE_RECIPIENTS,
        TEMPLATE_MISMATCH,
        TEMPLATE_NODOC,

        /// <summary>
        /// Catch-all for failures that match no specific code above.
        /// </summary>
        UNKNOWN
    }

    /// <summary>
    /// The kinds of worker a service can use; the value is exposed through the worker's WorkerType
    /// property.
    /// </summary>
    public enum DocuSignWorkerType
    {
        Soap1,
        Soap2,
        Rest
    }

    /// <summary>
    /// Server-side operations for hosted signing envelopes, keyed by document id rather than by
    /// envelope guid where possible.
    /// </summary>
    public interface ISignOnBaseService
    {
        /// <summary>
        /// Downloads the certificate of completion for the given envelope
        /// </summary>
        /// <param name="envelopeid">The guid of the envelope</param>
        /// <returns>The new itemnum</returns>
        long DownloadCertificateForEnvelope(string envelopeid);
        /// <summary>
        /// Interface for an ArchiveCertificateOfCompletion method that takes a certificate Blob, knows how to import it,
        /// and returns its new itemnum.
        /// </summary>
        /// <param name="certificate">The certificate blob returned from DocuSign</param>
        /// <returns>The new itemnum</returns>
        bool ArchiveCertificateOfCompletion(DocumentGeneric certificate, long itemtypenum, string envelopeID, out long itemnum);
        /// <summary>
        /// Interface for an ArchiveEnvelopePDF method that takes an EnvelopePDF Blob, knows how to import it,
        /// and returns its new itemnum.
        /// </summary>
        /// <param name="envelopePDF">The EnvelopePDF blob returned from DocuSign</param>
        /// <returns>The new itemnum</returns>
        bool ArchiveEnvelopePDF(DocumentGeneric envelopePDF, long itemtypenum, long keytypenum, string envelopeID, out long itemnum);
        /// <summary>
        /// Recieves new data from the remote service and updates the records in the table.
        /// Posts a message per envelope should things be weird;
        /// </summary>
        /// <returns></returns>
        bool AttemptDownload();

        /// <summary>
        /// Starts an upload and hands back the sender token through the ref argument; the return
        /// code says whether the token can be used.
        /// </summary>
        ErrorCodeDocuSignJob BeginUpload(ref string senderToken);
        /// <summary>
        /// Recipients gathered for the current upload.
        /// </summary>
        List<DSRecipientInfo> Recipients { get; }

        /// <summary>
        /// the URI for the history page
        /// </summary>
        /// <param name="docID">The doc to get</param>
        /// <returns></returns>
        string GetHistoryToken(long docID);
        /// <summary>
        /// Returns the URI for changing the envelope tied to the document.
        /// </summary>
        string GetModifyToken(long docID);

        /// <summary>
        /// Returns the URI given an envelope ID
        /// </summary>
        /// <param name="envelopeID">The envelope to get</param>
        /// <returns></returns>
        string GetSenderToken(string envelopeID, string redirectUrl = "");

        /// <summary>
        /// Voids the envelope with the given document ID
        /// </summary>
        /// <param name="docID">The document in question</param>
        /// <param name="_reason">Why are we doing this</param>
        /// <returns></returns>
        bool VoidEnvelope(long docID, string _reason);

        /// <summary>
        /// Resends the notification to the recipients to sign
        /// </summary>
        /// <param name="docID">The document in question</param>
        /// <returns></returns>
        bool ResendEnvelopeNotifications(long docID);

        /// <summary>
        /// True when the token last returned points at a draft envelope that has not been sent yet.
        /// </summary>
        bool TokenIsForDraft { get; }
        /// <summary>
        /// Holds the text of the last failure, for display alongside an error code.
        /// </summary>
        string ErrorMessage { get; }
    }
}
