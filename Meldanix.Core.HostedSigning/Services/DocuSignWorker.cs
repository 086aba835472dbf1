using System;
using System.Collections.Generic;
using System.Linq;
using DocuSignService;
using Meldanix.Core.HostedSigning.Interfaces;
using Meldanix.Core.HostedSigning.Models;
using Meldanix.Localization;
using Meldanix.Logging;

namespace Meldanix.Core.HostedSigning.Services
{
    // Inside the namespace, so that Envelope and Document name the service's types, not Meldanix.Core's.
    using DocuSignService.DocuSignWS;

    /// <summary>
    /// Basic DocuSignSoap Service Worker
    /// NOTE: If there are errors while this service is running they are sent to the ErrorViewer in OnBase
    /// </summary>
    public class DocuSignWorker : IDocuSignWorker
    {
        private string _email;
        private string _password;
        private string _sendOnBehalfOfEmail;
        private string _overrideUrl;
        private string _dsaccountid;

        /// <summary>
        /// Shared by every SOAP call in this worker through IntegratorKey, and also prefixed to the
        /// user name for the history client.
        /// </summary>
        private const String _INTEGRATOR_KEY = "YOUR-INTEGRATOR-KEY";
        /// <summary>
        /// Endpoint file name that GetHistoryToken swaps out of the override URL to reach the
        /// companion API service.
        /// </summary>
        private const String _dsapi = "dsapi.asmx";
        /// <summary>
        /// Replacement endpoint file name used by GetHistoryToken on the same host as the override
        /// URL.
        /// </summary>
        private const String _api = "api.asmx";


        public static String IntegratorKey { get { return _INTEGRATOR_KEY; } }
        public DocuSignWorkerType WorkerType { get; private set; }

        /// <summary>
        /// Creates and Initializes a worker to communicate with the DocuSign Web Service - the service is interchangeable with other vendors
        /// </summary>
        /// <param name="workerType">Which type of Service Worker is being used (SOAP/REST)</param>
        /// <param name="email">DocuSign Login Email</param>
        /// <param name="password">DocuSign Login Password</param>
        /// <param name="sendOnBehalfOfEmail">Internal DocuSign Email field</param>
        /// <param name="dsaccountid">DocuSign Account Id (can be found in your DocuSign settings/preferences)</param>
        /// <param name="overrideUrl">Used to overirde the default web url (for querying the demo environment for example)</param>
        public DocuSignWorker(DocuSignWorkerType workerType, string email, string password, string sendOnBehalfOfEmail, string dsaccountid, string overrideUrl = null)
        {
            // Nothing is validated here; credentials are read again on every call, so each request
            // picks up the values current at that moment.
            _email = email;
            _password = password;
            _sendOnBehalfOfEmail = sendOnBehalfOfEmail;
            _overrideUrl = overrideUrl;
            _dsaccountid = dsaccountid;
            WorkerType = workerType;
        }

        /// <summary>
        /// This is used to override the login credentials after the service has been built
        /// </summary>
        /// <param name="email">DocuSign Login Email</param>
        /// <param name="password">DocuSign Login Password</param>
        /// <param name="sendOnBehalfOfEmail">Internal DocuSign Email field</param>
        /// <param name="dsaccountid">DocuSign Account Id (can be found in your DocuSign settings/preferences)</param>
        /// <param name="overrideUrl">Used to overirde the default web url (for querying the demo environment for example)</param>
        public void OverrideCredentials(string email, string password, string sendOnBehalfOfEmail, string dsaccountid, string overrideUrl = null)
        {
            // Later calls use these values because each call builds a new ServiceWrapper from the
            // fields, so no reconnect is needed.
            _email = email;
            _password = password;
            _sendOnBehalfOfEmail = sendOnBehalfOfEmail;
            _overrideUrl = overrideUrl;
            _dsaccountid = dsaccountid;
        }

