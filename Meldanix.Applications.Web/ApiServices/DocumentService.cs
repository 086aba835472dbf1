/*
 * Wraps document operations that each build one request through MeldanixWebBase.Soa: creating a
 * document from existing pages, deleting documents, removing documents from an envelope, adding a
 * document to a lifecycle, and saving a file encoding. Each method sets named parameters, executes
 * the request, and turns the response into ids or localized messages. Instances come from the
 * lazily created singleton, though CreateDocument is static and needs none. CreateDocument and
 * ExecuteDocumentCorrection catch any exception, and DeleteFromEnvelope catches ServiceException;
 * each logs the error and returns a localized message. Delete and SaveEncoding let request errors
 * reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Meldanix.Applications.Web.Entity;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Security;
using Meldanix.Types;
using IRequest = Meldanix.Public.IRequest;

namespace Meldanix.Applications.Web.ApiServices
{
    public class DocumentService : MeldanixServiceBase
    {
        #region ' Singleton implementation '
        /// <summary>
        /// Lazy in its default mode runs the factory once, even when the first calls to Instance
        /// happen at the same time, so all callers share one instance.
        /// </summary>
        private static readonly System.Lazy<DocumentService> service = new System.Lazy<DocumentService>(() => { return new DocumentService(); });

        public static DocumentService Instance
        {
            get { return service.Value; }
        }

        /// <summary>
        /// Private, so Instance is the only way to get an object of this class.
        /// </summary>
        private DocumentService()
        {
        }
        #endregion

        /// <summary>
        /// Sends every argument unchanged as a parameter of the same name and returns the new
        /// document and revision ids. On any exception it logs the error and returns the result
        /// with Message set, and the ids stay as they were on the new result.
        /// </summary>
        public static CreateNewDocumentResult CreateDocument
        (
        long sourceDocumentID,
        long sourceRevisionID,
        long sourceRenditionID,
        long destinationDocumentTypeID,
        string destinationDocumentDate,
        string destinationPageRange,
        string destinationComment,
        string keywordXML,
        string keywordUUID,
        bool initiateWorkflow,
        bool deletePagesFromOriginalDocument,
        string saveAs,
        long destinationDocumentID
        )
        {
            var result = new CreateNewDocumentResult();
            try
            {
                long newDocumentID = 0;
                long newRevisionID = 0;

                IRequest request = MeldanixWebBase.Soa.CreateRequest(@"OnBase\Client", @"DocumentImport\CreateNewDocumentFromExistingPages");
                request.AddParameter("sourceDocumentID", sourceDocumentID);
                request.AddParameter("sourceRevisionID", sourceRevisionID);
                request.AddParameter("sourceRenditionID", sourceRenditionID);
                request.AddParameter("destinationDocumentTypeID", destinationDocumentTypeID);
                request.AddParameter("destinationDocumentDate", destinationDocumentDate);
                request.AddParameter("destinationPageRange", destinationPageRange);
                request.AddParameter("destinationComment", destinationComment);
                request.AddParameter("keywordXML", keywordXML);
                request.AddParameter("keywordUUID", keywordUUID);
                request.AddParameter("initiateWorkflow", initiateWorkflow);
                request.AddParameter("deletePagesFromOriginalDocument", deletePagesFromOriginalDocument);
                request.AddParameter("saveAs", saveAs);
                request.AddParameter("destinationDocumentID", destinationDocumentID);
                IResponse response = MeldanixWebBase.Soa.ExecuteRequest(request);

                // A null value converts to 0 rather than throwing. A non-numeric value throws and
                // is handled by the catch below.
                newDocumentID = System.Convert.ToInt64(response.Parameters.Values["newDocumentID"]);
                newRevisionID = System.Convert.ToInt64(response.Parameters.Values["newRevisionID"]);

                result.DocumentID = newDocumentID;
                result.RevisionID = newRevisionID;
            }
            catch (System.Exception e)
            {
                ErrorViewerWriter.Write(e, true);
                result.Message = Meldanix.Localization.Strings.GetString("STR_RC_FAILED_CREATE_DOC");
            }

            return result;
        }

        /// <summary>
        /// Joins the ids with commas and uses the string overload, e.g. [12, 34] becomes "12,34"
        /// and an empty list becomes "".
        /// </summary>
        public List<string> Delete(List<long> documentIds, bool overrideDocRetention)
        {
            return Delete(String.Join(",", documentIds), overrideDocRetention);
        }

        /// <summary>
        /// Returns one localized message for each error element in the response, so an empty list
        /// means no errors were reported. Exceptions from the request are not caught here.
        /// </summary>
        public List<string> Delete(String documentIds, bool overrideDocRetention)
        {
            List<string> returnVal = new List<string>();

            var request = MeldanixWebBase.Soa.CreateRequest(@"OnBase\CLIENT", @"DocumentSelect\DeleteDocuments");
            request.AddParameter("documentIds", documentIds);
            request.AddParameter("overrideDocRetention", overrideDocRetention);
            //Return any messages from the deletion and give the user feedback.
            foreach (var error in (ElementList)MeldanixWebBase.Soa.ExecuteRequest(request).Parameters.AccessList("errorMessages"))
            {
                string message = Convert.ToString(error.GetProperty("errorMsg"));
                string docName = Convert.ToString(error.GetProperty("docName"));
                // A missing errorMsg converts to an empty string, matches none of these codes, and
                // gets the generic message.
                bool sameUser = message.EqualsIgnoreCultureIgnoreCase("checkOutBySameUser");
                bool diffUser = message.EqualsIgnoreCultureIgnoreCase("checkOutByOtherUser");
                bool noRights = message.EqualsIgnoreCultureIgnoreCase("noRights");
                bool inRetention = message.EqualsIgnoreCultureIgnoreCase("inRetention");
                bool inRetentionExcluded = message.EqualsIgnoreCultureIgnoreCase("inRetentionExcluded");

                // The codes are tested in this order and only the first match adds a message.
                // Check-out and retention messages include the document name; noRights and unknown
                // codes use fixed text without it.
                if (sameUser)
                {
                    returnVal.Add(MeldanixWebBase.Localize("STR_RC_CANNOT_BE_DELETED_BECAUSE_OF_SAME_USER_CHECKOUT", EscapeType.None, docName));
                }
                else if (diffUser)
                {
                    returnVal.Add(MeldanixWebBase.Localize("STR_RC_CANNOT_BE_DELETED_BECAUSE_OF_ANOTHER_USER_CHECKOUT", EscapeType.None, docName));
                }
                else if (inRetention)
                {
                    returnVal.Add(MeldanixWebBase.Localize("STR_RC_CANNOT_BE_DELETED_BECAUSE_OF_RETENTION", EscapeType.None, docName));
                }
                else if (inRetentionExcluded)
                {
                    returnVal.Add(MeldanixWebBase.Localize("STR_RC_CANNOT_BE_DELETED_BECAUSE_OF_RETENTION_EXCLUDED", EscapeType.None, docName));
                }
                else if (noRights)
                {
                    returnVal.Add(MeldanixWebBase.Localize("STR_RC_USER_DOES_NOT_HAVE_RIGHTS", EscapeType.None));
                }
                else
                {
                    returnVal.Add(MeldanixWebBase.Localize("STR_RC_ERRORPROCESSINGREQUEST", EscapeType.None));
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Returns the localized failures as one string separated by "|-|-|", e.g. failures for ids
        /// 5 and 9 give message(5) + "|-|-|" + message(9). An empty string means no document was
        /// reported as failed.
        /// </summary>
        public string DeleteFromEnvelope(string documentIds, long envelopeId)
        {
            string returnStringBuilder = string.Empty;
            var request = MeldanixWebBase.Soa.CreateRequest(@"ONBASE\CLIENT", @"DocumentSelect\DeleteDocumentsFromEnvelope");
            request.AddParameter("documentIDs", documentIds);
            request.AddParameter("envelopeID", envelopeId);
            try
            {
                ElementList errorIDs = MeldanixWebBase.Soa.ExecuteRequest(request).Parameters.AccessList("errorIDs") as ElementList;
                // The capacity is only a sizing hint of about 25 characters per failure.
                StringBuilder returns = new StringBuilder(errorIDs.Count * 25);
                // first keeps the separator off the first entry, so separators appear only between
                // messages.
                bool first = true;
                foreach (Element removed in errorIDs)
                {
                    if (!first)
                    {
                        returns.Append("|-|-|");
                    }
                    else
                    {
                        first = false;
                    }
                    long id = Convert.ToInt64(removed.GetProperty("ID"));
                    returns.Append(Meldanix.Localization.Strings.GetString("STR_RC_CANTREMOVEDOCUMENTFROMENVELOPE", id));
                }
                returnStringBuilder = returns.ToString();
            }
            catch (Meldanix.Public.ServiceException sErr)
            {
                // The result becomes one general error message instead of the list of failures.
                returnStringBuilder = Meldanix.Localization.Strings.GetString("STR_RC_ERRORREMOVINGDOCUMENTSFROMENVELOPE");
                ErrorViewerWriter.Write(sErr, true);
            }

            return returnStringBuilder;
        }

        /// <summary>
        /// Returns a localized success message naming the lifecycle from the response. On any
        /// exception it logs the error and returns a localized error message.
        /// </summary>
        public string ExecuteDocumentCorrection(long documentId, long lifecycleId)
        {
            string responseMessage = string.Empty;
            try
            {
                IRequest request = MeldanixWebBase.Soa.CreateRequest(@"OnBase\MedicalRecords", @"DocumentCorrection\AddDocumentToLifeCycle");
                request.AddParameter("DocumentId", documentId);
                request.AddParameter("lifecycleId", lifecycleId);

                // A null name converts to an empty string, so the success message is still built.
                string lifeCycleName = System.Convert.ToString(MeldanixWebBase.Soa.ExecuteRequest(request).Parameters.Values["LifeCycleName"]);
                responseMessage = Meldanix.Localization.Strings.GetString(nameof(Meldanix.Localization.Keys.STR_RC_SUCCESSFULLYASSIGNEDTOLIFECYCLE), Meldanix.Localization.Strings.StringEscapeType.None, new object[] { lifeCycleName });
            }
            catch (System.Exception e)
            {
                responseMessage = Meldanix.Localization.Strings.GetString(nameof(Meldanix.Localization.Keys.STR_RC_ERRORADDINGDOCUMENTTOWF), Meldanix.Localization.Strings.StringEscapeType.None);
                ErrorViewerWriter.Write(e, true);
            }

            return responseMessage;
        }

        /// <summary>
        /// Returns nothing, and any exception from the request goes to the caller.
        /// </summary>
        public void SaveEncoding(long documentId, long revisionId, long fileTypeId, long encoding)
        {
            IRequest request = MeldanixWebBase.Soa.CreateRequest("GenericViewer", "ImageProvider\\SaveEncoding");
            request.AddParameter("documentId", documentId);
            request.AddParameter("revisionId", revisionId);
            request.AddParameter("fileTypeId", fileTypeId);
            request.AddParameter("encoding", encoding);
            MeldanixWebBase.Soa.ExecuteRequest(request);
        }
    }
}
