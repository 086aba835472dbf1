using Meldanix.Common.Core.UnityForms.CustomActions;
using Meldanix.Core.Forms.Models;
using Meldanix.Core.Forms.Utils;
using Meldanix.Core.ServiceHandlers.Enumerations;

namespace Meldanix.Core.Forms.Services
{
    /// <summary>
    /// Contains service methods needed to support digital forms.
    /// </summary>
    public interface IEFormsService
    {
        /// <summary>
        /// Retrieves a blank form (in PDF format) for the specified document type identifier for Core API requests.
        /// OR
        /// Retrieves the form html for the specific document type identifier for REST API requests.
        /// </summary>
        /// <param name="platformType">Determines which platform (Core API or REST API) the method is being executed by.</param>
        /// <param name="session">The Meldanix Session.</param>
        /// <param name="documentTypeID">The document type identifier.</param>
        /// <param name="institutionID">The institution identifier.</param>
        /// <param name="fromWV">True if the form is requested from a workview dialog; else, false.</param>
        /// <param name="virtualRoot">The relative virtual directory root, for example '/AppNet'.  This parameter is
        /// not required.  It is used to help proc digital form images onto the form.</param>
        /// <param name="mobileGuid">The guid of an originating mobile device, this is used to keep track of
        /// working PDF's while they are edited.  This parameter is not required.</param>
        /// <param name="pathFormProc">The path where to post form images in the forms handler.</param>
        /// <param name="pathFormProcHandler">The forms handler page which posts form images.</param>
        /// <returns>A form byte array in PDF format (for the Core API) OR a form template model that contains form html and template header info (for the REST API)
        /// if a form is available for the specified document type and institution, else returns null.</returns>
        EFormsTemplateModel GetEFormsTemplate(Platform platformType, Session session, long documentTypeID, long institutionID, bool fromWV = false, string virtualRoot = "", string mobileGuid = "", string pathFormProc = "", string pathFormProcHandler = "");

        /// <summary>
        /// This method checks whether or not the passed in Session
        /// is both a Meldanix super administrator and on a revisable document type.
        /// </summary>
        /// <param name="session">The session to be tested</param>
        /// <param name="documentTypeId">The document type to be tested</param>
        /// <returns>'True' if the session is a Meldanix super administrator and they are using a revisable document type; else false</returns>
        bool isInstitutionalSuperUserAndDocTypeRevisable(Session session, long documentTypeId);

        /// <summary>
        /// This method is used to verify a database is still using Institutional Security.
        /// CAUTION: This method is floated for the external world to use.
        ///          No parameters to check, not permission checked.
        /// </summary>
        /// <returns>
        /// This value is used in multiple scenarios where it has to know if the database is still Institutional.
        /// The use case indicates the way the data is used.
        /// If value = true then we should still consider the database institutional.
        /// if value = false then we should consider the database regular.
        /// </returns>
        bool isDatabaseInstitutionalAndDocTypeRevisable(Session session, long documentTypeId);

        /// <summary>
        /// This method is used to return Institutional Security information.
        /// CAUTION: This method is floated for the external world to use.
        ///          No parameters to check, not permission checked.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource the request is coming from</param>
        /// <returns>
        /// InstitutionList containing the Institutional Security setting.
        /// </returns>
        InstitutionList GetInstitutionList(string dataSourceName);

        /// <summary>
        /// Get a list of forms of form type ELECTRONIC received
        /// for creation for this EFormsService instance.
        /// </summary>
        /// <returns>A FormItemsModel containing the form type information</returns>
        FormItemsModel GetCreatableForms(Session session);

        /// <summary>
        /// Get the rendition for the appropriate doc
        /// If no preference is given, the rendition will be
        /// in this order of preference
        ///  1.  PDF is requested
        ///  2.  Native rendition first page only
        ///  3.  First available native rendition
        ///  4.  Null if none of the above exists
        /// </summary>
        /// <param name="session"></param>
        /// <param name="requestedDocument"></param>
        /// <returns></returns>
        Rendition GetDocRendition(Session session, Document requestedDocument, object overrideFileType = null, long revisionId = -1, long fileTypeId = -1, Contexts operatingContext = Contexts.CoreServer);