        /// <summary>
        /// Returns a list of templates based on the list of DocuSign template Ids being used (Cannot be OnBase Guids)
        /// </summary>
        /// <param name="idList">An array of Docusign Template Ids - cannot be OnBase Guids</param>
        /// <returns>A list of DocuSign Templates defined by DocuSign Template Ids</returns>
        public List<EnvelopeTemplateGeneric> GetTemplateList(string[] idList)
        {
            // Stays null for any worker type not listed in the switch, and the method then returns
            // null rather than an empty list.
            EnvelopeTemplate[] templateList = null;
            switch (WorkerType)
            {
                case DocuSignWorkerType.Soap1:
                case DocuSignWorkerType.Soap2:
                    templateList = requestTemplateListSOAP(idList);
                    break;
            }

            EnvelopeTemplateGenericList retList = null;
            if (templateList != null)
            {
                // Checks every template before throwing so that every template without documents
                // is written to the error viewer, not just the first one.
                var anyTemplateDocsNull = false;
                foreach (var templateItem in templateList)
                {
                    // The null-conditional chain treats a null template, a null envelope and a
                    // null document array the same way.
                    if (templateItem?.Envelope?.Documents == null)
                    {
                        anyTemplateDocsNull = true;
                        ErrorViewerWriter.WriteMessage("Template Name: {0}, Template Id: {1} Has No Docusign document assigned", templateItem?.EnvelopeTemplateDefinition?.Name, templateItem?.EnvelopeTemplateDefinition?.TemplateID);
                    }
                }

                // A single template without documents rejects the whole list, so callers never get
                // a partial result.
                if (anyTemplateDocsNull)
                {
                    throw new NullReferenceException(Strings.GetString("STR_RC_DOCUSIGN_TEMPLATE_NO_DOC"));
                }
                // Only reached when every template has a document array.
                retList = new EnvelopeTemplateGenericList(templateList);
            }
            return retList;
        }

        /// <summary>
        /// Returns a list of EnvelopeStatusGeneric which contains information about individual status calls to the DocuSign Server.
        /// </summary>
        /// <param name="envelopeIDs">A list of DocuSign Envelope Id's- NOTE: these CANNOT be OnBase guids</param>
        /// <returns>A List of EnvelopeStatusGeneric which contain information about each envelope requested</returns>
        public List<EnvelopeStatusGeneric> RequestStatusCodes(List<String> envelopeIDs)
        {
            // Null is returned for an unhandled worker type or a null service reply; an empty
            // reply list gives an empty result instead.
            FilteredEnvelopeStatusChanges codes = null;
            switch (WorkerType)
            {
                case DocuSignWorkerType.Soap1:
                case DocuSignWorkerType.Soap2:
                    codes = requestStatusCodes(envelopeIDs);
                    break;
            }
            List<EnvelopeStatusGeneric> rList = null;
            if (codes != null)
            {
                rList = convertStatusObjectsToGeneric(codes);
            }
            return rList;
        }

        /// <summary>
        /// Returns a basic information of an envelope based on the Envelope Id passed in - NOTE: The envelope must be sent at least once to be retreivable.
        /// </summary>
        /// <param name="_envelopeID">The DocuSign Id of the envelope - NOT an OnBase GUID</param>
        /// <returns>An Envelope Generic representing the Docusign envelope - Can be null</returns>
        public EnvelopeGeneric RequestEnvelope(String _envelopeID)
        {
            // A failed request is logged in requestEnvelopeSOAP and comes back as null, and
            // convertToGenericEnvelope passes that null on.
            Envelope envelope = null;
            switch (WorkerType)
            {
                case DocuSignWorkerType.Soap2:
                case DocuSignWorkerType.Soap1:
                    envelope = requestEnvelopeSOAP(_envelopeID);
                    break;
            }
            return convertToGenericEnvelope(envelope);
        }

