using Meldanix.Common.Core.DocumentComposition;
using Meldanix.Core;
using Meldanix.Core.License;
using Meldanix.DocumentComposition.Shared.Data;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.Threading;
using DMData = Meldanix.Core.Document;
using System.Reflection;
using Microsoft.Extensions.Logging;
using Meldanix.Data;
using Meldanix.DocumentComposition.Modules;

namespace Meldanix.DocumentComposition.Core.Modules
{
    /// <summary>
    /// Batch Module for composing a batch of documents.
    /// </summary>
    public class BatchModule : BaseModule, IBatchModule
    {
        /// <summary>
        /// No Document
        /// </summary>
        private const long NODOC = -1;

        /// <summary>
        /// Document Response
        /// </summary>
        internal DocumentResponse DocumentResponse { get; } = new DocumentResponse();

        /// <summary>
        /// Internal Constructor for the Batch Module
        /// </summary>
        /// <param name="session"></param>
        /// <param name="licenseManager">The <see cref="ILicenseManager"/> to be used by this module</param>
        internal BatchModule(ISession session, ILicenseManager licenseManager)
            : base(session, licenseManager)
        {
        }

        /// <summary>
        /// Internal Constructor for the Batch Module with a known template type.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="licenseManager">The <see cref="ILicenseManager"/> to be used by this module</param>
        /// <param name="templateType">Type of the template.</param>
        internal BatchModule(ISession session, ILicenseManager licenseManager, TemplateType templateType)
            : base(session, licenseManager, templateType)
        {
        }

        /// <summary>
        /// Internal Constructor for the Batch Module
        /// </summary>
        /// <param name="session"></param>
        /// <param name="licenseManager">The <see cref="ILicenseManager"/> to be used by this module</param>
        /// <param name="databaseContext"></param>
        internal BatchModule(ISession session, ILicenseManager licenseManager, DatabaseContext databaseContext)
            : base(session, licenseManager, databaseContext)
        {
        }

        /// <summary>
        /// Batch Module Constructor
        /// </summary>
        /// <param name="session"></param>
        public BatchModule(ISession session)
            : this(session, Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName))
        {
        }