        /// <summary>
        /// Retrieves the E-Form HTML document that is to be
        /// returned to an HTML request.
        /// e-Forms SP2
        /// This call was added as part of the eForms Fill And
        /// Sign Release. With this release eForms HTML is going
        /// to be supported too. It is also going to support e-signatures.
        /// One way to support this is to change all calls for Doc retrieval.
        /// We are not going to change the existing default calls as its
        /// too much work in the already complicated code.
        /// Instead we have added a new call here.
        /// This gives us more safety as well in that, if something
        /// went wrong in there all the existing code would still
        /// work.
        /// eForms SP3 
        /// Added postData and formPostData to save user input data.
        /// Added another parameters for encoding details.
        /// eForms LMSP5 (Mainline)
        /// Changed return type from HTML Document to EFormsDocumentModel.
        /// This will be given as a JSON to the mobile client.
        /// </summary>
        /// <returns>The form for the specified input</returns>
        EFormsDocumentModel GetHtmlDocument(
            Platform platformType,
            Session session,
            Document requestedDocument,
            string eFormImageProviderUrl,
            bool readOnly,
            string docGuid,
            Rendition docRendition, long keySetId = -1,
            bool autoFillingKeyset = false,
            string formPostData = "",
            long encoding = 0,
            long revisionId = -1,
            long fileTypeId = -1,
            Contexts operatingContext = Contexts.CoreServer,
            string formAction = "",
            object overrideFileType = null);

        /// <summary>
        /// Retrieves the E-Form html document that is to be
        /// returned to a REST request.
        /// </summary>
        /// <param name="session">The users session</param>
        /// <param name="formTemplate">The template of the form that we want to serve up</param>
        /// <param name="formType">The form type of the template we want to serve up</param>
        /// <param name="keysetId">The keyset id of the doc or folder being used to pull data from</param>
        /// <param name="keysetInstanceId">If a form has .doc attachments, this is the item number of the specifc document we want to pull data from</param>
        /// <param name="keysetDataInstanceId">This is the item number of the reference document selected when publishing a keyset</param>
        /// <param name="postData">This is the info pre-populated in the form</param>
        /// <param name="imageProviderUrl">This is the root url to get images</param>
        /// <returns>The form for the specified input</returns>
        EFormsTemplateModel RetrieveAutofilledPageBytesForFormTemplate(Platform platformType,
            Session session,
            Document formTemplate,
            DocumentType formType,
            long keysetId,
            long keysetInstanceId,
            string keysetDataInstanceId,
            PostData postData,
            string imageProviderUrl,
            string formAction = "");

        /// <summary>
        /// Helper function which determines if readonly keywords exist
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="postData">The form postdata</param>
        /// <returns>true: if there are invalid readonly keywords, false: otherwise</returns>
        bool HasInvalidKeywordsAndStripeIfAny(Session session, PostData postData);

        /// <summary>
        /// Gets the E-Form HTML document to be returned to a REST request.
        /// </summary>
        /// <param name="session">The users session</param>
        /// <param name="doc">The Document header that we are viewing the E-Form for</param>
        /// <param name="keysetId">The keyset id of the doc or folder being used to pull data from</param>
        /// <param name="keysetInstanceId">If a form has .doc attachments, this is the item number of the specifc document we want to pull data from</param>
        /// <param name="keysetDataInstanceId">This is the item number of the reference document selected when publishing a keyset</param>
        /// <param name="postData">This is the info pre-populated in the form</param>
        /// <param name="isReadOnly">An indication to view the readonly version of the form</param>
        /// <param name="isDisplayBadEformParsing">An indication to display an error popup about the inability to parse the EForm Resources</param>
        /// <param name="forceReadOnly">An indication ignore any field options on the form to force all fields on a form to be read only</param>
        /// <param name="imageProviderUrl">The RESTful endpoint for retrieving eForm images</param>
        /// <returns></returns>
        EFormsDocumentModel RetrieveAutofilledEFormDocument(Platform platformType,
            Session session,
            Document doc,
            long keysetId,
            long keysetInstanceId,
            long keysetDataInstanceId,
            PostData postData,
            bool isReadOnly,
            bool isDisplayBadEformParsing,
            bool forceReadOnly,
            string imageProviderUrl,
            string formAction = "");

        /// <summary>
        /// Saves eForm post data values to file
        /// </summary>
        /// <param name="session">The OnBase session</param>
        /// <param name="postdata">The post data</param>
        /// <param name="doc">The document object</param>
        /// <param name="institutionID">The insitution ID</param>
        /// <param name="revisionComment">The default revision comment</param>
        /// <returns>The updated eForms Document with the Hidden Keyword Fields saved as Keywords if Available</returns>
        Document SaveFormValues(Session session,
            PostData postdata,
            Document doc,
            long institutionID,
            string revisionComment = "");
    }
}