        /// <summary>
        /// Returns the signed certificate for this envelope as a document Generic Class.
        /// </summary>
        /// <param name="_envelopeID">The envelope Id of the sent envelope - envelope must already be verified and have a document named "Certificate.pdf"</param>
        /// <returns>A document generic with the pdf bytes set to the pdf bytes returned from the Envelope</returns>
        public DocumentGeneric RequestCertificate(String _envelopeID)
        {
            // Stays null if the request fails; convertCertificateToGeneric then reads
            // certificate.EnvelopeId, so a failed request surfaces as an exception here, not as a
            // null return.
            DocumentPDFs certPdf = null;
            switch (WorkerType)
            {
                case DocuSignWorkerType.Soap2:
                case DocuSignWorkerType.Soap1:
                    // Only the first PDF of the returned set is used as the certificate, as
                    // convertCertificateToGeneric shows.
                    certPdf = requestCertificateSOAP(_envelopeID);
                    break;
            }
            return convertCertificateToGeneric(certPdf);
        }

        /// <summary>
        /// Returns the full pdf of an envelope as a generic document
        /// </summary>
        /// <param name="_envelopeID">The DocuSign Id of the Envelope</param>
        /// <returns>A Document generic with the Pdf Bytes representing the final PDF</returns>
        public DocumentGeneric RequestEnvelopePDF(String _envelopeID)
        {
            // As with the certificate, a failed request logs and returns null, which the
            // conversion step then dereferences.
            EnvelopePDF env = null;
            switch (WorkerType)
            {
                case DocuSignWorkerType.Soap2:
                case DocuSignWorkerType.Soap1:
                    env = requestEnvelopePDFSOAP(_envelopeID);
                    break;
            }
            return convertDocumentToGeneric(env);
        }

        /// <summary>
        /// Sets up and sends a DocuSign envelope using the template list passed in - NOTE: Optimally the recipients should be set in the template list
        /// </summary>
        /// <param name="templateList">A list of Template Generic classes that should define the related templates</param>
        /// <param name="recipients">A genericlist of EnvelopRecipientGeneric - these are added to the envelope manually (should be default if template Ids are already set)</param> 
        /// <returns>An EnvelopeStatusGeneric</returns>
        public IEnvelopeStatusGeneric DoTemplateSend(List<EnvelopeTemplateGeneric> templateList, EnvelopeRecipientGenericList recipients, bool uploadAsDraft = false)
        {
            // Soap1 passes the recipients on, while Soap2 ignores them and relies on the
            // recipients inside each template's envelope.
            IEnvelopeStatusGeneric status = null;
            switch (WorkerType)
            {
                case DocuSignWorkerType.Soap1:
                    // uploadAsDraft is negated further down into the service's send flag, so true
                    // saves a draft and false sends at once.
                    status = createEnvelopeFromTemplatesSoap1_0(templateList, recipients, uploadAsDraft);
                    break;
                case DocuSignWorkerType.Soap2:
                    status = createEnvelopeFromTemplatesAndForms(templateList, uploadAsDraft);
                    break;
            }
            return status;
        }

        /// <summary>
        /// Returns the sender URL token given an envelope Id -- This is used to indicate that the sender can sign off of the document.
        /// </summary>
        /// <param name="envelopeID">The envelope Id that the sender will be allowed to sign off of</param>
        /// <returns>A Token that can be tagged onto the end of the Docusign URL to allow signing off for the sender</returns>
        public string GetSenderToken(string envelopeID, string redirectUrl = "")
        {
            string _url = string.Empty;
            using (var _service = new ServiceWrapper())
            {
                _service.UserName = _email;
                _service.Password = _password;
                _service.IntegratorKey = IntegratorKey;
                // Credentials are copied into a new wrapper for each call; the wrapper is disposed
                // when the using block ends, even on error.
                if (_sendOnBehalfOfEmail != String.Empty)
                {
                    _service.SendOnBehalfOfEmail = _sendOnBehalfOfEmail;
                }
                if (!string.IsNullOrEmpty(_overrideUrl))
                {
                    _service.Url = _overrideUrl;
                }
                // A fixed return address is used when the caller gives none, because the service
                // call needs one.
                if (string.IsNullOrEmpty(redirectUrl))
                {
                    redirectUrl = "https://www.google.com";
                }
                // Uses the account id stored on this worker, so the envelope has to belong to that
                // account.
                _url = _service.RequestSenderToken(envelopeID, _dsaccountid, redirectUrl);
            }
            return _url;
        }