        /// <summary>
        /// Batch Module Constructor with known template type.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="templateType">Type of the template.</param>
        public BatchModule(ISession session, TemplateType templateType)
            : this(session, Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName), templateType)
        {
        }

        /// <summary>
        /// Template ID
        /// </summary>
        private long TemplateID { get; set; }

        /// <summary>
        /// Document ID
        /// </summary>
        private long DocID { get; set; }

        /// <summary>
        /// Object ID
        /// </summary>
        private long ObjectID { get; set; }

        /// <summary>
        /// Return XML
        /// </summary>
        private string Xml { get; set; }

        /// <summary>
        /// Inherit Keywords
        /// </summary>
        private bool? InheritKeywords { get; set; }

        /// <summary>
        /// Override Template Keywords
        /// </summary>
        private bool OverrideTemplate { get; set; }

        /// <summary>
        /// Document Type ID
        /// </summary>
        private long? DocTypeID { get; set; }

        /// <summary>
        /// Lock for Database Throttling
        /// </summary>
        private object ThrottleLock
        {
            // The lock object is kept in the server cache under one key for each data source, so
            // every BatchModule on the same data source shares it. The first caller creates and
            // stores it.
            get
            {
                ServerCache cache = DataSource.GetCache(Session.DataSourceName);

                if (!cache.TryGetItem(CacheKey.BatchProcessingThrottleLock, out object throttleLock))
                {
                    throttleLock = new object();
                    cache.AddItem(CacheKey.BatchProcessingThrottleLock, throttleLock);
                }

                return throttleLock;
            }
        }

        /// <summary>
        /// The creation of a revision will be attempted if possible.
        /// </summary>
        private bool CreateRevisionIfPossible { get; set; }

        /// <summary>
        /// The ID of the document that the composed document will be a revision of.
        /// </summary>
        private long CreateRevisionOf { get; set; }

        /// <summary>
        /// The ID of the LifeCycle to place the document on after archiving.
        /// </summary>
        private long LifeCycleID { get; set; }

        /// <summary>
        /// A list of properties to transfer of the form "name=value;" in Base64
        /// </summary>
        private string ScopedPropertyBag { get; set; }

        /// <summary>
        /// Use Session Property Bag during composition.
        /// </summary>
        private bool UseSessionPropertyBag { get; set; }

        /// <summary>
        /// Use Scoped Property Bag during composition.
        /// </summary>
        private bool UseScopedPropertyBag { get; set; }

        /// <summary>
        /// Use Persistent Work Item Property Bag during composition.
        /// </summary>
        private bool UsePersistentWorkItemPropertyBag { get; set; }

        /// <summary>
        /// Composed Document Info
        /// </summary>
        private Meldanix.Core.Document ComposedDocumentInfo
        {
            // Null is ignored, so an earlier composed document stays on the response.
            set
            {
                if (value != null)
                {
                    DocumentResponse.ComposedDocument = value;
                }
            }
        }

        /// <summary>
        /// Document Bytes
        /// </summary>
        private byte[] DocumentBytes
        {
            set
            {
                DocumentResponse.DocumentBytes = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether gets or sets the success flag.
        /// </summary>
        private bool Success
        {
            // A response whose Success was never set reads as false.
            get
            {
                var success = false;
                if (DocumentResponse.Success.HasValue)
                {
                    success = DocumentResponse.Success.Value;
                }

                return success;
            }

            set
            {
                DocumentResponse.Success = value;
            }
        }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        private string Error
        {
            // A null or empty error reads as string.Empty.
            get
            {
                var error = string.Empty;
                if (!string.IsNullOrEmpty(DocumentResponse.Error))
                {
                    error = DocumentResponse.Error;
                }

                return error;
            }

            set
            {
                DocumentResponse.Error = value;
            }
        }

        /// <summary>
        /// Adds a batch document composition request.
        /// </summary>
        /// <param name="documentId">The document id.</param>
        /// <param name="objectId">The object id.</param>
        /// <param name="xml">The XML data.</param>
        /// <param name="synchronous">
        /// if set to <c>true</c> will process the request as a synchronous one
        /// and immediately save the document to the system.
        /// </param>
        /// <param name="inheritKeywords">if set to <c>true</c> the keywords will be inherited.</param>
        /// <param name="templateId">The template id.</param>
        /// <param name="overrideTemplate">if set to <c>true</c> the template override settings are used.</param>
        /// <param name="documentTypeId">The document type id to use.</param>
        /// <param name="createRevisionIfPossible">if set to <c>true</c> the resulting document will be a revision with keywords inherited from the original document and,
        /// if a parentDocumentNum is provided, the revision will be associated to the parent document.</param>
        /// <param name="parentDocumentNum">The parent document id that the resulting document will be a revision of
        /// if createRevisionIfPossible is set to true</param>
        /// <param name="accessToken">Allow the request to execute as a security provider user instead of the current user</param>
        /// <param name="lifeCycleId">The ID of the LifeCycle to transfer the document to.</param>
        /// <param name="scopedPropertyBag">List of Base64 Properties to reinsert through Document Composition.</param>
        /// <param name="useSessionPropertyBag">Bool to add the Session Properties to the returned document.</param>
        /// <param name="useScopedPropertyBag">Bool to add the list of properties passed in on the document.</param>
        /// <param name="usePersistentWorkItemPropertyBag">Use Persistent Work Item Property Bag during composition</param>
        /// <returns>The document response.</returns>
        public DocumentResponse AddBatchRequest(long documentId, long objectId, string xml, bool synchronous,
                                                bool? inheritKeywords, long templateId, bool overrideTemplate,
                                                long? documentTypeId, bool createRevisionIfPossible = false, long parentDocumentNum = NODOC,
                                                string accessToken = null, long lifeCycleId = 0, string scopedPropertyBag = null,
                                                bool useSessionPropertyBag = false, bool useScopedPropertyBag = false, bool usePersistentWorkItemPropertyBag = false)
        {
            // Either licence enables both paths. The enterprise licence is checked again later to
            // decide throttling.
            bool hasLicense = false;

            //is composition even enabled?
            if (LicenseManager.TryAcquireServerLicense(ServerProductCode.DocumentComposition, out LicenseBase _)
                || LicenseManager.TryAcquireServerLicense(ServerProductCode.EnterpriseDocumentComposition, out LicenseBase _))
            {
                hasLicense = true;
            }

            // A request needs at least one source: a document ID, an object ID or XML. It also
            // needs a template ID other than zero. With override, the document type must not be
            // zero or negative. A null documentTypeId makes the lifted comparison false, so it
            // passes this check. xml.Length is only evaluated when both IDs are zero; a null xml
            // then throws NullReferenceException.
            if ((documentId == 0 &&
                 objectId == 0 &&
                 xml.Length == 0) ||
                 (templateId == 0 || (overrideTemplate && documentTypeId <= 0)))
            {
                throw new InvalidOperationException("The request doesn't contain the needed variables.");
            }

            // Results from any earlier call are cleared from DocumentResponse first.
            DocumentResponse.ComposedDocument = null;
            DocumentBytes = null;
            DocumentResponse.Success = null;
            Error = null;
            DocumentResponse.Exception = null;
            DocumentResponse.RevisionMatches = null;
            DocID = documentId;
            ObjectID = objectId;
            Xml = xml;
            TemplateID = templateId;
            OverrideTemplate = overrideTemplate;
            DocTypeID = documentTypeId;
            InheritKeywords = inheritKeywords;
            CreateRevisionIfPossible = createRevisionIfPossible;
            // When no revision is requested, CreateRevisionOf stays NODOC (-1) even if a parent
            // number was passed.
            CreateRevisionOf = createRevisionIfPossible ? parentDocumentNum : NODOC;
            LifeCycleID = lifeCycleId;
            ScopedPropertyBag = scopedPropertyBag;
            UseSessionPropertyBag = useSessionPropertyBag;
            UseScopedPropertyBag = useScopedPropertyBag;
            UsePersistentWorkItemPropertyBag = usePersistentWorkItemPropertyBag;

            // The template is loaded here. A bad templateId fails before any licence or rights
            // check.
            ConfigModule configModule = new ConfigModule(Session);
            Template template = Utility.GetTemplate(Session, templateId);

            using (Module module = new Module(Session))
            {
                if (!module.IsSecurityOverridden(accessToken))
                {
                    // Rights are checked only when the access token does not override security.
                    bool canCompose = false;
                    foreach (TemplateRights rights in configModule.GetAllRightsForTemplate(template))
                    {
                        if (rights.CanCreateFormLetter)
                        {
                            canCompose = true;
                            break;
                        }
                    }

                    if (!canCompose)
                    {
                        throw new SessionDoesNotHaveRightsException(string.Format("User '{0}' ({1}) does not have permission to compose this template.", Session.User.Name, Session.User.ID));
                    }
                }
            }

            // The store needs a document type from the template or from the request. A null
            // DocTypeID counts as no document type.
            if (template.DestDocumentTypeID <= 0 && (DocTypeID ?? 0) <= 0)
            {
                throw new ArgumentException(string.Format("Document Type to store the composed document was not found on the request or on template '{0}'.", template.ID));
            }

            if (template.Type == TemplateType.V1)
            {
                throw new ArgumentException(string.Format("Template '{0}' is a Document Composition Version 1 Template which is no longer supported", template.ID));
            }

            // The licence is checked only after validation, rights and template checks. Those
            // errors are therefore raised before a licensing error.
            if (synchronous) //Synchronous path.
            {
                if (!hasLicense)
                {
                    throwLicenseException();
                }

                // Failures inside composition do not throw. They come back through
                // DocumentResponse with Success false. Only validation, rights and licence
                // failures leave this method as exceptions.
                composeDocument(template, accessToken);
            }
            else //Otherwise, place in DB for processing
            {
                if (!hasLicense)
                {
                    throwLicenseException();
                }

                // The queued path only inserts the request. Success here means the request was
                // stored, not that a document was composed.
                sendAsyncRequestForV2();
            }

            // These per-request values are cleared after each call. DocumentResponse is the same
            // instance on every call and is not cleared here.
            DocID = 0;
            ObjectID = 0;
            Xml = string.Empty;
            TemplateID = 0;
            OverrideTemplate = false;
            InheritKeywords = inheritKeywords;
            DocTypeID = 0;
            LifeCycleID = 0;
            ScopedPropertyBag = string.Empty;
            UseSessionPropertyBag = false;
            UseScopedPropertyBag = false;
            UsePersistentWorkItemPropertyBag = false;

            // The same DocumentResponse object is returned on every call to this module.
            return DocumentResponse;
        }

        /// <summary>
        /// Throws the license exception.
        /// </summary>
        private void throwLicenseException()
        {
            throw new InvalidLicensingException(
                 "You must have a license for Document Composition or Enterprise Document Composition to access this service.");
        }

        /// <summary>
        /// Composes the document.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <param name="accessToken">
        /// Allow the request to execute as a security provider user instead of the current user
        /// </param>
        private void composeDocument(Template template, string accessToken = null)
        {
            try
            {
                // Only the enterprise licence skips the throttle. Holding just the standard
                // Document Composition licence still gets the delay.
                if (!LicenseManager.TryAcquireServerLicense(ServerProductCode.EnterpriseDocumentComposition, out LicenseBase _))
                {
                    // The 10 second sleep happens while the shared lock is held, so synchronous
                    // requests without the enterprise licence run one at a time. Three such
                    // requests arriving together finish after about 10, 20 and 30 seconds.
                    lock (ThrottleLock)
                    {
                        // Throttle on-demand synchoronous requests if sufficient advantage API licences are not available.
                        Thread.Sleep(10000);
                    }
                }

                //The request will at a minimum do an Archive.  If the archive is enabled it may also
                //do an print, email and fax on the composed document.
                using (Module module = new Module(Session))
                {
                    //create a request from here.
                    DocumentRequest request = new DocumentRequest(new DocumentRequestData());
                    request.RequestData.TemplateID = TemplateID;
                    request.RequestData.DocID = DocID;
                    request.RequestData.Xml = Xml;
                    request.RequestData.ObjectID = ObjectID;
                    request.RequestData.CreateRevisionIfPossible = CreateRevisionIfPossible;
                    request.RequestData.CreateRevisionOf = CreateRevisionOf;
                    request.AccessToken = accessToken;
                    request.RequestData.LifeCycleID = LifeCycleID;
                    request.ScopedPropertyBag = ScopedPropertyBag;
                    request.RequestData.UseSessionPropertyBag = UseSessionPropertyBag;
                    request.RequestData.UseScopedPropertyBag = UseScopedPropertyBag;
                    request.RequestData.UsePersistentWorkItemPropertyBag = UsePersistentWorkItemPropertyBag;

                    // With override, request values win and the template only fills in nulls. For
                    // example, a template with InheritKeywords true and type 12 and a request with
                    // false and 5 gives false and 5.
                    if (OverrideTemplate)
                    {
                        request.RequestData.InheritKeywords = InheritKeywords ?? template.InheritKeywords;
                        request.RequestData.DocTypeID = DocTypeID ?? template.DestDocumentTypeID;
                    }
                    else
                    {
                        // Without override, keyword inheritance is on if either side asks for it.
                        // The template's document type wins whenever it is positive. The same
                        // inputs as above give true and 12, and the request's 5 is used only when
                        // the template type is zero or less.
                        request.RequestData.InheritKeywords = ((InheritKeywords ?? false) || template.InheritKeywords);
                        request.RequestData.DocTypeID = template.DestDocumentTypeID > 0 ? template.DestDocumentTypeID : DocTypeID.GetValueOrDefault();
                    }

                    //Start the work on the request
                    module.ComposeDocument(request);

                    // Archiving runs after composition on the same request object, and
                    // DocumentResults is read from that request afterwards.
                    var doc = module.ArchiveDocument(request);

                    ComposedDocumentInfo = doc;
                    DocumentBytes = request.DocumentResults;
                    Success = true;
                }
            }
            catch (MultipleRevisionMatchesException m)
            {
                Success = false;
                Error = m.Message;

                DocumentResponse.RevisionMatches = m.MatchingDocuments;
                DocumentResponse.Exception = m;
                Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", m);
            }
            catch (RevisionFailedException r)
            {
                Success = false;
                Error = r.Message;

                DocumentResponse.Exception = r;
                Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", r);
            }
            catch (Exception ex)
            {
                Success = false;
                Error = ex.Message;

                DocumentResponse.Exception = ex;
                Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", ex);
            }
        }

        /// <summary>
        /// Sends the async request for v2.
        /// </summary>
        private void sendAsyncRequestForV2()
        {
            try
            {
                DocumentRequestData data = new DocumentRequestData();

                //Get the template for the request.
                Template template = Utility.GetTemplate(Session, TemplateID);

                // This first value is always replaced in both branches below.
                data.DocTypeID = template.DestDocumentTypeID;
                data.TemplateID = template.ID;

                // These rules must stay the same as in composeDocument, so that queued and
                // synchronous requests resolve keywords and document type the same way.
                if (OverrideTemplate)
                {
                    data.InheritKeywords = InheritKeywords ?? template.InheritKeywords;
                    data.DocTypeID = DocTypeID ?? template.DestDocumentTypeID;
                }
                else
                {
                    data.InheritKeywords = ((InheritKeywords ?? false) || template.InheritKeywords);
                    data.DocTypeID = template.DestDocumentTypeID > 0 ? template.DestDocumentTypeID : DocTypeID.GetValueOrDefault();
                }

                data.Xml = Xml;
                data.DocID = DocID;
                data.ObjectID = ObjectID;
                data.CreateRevisionIfPossible = CreateRevisionIfPossible;
                data.CreateRevisionOf = CreateRevisionOf;
                data.LifeCycleID = LifeCycleID;
                data.UseSessionPropertyBag = UseSessionPropertyBag;
                data.UseScopedPropertyBag = UseScopedPropertyBag;
                data.UsePersistentWorkItemPropertyBag = UsePersistentWorkItemPropertyBag;
                // The request time is local server time.
                data.RequestTime = DateTime.Now;

                BatchDataAccess.InsertRequest(data);

                Success = true;
            }
            catch (Exception ex)
            {
                Success = false;
                // The caller gets a generic localized message instead of the exception text. The
                // exception is only logged and is not attached to the response.
                Error = Localization.Strings.GetString("STR_RC_ONBASE_ENCOUNTERED_UNKNOWN_ERROR");
                Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", ex);
            }
        }

        /// <summary>
        /// Tries to parse the revision matches from the error message.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="documentIDs">A list of ids if parse is successful.</param>
        /// <returns>
        /// True if successful.
        /// </returns>
        public bool TryParseRevisionMessage(string errorMessage, out IEnumerable<long> documentIDs)
        {
            List<long> temps = new List<long>();

            //find the list after "(" and ")"
            int indexOfStart = errorMessage.IndexOf("(");
            int indexOfEnd = errorMessage.IndexOf(")");

            //make sure that we found indicators of where to begin trying to parse
            if (indexOfStart <= 0 || indexOfEnd <= 0 || indexOfStart >= indexOfEnd || indexOfEnd == indexOfStart + 1)
            {
                documentIDs = null;
                return false;
            }

            //get the list indicated from the above
            string[] items = errorMessage.Substring(indexOfStart + 1, (indexOfEnd - indexOfStart) - 1)
                .Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

            //try converting the items found to dids
            for (int i = 0; i < items.Length; i++)
            {
                try
                {
                    //we found a did
                    long did = Convert.ToInt64(items[i].Trim());
                    temps.Add(did);
                }
                catch
                {
                    //we found a non did so log that something is wrong with the request
                    Logger.ILogger.LogWithProfile(LogLevel.Warning, "Document Composition", "There was an error while parsing an error message for the Document Composition Service.");
                }
            }

            //display what was found on this last request
            if (temps.Count > 0)
            {
                documentIDs = temps;
                return true;
            }

            documentIDs = null;
            return false;
        }

    }
}
