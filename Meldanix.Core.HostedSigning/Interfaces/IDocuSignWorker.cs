using Meldanix.Core.HostedSigning.Models;
using System.Collections.Generic;

namespace Meldanix.Core.HostedSigning.Interfaces
{
    /// <summary>
    /// A set of utitilites useful during DocuSign testing
    /// This is not intended for use outside the Api assembly
    /// </summary>
    public interface IDocuSignWorker
    {
        /// <summary>
        /// Tells callers which transport this worker uses, so they can pick behaviour that differs
        /// between the SOAP and REST variants.
        /// </summary>
        DocuSignWorkerType WorkerType { get; }

        /// <summary>
        /// GetTemplateList Gets the info of a set of templates by guid
        /// </summary>
        /// <param name="idList">The names of the templates</param>
        /// <returns>The info of the templates</returns>
        List<EnvelopeTemplateGeneric> GetTemplateList(string[] idList);

        /// <summary>
        /// GetSenderToken gets the sender token of an envelope
        /// </summary>
        /// <param name="_envelopeID"></param>
        /// <returns>the token</returns>
        string GetSenderToken(string _envelopeID, string redirectUrl = "");

        /// <summary>
        /// GetCorrectToken Gets the URL of the editor. While this does make an API call, the data is mostly for the client.
        /// </summary>
        /// <param name="_envelopeID"></param>
        /// <returns>the URL</returns>
        string GetCorrectToken(string _envelopeID);
        /// <summary>
        /// GetHistoryToken Gets the URL of history view for an envelope.
        /// </summary>
        /// <param name="envelopeID"></param>
        /// <returns>the URL</returns>
        string GetHistoryToken(string envelopeID);

        /// <summary>
        /// void void the envelope with id envelopeID
        /// </summary>
        /// <param name="_envelopeID">the guid of the envelope</param>
        /// <param name="_reason">The string explanation of why</param>
        /// <returns></returns>
        bool VoidEnvelope(string _envelopeID, string _reason);

        /// <summary>
        /// Causes a new notification email of the envelopeID to be sent
        /// </summary>
        /// <param name="envelopeID">the guid of the envelope</param>
        /// <returns></returns>
        bool ResendEnvelopeNotification(string envelopeID);

        /// <summary>
        /// GetEnvelopeStatusCodes Update the list of Envelopes with their update times and statuses:      
        /// Success     (Envelope in DS in &lt; 1 min). Export to DB potentially
        /// Error API   (Envelope not in DS in &gt;= 1 min) Send Envelope to DB to handle it during DBUpdate
        /// Error Local (PDF not in Server) Should never occur
        /// </summary>
        /// <param name="envelopeIDs">The list of envelopes that need to be updated</param>
        /// <returns>The updated envelopes</returns>
        List<EnvelopeStatusGeneric> RequestStatusCodes(List<string> envelopeIDs);

        /// <summary>
        /// RequestEnvelope the envelope information for a given envelope
        /// </summary>
        /// <param name="_envelopeID">The guid of the envelope</param>
        /// <returns>The envelope data, with a status for how long since the status judged Okay</returns>
        EnvelopeGeneric RequestEnvelope(string _envelopeID);

        /// <summary>
        /// RequestCertificate the certificate of <paramref name="_envelopeID">envelopeID</paramref> 
        /// </summary>
        /// <param name="_envelopeID">The guid of the envelope</param>
        /// <returns>The certificate of the envelope</returns>
        DocumentGeneric RequestCertificate(string _envelopeID);

        /// <summary>
        /// RequestEnvelopePDF request PDF
        /// </summary>
        /// <param name="_envelopeID"></param>
        /// <returns>The PDF of the envelope</returns>
        DocumentGeneric RequestEnvelopePDF(string _envelopeID);
        /// <summary>
        /// Overrides the processwide credentials and the credentials in the API calls with new values
        /// </summary>
        /// <param name="email">The new email</param>
        /// <param name="password">The new password, unhashed</param>
        /// <param name="sendOnBehalfOfEmail">The new email of the on-behalf-of sender</param>
        /// <param name="dsaccountid">The new dsaccountid</param>
        void OverrideCredentials(string email, string password, string sendOnBehalfOfEmail, string dsaccountid, string overrideUrl = null);

        /// <summary>
        /// DoTemplateSend Send an envelope that follows a template with recipients
        /// </summary>
        /// <param name="TemplateList">The templates being used to export a pdf</param>
        /// <param name="recipients">who will have to sign this Envelope</param>
        /// <param name="UploadAsDraft">true to upload as draft, leaving it unapproved for the uesr</param>
        /// <returns>a processed representation whose info we could ask for, so it needs to know how to update itself</returns>
        IEnvelopeStatusGeneric DoTemplateSend(List<EnvelopeTemplateGeneric> TemplateList, EnvelopeRecipientGenericList recipients, bool UploadAsDraft = false);
    }
}