        /// <summary>
        /// Returns the correction URL in the case anything has been changed after the routing order has been verified
        /// </summary>
        /// <param name="envelopeID">The envelope Id that the sender will be allowed to make corrections to</param>
        /// <returns>A Token that can be tagged onto the end of the Docusign URL to allow sender corrections</returns>
        public string GetCorrectToken(string envelopeID)
        {
            string _url = string.Empty;
            using (var _service = new ServiceWrapper())
            {
                _service.UserName = _email;
                _service.Password = _password;
                _service.IntegratorKey = IntegratorKey;
                if (_sendOnBehalfOfEmail != String.Empty)
                {
                    _service.SendOnBehalfOfEmail = _sendOnBehalfOfEmail;
                }
                if (!string.IsNullOrEmpty(_overrideUrl))
                {
                    _service.Url = _overrideUrl;
                }
                // The second argument and the return address are fixed, so callers cannot choose
                // where the correction view sends them.
                _url = _service.RequestCorrectToken(envelopeID, true, "https://www.google.com");
            }
            return _url;
        }

        /// <summary>
        /// Returns the history of this envelope if that was sent.
        /// </summary>
        /// <param name="envelopeID">The envelope id you would like to query</param>
        /// <returns>The URL token of the envelope history</returns>
        public string GetHistoryToken(string envelopeID)
        {
            // Default production API endpoint, used when no override URL is set.
            string _apiUrl = "https://www.docusign.net/api/3.0/api.asmx";
            if (!string.IsNullOrEmpty(_overrideUrl))
            {
                // Derives the API endpoint from the override URL. For example, a URL ending in
                // dsapi.asmx becomes the same URL ending in api.asmx; if the override has no
                // dsapi.asmx in it, it is used as it is.
                _apiUrl = _overrideUrl.Replace(_dsapi, _api);
            }

            // Uses a direct WCF client rather than ServiceWrapper, so the send-on-behalf address
            // is never applied to history requests.
            var _cli = new DSService.DocuSignWeb.APIServiceSoapClient("APIServiceSoap", _apiUrl);
            // The service expects the integrator key in brackets in front of the login email, for
            // example "[key]user@host".
            _cli.ClientCredentials.UserName.UserName = String.Format("[{0}]{1}", IntegratorKey, _email);
            _cli.ClientCredentials.UserName.Password = _password;
            var args = new DSService.DocuSignWeb.RequestEnvelopeHistoryTokenArg();
            args.EnvelopeId = envelopeID;
            args.ReturnURL = "https://www.google.com";
            // Unlike the other calls, this client is not disposed and errors are not caught, so
            // exceptions reach the caller.
            return _cli.RequestEnvelopeHistoryToken(args);
        }

        /// <summary>
        /// Voids the envelope given an envelope ID and a reason for the void -- This will make an envelope completely unsignable unless a new envelope is sent (copied) - NOTE: envelopes that are sitting at already signed recipients should not be void unless the reject the offer to sign.
        /// </summary>
        /// <param name="_envelopeID">The DocuSign envelope Id that you are requesting to void</param>
        /// <param name="_reason">The reason for voiding the envelope</param>
        /// <returns>A boolean representing the success of the void</returns>
        public bool VoidEnvelope(string _envelopeID, string _reason)
        {
            var _success = false;
            using (var _service = new ServiceWrapper())
            {
                _service.UserName = _email;
                _service.Password = _password;
                _service.IntegratorKey = IntegratorKey;
                if (_sendOnBehalfOfEmail != String.Empty)
                {
                    _service.SendOnBehalfOfEmail = _sendOnBehalfOfEmail;
                }
                if (!string.IsNullOrEmpty(_overrideUrl))
                {
                    _service.Url = _overrideUrl;
                }
                // Exceptions from the void call are not caught here; only a service reply with
                // VoidSuccess false gives a false result.
                _success = (_service.VoidEnvelope(_envelopeID, _reason)).VoidSuccess;
            }
            return _success;
        }

        /// <summary>
        /// Sends a notification to recipients who have not signed off on the document
        /// </summary>
        /// <param name="envelopeID">The envelope ID you would like to send the reminder for</param>
        /// <returns>Boolean declaring if the envelope notifications were sent to the required recipients</returns>
        public bool ResendEnvelopeNotification(string envelopeID)
        {
            var _success = false;
            var _correction = new Correction();
            _correction.EnvelopeID = envelopeID;
            using (var _service = new ServiceWrapper())
            {
                _service.UserName = _email;
                _service.Password = _password;
                _service.IntegratorKey = IntegratorKey;
                if (_sendOnBehalfOfEmail != String.Empty)
                {
                    _service.SendOnBehalfOfEmail = _sendOnBehalfOfEmail;
                }
                if (!string.IsNullOrEmpty(_overrideUrl))
                {
                    _service.Url = _overrideUrl;
                }
                // The current status is read first so that reminders go only to recipients who
                // still have to act.
                var status = _service.RequestStatus(envelopeID);
                if (status.Status == EnvelopeStatusCode.Completed)
                {
                    // A completed envelope needs no reminder, so the method returns false before
                    // any correction is sent.
                    return false;
                }
                var _recipientCorrectionList = new List<RecipientCorrection>();
                foreach (var _recipientStatus in status.RecipientStatuses)
                {
                    // Only recipients in Sent or Delivered state get the reminder; recipients who
                    // have signed, declined or not yet been routed to are left out.
                    if (_recipientStatus.Status == RecipientStatusCode.Sent || _recipientStatus.Status == RecipientStatusCode.Delivered)
                    {
                        var _rCorrect = new RecipientCorrection();
                        // ResendSpecified has to be set as well as Resend, or the SOAP serializer
                        // leaves the Resend value out of the request.
                        _rCorrect.Resend = true;
                        // The previous name, email and routing order identify which existing
                        // recipient the correction applies to; nothing about the recipient is
                        // changed.
                        _rCorrect.PreviousUserName = _recipientStatus.UserName;
                        _rCorrect.PreviousEmail = _recipientStatus.Email;
                        _rCorrect.PreviousRoutingOrder = _recipientStatus.RoutingOrder;
                        _rCorrect.ResendSpecified = true;
                        _recipientCorrectionList.Add(_rCorrect);
                    }
                }
                // With no recipients waiting, no request is sent and the result stays false.
                if (_recipientCorrectionList.Count > 0)
                {
                    _correction.RecipientCorrections = _recipientCorrectionList.ToArray();
                    var _result = _service.CorrectAndResendEnvelope(_correction);
                    // Any non-null reply counts as success; its contents are not checked.
                    if (_result != null)
                    {
                        _success = true;
                    }
                }
            }
            return _success;
        }


        #region private methods
        #region convert to Generics

        private DocumentGeneric convertCertificateToGeneric(DocumentPDFs certificate)
        {
            var doc = new DocumentGeneric(certificate.EnvelopeId);
            // Assumes the service returned at least one PDF; index 0 is taken as the certificate.
            doc.DocumentBytes = certificate.DocumentPDF[0].PDFBytes;
            return doc;
        }

        private DocumentGeneric convertDocumentToGeneric(EnvelopePDF envelopePDF)
        {
            // Throws if the request step returned null after a logged failure.
            var doc = new DocumentGeneric(envelopePDF.EnvelopeID);
            doc.DocumentBytes = envelopePDF.PDFBytes;
            return doc;
        }
        #endregion

        #region requests
        private DocumentPDFs requestCertificateSOAP(string envelopeID)
        {
            DocumentPDFs _pdf = null;
            using (var _service = new ServiceWrapper())
            {
                _service.UserName = _email;
                _service.Password = _password;
                _service.IntegratorKey = IntegratorKey;
                if (_sendOnBehalfOfEmail != String.Empty)
                {
                    _service.SendOnBehalfOfEmail = _sendOnBehalfOfEmail;
                }
                if (!string.IsNullOrEmpty(_overrideUrl))
                {
                    _service.Url = _overrideUrl;
                }
                // Failures are logged to the error viewer and turned into a null return instead of
                // being thrown.
                try
                {
                    _pdf = _service.RequestCertificate(envelopeID);
                }
                catch (Exception e)
                {
                    ErrorViewerWriter.Write(e);
                }
            }
            return _pdf;
        }

        private List<EnvelopeStatusGeneric> convertStatusObjectsToGeneric(FilteredEnvelopeStatusChanges codes)
        {
            var retList = new List<EnvelopeStatusGeneric>();

            // Produces one generic entry per status change; the status enum value is stored by its
            // name, for example "Completed".
            foreach (var item in codes.EnvelopeStatusChanges)
            {
                var env = new EnvelopeStatusGeneric(item.EnvelopeID, item.StatusChanged, Enum.GetName(typeof(EnvelopeStatusCode), item.Status));
                retList.Add(env);
            }
            return retList;
        }

        private FilteredEnvelopeStatusChanges requestStatusCodes(List<String> envelopeIDs)
        {
            FilteredEnvelopeStatusChanges codes = null;
            using (var _service = new ServiceWrapper())
            {
                _service.UserName = _email;
                _service.Password = _password;
                _service.IntegratorKey = IntegratorKey;
                // Unlike most calls, this one never sets the send-on-behalf address.
                if (!string.IsNullOrEmpty(_overrideUrl))
                {
                    _service.Url = _overrideUrl;
                }

                var filter = new EnvelopeStatusFilter();
                // The filter array is sized to the input list, so an empty list sends a filter
                // with no envelope ids.
                filter.EnvelopeIds = new string[envelopeIDs.Count];
                // Limits the status query to the account stored on this worker.
                filter.AccountId = _dsaccountid;
                for (int counter = 0; counter < envelopeIDs.Count; counter++)
                {
                    filter.EnvelopeIds[counter] = envelopeIDs[counter];
                }
                codes = _service.RequestStatusCodes(filter);
            }
            return codes;
        }

        private EnvelopeGeneric convertToGenericEnvelope(Envelope envelope)
        {
            if (envelope == null)
            {
                return null;
            }
            // Throws if the envelope has no recipient or document array, because both list
            // constructors enumerate their input.
            return new EnvelopeGeneric(envelope.Recipients, envelope.Documents);
        }

        #endregion

        #region envelope creation
        /// <summary>
        /// The template and recipient lists built here stay empty, so the template and recipients
        /// arguments are not put into the request.
        /// </summary>
        private IEnvelopeStatusGeneric createEnvelopeFromTemplatesSoap1_0(List<EnvelopeTemplateGeneric> templateList, EnvelopeRecipientGenericList recipients, bool uploadAsDraft = false)
        {
           IEnvelopeStatusGeneric envelopeStatus = null;

            var templateReferenceList = new List<TemplateReference>();
            var recipientList = new List<Recipient>();
            var envInfo = new EnvelopeInformation() { AccountId = _dsaccountid };

            using (var _service = new ServiceWrapper())
            {
                _service.UserName = _email;
                _service.Password = _password;
                _service.IntegratorKey = IntegratorKey;
                if (_sendOnBehalfOfEmail != String.Empty)
                {
                    _service.SendOnBehalfOfEmail = _sendOnBehalfOfEmail;
                }
                if (!string.IsNullOrEmpty(_overrideUrl))
                {
                    _service.Url = _overrideUrl;
                }
                try
                {
                    // The last argument is true to send and false to keep the envelope as a draft.
                    var _envStatus = _service.CreateEnvelopeFromTemplates(templateReferenceList.ToArray(), recipientList.ToArray(), envInfo, !uploadAsDraft);
                    envelopeStatus = MeldanixSignServiceFactory.CreateGenericStatus(_envStatus.EnvelopeID, _envStatus.Created, Enum.GetName(typeof(EnvelopeStatusCode), _envStatus.Status));
                }
                catch (Exception ex) { ErrorViewerWriter.Write(ex); }
            }
            return envelopeStatus;
        }

        /// <summary>
        /// Each template becomes a composite template with an inline part and a server part.
        /// </summary>
        private IEnvelopeStatusGeneric createEnvelopeFromTemplatesAndForms(List<EnvelopeTemplateGeneric> TemplateList, bool UploadAsDraft = false)
        {
            IEnvelopeStatusGeneric envelopeStatus = null;
            var _cTemplates = new List<CompositeTemplate>();
            /// Create the envelope information
            var envInfo = new EnvelopeInformation() { AccountId = _dsaccountid };
            /// next setup the templates

            foreach (var _template in TemplateList)
            {
                var _cTemplate = new CompositeTemplate();
                var _iTemplate = new InlineTemplate();
                // The inline template has sequence 1 and the server template sequence 2; their
                // order sets which one's values take precedence when they are merged.
                _iTemplate.Sequence = "1";
                // The inline envelope carries the documents and recipients supplied by this
                // system.
                _iTemplate.Envelope = getEnvelopeFromGenerics(_template.Envelope);
                var _sTemplate = new ServerTemplate();
                _sTemplate.Sequence = "2";
                // The server template is referred to by its DocuSign template id, not by an OnBase
                // GUID.
                _sTemplate.TemplateID = _template.TemplateID;
                _cTemplate.ServerTemplates = new ServerTemplate[] { _sTemplate };
                _cTemplate.InlineTemplates = new InlineTemplate[] { _iTemplate };
                _cTemplates.Add(_cTemplate);
            }

            var envStatus = new EnvelopeStatus();
            using (var _service = new ServiceWrapper())
            {
                _service.UserName = _email;
                _service.Password = _password;
                _service.IntegratorKey = IntegratorKey;
                if (_sendOnBehalfOfEmail != string.Empty)
                {
                    _service.SendOnBehalfOfEmail = _sendOnBehalfOfEmail;
                }
                if (!string.IsNullOrEmpty(_overrideUrl))
                {
                    _service.Url = _overrideUrl;
                }
                try
                {
                    // Sends all composite templates as one envelope; UploadAsDraft true keeps it
                    // unsent.
                    envStatus = _service.CreateEnvelopeFromTemplatesAndForms(envInfo, _cTemplates.ToArray(), !UploadAsDraft);
                    envelopeStatus = MeldanixSignServiceFactory.CreateGenericStatus(envStatus.EnvelopeID, envStatus.Created, Enum.GetName(typeof(EnvelopeStatusCode), envStatus.Status));
                }
                catch (Exception e) { ErrorViewerWriter.Write(e); }
            }
            return envelopeStatus;
        }
        #endregion
        #region converstion helpers
        private Envelope getEnvelopeFromGenerics(EnvelopeGeneric envelope)
        {
            // Every inline envelope is given this worker's account id, whatever account the
            // generic came from.
            return new Envelope() { AccountId = _dsaccountid, Recipients = getRecipientsFromGenerics(envelope.Recipients), Documents = getDocumentsFromGenerics(envelope.Documents) };
        }

        private Document[] getDocumentsFromGenerics(DocumentGenericList documents)
        {
            var list = new List<Document>();
            foreach (var item in documents)
            {
                var _doc = new Document() { ID = item.ID, FileExtension = item.FileExtension, Name = item.Name, PDFBytes = item.DocumentBytes, TransformPdfFields = item.TransformPdfFields };
                // Each document gets exactly one field holding the OnBase handle, so the handle
                // comes back with the envelope and DocumentGeneric can read it from position 0.
                _doc.DocumentFields = new DocumentField[1];
                var _docField = new DocumentField();
                _docField.Name = DocumentGeneric.ONBASEDOCID;
                _docField.Value = item.OnBaseDocHandle;
                _doc.DocumentFields[0] = _docField;
                list.Add(_doc);
            }
            return list.ToArray();
        }

        private Recipient[] getRecipientsFromGenerics(EnvelopeRecipientGenericList recipients)
        {
            var list = new List<Recipient>();
            foreach (var item in recipients)
            {
                var _recipient = new Recipient();
                _recipient.RoleName = item.RoleName;
                // The cast to UInt16 wraps values outside 0 to 65535 without an error in an
                // unchecked context.
                _recipient.RoutingOrder = (UInt16)item.RoutingOrder;
                // The service sends RoutingOrder only when this flag is set, so an order given
                // without the flag is left out of the request.
                _recipient.RoutingOrderSpecified = item.RoutingOrderSpecified;
                _recipient.SignerName = item.SignerName;
                _recipient.Email = item.Email;
                _recipient.ID = item.ID;
                _recipient.AccessCode = item.AccessCode;
                // Cast by numeric value, so the generic type enum has to keep the same numbering
                // as RecipientTypeCode.
                _recipient.Type = (RecipientTypeCode)item.Type;
                _recipient.UserName = item.UserName;
                list.Add(_recipient);
            }
            return list.ToArray();
        }

        private EnvelopeTemplate[] requestTemplateListSOAP(string[] idList)
        {
            EnvelopeTemplate[] _templateList = null;
            using (var _service = new ServiceWrapper())
            {
                _service.UserName = _email;
                _service.Password = _password;
                _service.IntegratorKey = _INTEGRATOR_KEY;
                // Here blank or whitespace settings are skipped, while several other calls only
                // skip an exact empty string.
                if (!string.IsNullOrWhiteSpace(_sendOnBehalfOfEmail))
                {
                    _service.SendOnBehalfOfEmail = _sendOnBehalfOfEmail;
                }
                if (!string.IsNullOrWhiteSpace(_overrideUrl))
                {
                    _service.Url = _overrideUrl;
                }
                // An empty id list makes no request and returns null.
                if (idList.Count() != 0)
                {
                    _templateList = _service.RequestTemplateList(idList.ToArray(), false);
                    // A null reply or a null first entry is treated as no templates found.
                    if (_templateList == null || _templateList.FirstOrDefault() == null)
                    {
                        _templateList = null;
                    }
                }
            }
            return _templateList;
        }

        private Envelope requestEnvelopeSOAP(string envelopeID)
        {
            Envelope _envelope = null;
            using (var _service = new ServiceWrapper())
            {
                _service.UserName = _email;
                _service.Password = _password;
                _service.IntegratorKey = _INTEGRATOR_KEY;
                if (!string.IsNullOrWhiteSpace(_overrideUrl))
                {
                    _service.Url = _overrideUrl;
                }
                try
                {
                    // Requests the envelope together with its document fields so the OnBase handle
                    // can be read back from each document.
                    _envelope = _service.RequestEnvelopeWithDocumentFields(envelopeID, true);
                }
                catch (Exception e) { ErrorViewerWriter.Write(e); }
            }
            return _envelope;
        }

        private EnvelopePDF requestEnvelopePDFSOAP(string envelopeID)
        {
            EnvelopePDF pdf = null;
            using (var _service = new ServiceWrapper())
            {
                _service.UserName = _email;
                _service.Password = _password;
                _service.IntegratorKey = _INTEGRATOR_KEY;
                if (!string.IsNullOrWhiteSpace(_overrideUrl))
                {
                    _service.Url = _overrideUrl;
                }
                try
                {
                    // Returns the combined PDF; failures are logged and give null.
                    pdf = _service.RequestPDF(envelopeID);
                }
                catch (Exception e) { ErrorViewerWriter.Write(e); }
            }
            return pdf;

        }
        #endregion
        #endregion
    }
}
