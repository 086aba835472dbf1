using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Adapters;
using Meldanix.Common.Core.Forms;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;
using Meldanix.Core.Adapters;
using Meldanix.Core.AdministrationServices;
using Meldanix.Core.Forms.Data;
using Meldanix.Core.PlatformRuntimeServicesExtensions;
using Meldanix.Core.PlatterManagement;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using Meldanix.PlatformRuntimeServices;
using FenteLor;
using Meldanix.StateStore.Abstractions;
using Meldanix.Types;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using Guard = Meldanix.Common.Guard;
using Factory = Meldanix.Core.PlatterManagement.Factory;
using InstitutionFilteringLevel = Meldanix.InstitutionLevel;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// Form filler context backed by a core Session; it answers from the rendition when one is set,
    /// and from the document type when it is a new form.
    /// </summary>
    public class FormFillerContext : FormFillerContextBase
    {
        /// <summary>
        /// File type IDs checked against the first page: 27 marks a virtual form page, 24 an
        /// electronic form page.
        /// </summary>
        private const long FormFileTypeID = 27;
        private const long ElectronicFormFileTypeID = 24;

        private Rendition _rendition;
        private IDocumentType _doctype;

        /// <summary>
        /// Provides context information for the form filler
        /// </summary>
        public FormFillerContext() { }

        /// <summary>
        /// Provides context information for the form filler
        /// </summary>
        /// <param name="session"></param>
        public FormFillerContext(Session session)
        {
            CoreSession = session;
        }

        #region FormFillerContext-specific implementation
        /// <summary>
        /// If the specified document has documents, this value is true; otherwise it is false.
        /// </summary>
        public override bool HasDocument
        {
            // HasDocument depends only on whether a rendition is set, not on whether that
            // rendition has pages.
            get { return Rendition != null; }
        }

        /// <summary>
        /// If the session user has the config.viewencryptedkeywords privilege, then AccessEncryptedKeywords is true; Otherwise it is false.
        /// </summary>
        public override bool AccessEncryptedKeywords
        {
            get { return User.AccessPermissions(CoreSession, ClientPrivilege.EncryptedKeywordsAccess2); }
        }

        /// <summary>
        /// Returns a UserInfoAdapter for the specified user id.
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public override IUserInfoAdapter GetUserInfo(long userid)
        {
            // Reads from the cached user info for the session's data source rather than querying
            // the database for each call.
            UserInfo user = CachedUserInfoProvider.GetCachedUserInfo(CoreSession.DataSourceName).Find(userid);

            var retVal = new UserInfoAdapter( user );

            return retVal;
        }

        /// <summary>
        /// Gets user info for the session user
        /// </summary>
        /// <returns></returns>
        public override IUserInfoAdapter GetCurrentUserInfo()
        {
            return GetUserInfo(CoreSession.User.ID);
        }

        /// <summary>
        /// Gets user info for the user who created or stored the rendition initially.
        /// </summary>
        /// <returns></returns>
        public override IUserInfoAdapter GetDocumentUserInfo()
        {
            // Without a document, this returns an adapter that wraps null instead of returning
            // null itself, so callers always get an adapter.
            if (HasDocument)
                return GetUserInfo(this.Rendition.Document.UserID);
            else
                return new UserInfoAdapter(null);
        }

        /// <summary>
        /// Retrieves keywords set from service backed keyword types
        /// </summary>
        public override KeywordList GetDataSet(long keywordTypeId)
        {
            KeywordType type = KeywordType.GetKeywordTypes(CoreSession.DataSourceName).Find(keywordTypeId);

            var retVal = new KeywordList();

            // An empty filter string asks for the whole data set; the using block disposes of the
            // results once they have been copied into the list.
            using (KeywordDataSetResults results = KeywordDataSet.GetDataSet(CoreSession, type, string.Empty))
            {
                foreach (Keyword kwd in results)
                {
                    retVal.Add(kwd);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Gets a new auto incremented keyword.
        /// </summary>
        public override Keyword GetAutoIncrementKeyword(long keywordtypeid)
        {
            KeywordType keywordType = KeywordType.GetKeywordTypes(CoreSession.DataSourceName).Find(keywordtypeid);

            Keyword keyword = AutoIncrementKeywordManager.GetNextKeyword(CoreSession, keywordType);

            return keyword;
        }

        /// <summary>
        /// The text encoding used by the form filler.
        /// </summary>
        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }

        /// <summary>
        /// The culture used by the form filler.
        /// </summary>
        public override CultureInfo Culture
        {
            get { return CultureInfo.CurrentCulture; }
        }

        /// <summary>
        /// The session for this form
        /// </summary>
        public override ISession Session
        {
            get { return CoreSession; }
        }

        /// <summary>
        /// Finds the specified keywordtype by the typeid
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        public KeywordType FindKeywordTypeById(long typeid)
        {
            return KeywordType.GetKeywordTypes(CoreSession.DataSourceName).Find(typeid);
        }

        /// <summary>
        /// Throws an exception if the options specify that the unset keyword values are optional.
        /// </summary>
        public void ThrowOptionalInvalidKeywordValueException(string s, KeywordType keywordtype, string controlValue, FailureOptions options)
        {
            CommonCoreGuard.ThrowOptionalInvalidKeywordValueException(s, keywordtype, controlValue, options);
        }

        /// <summary>
        /// Gets post data object for the document and the current page.
        /// </summary>
        public override PostData GetPostData()
        {
            // Both the session and a rendition are required; GetPostData is only valid for an
            // existing document.
            Guard.VerifyArgumentNotNull(CoreSession, "Session");
            Guard.VerifyArgumentNotNull(Rendition, "Rendition");

            DocumentPageList pages = Rendition.Pages;
            if (pages.Count > 0)
            {
                var page = pages[0];

                // A first page of the virtual form file type holds no post data, so this returns
                // null; it also returns null when there are no pages.
                if (page.FileType.ID != FormFileTypeID)
                {
                    using (var stream = Meldanix.Core.PlatterManagement.Factory.GetRetrieval(CoreSession).GetStream(page))
                    {
                        return PostData.FromStreamWithEncoding(stream, Rendition.TextEncoding);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a document query.
        /// </summary>
        /// <returns></returns>
        public override IDocumentQueryAdapter GetDocumentQuery()
        {
            // The security override only covers building the query; the returned query runs after
            // the override has been disposed.
            using (CoreSession.Security.OverrideDocumentQuerySecurityChecks())
            {
                var query = new DocumentQuery(CoreSession);
                query.ConsumeQuery = false;
                return new DocumentQueryAdapter(query);
            }
        }

        /// <summary>
        /// If the form is for a new stored document, this value is true; Otherwise, it is false because the form is for viewing or updating a document.
        /// </summary>
        public override bool IsNewForm
        {
            // A new form is recognised by its document type having been set through the
            // DocumentType setter.
            get { return _doctype != null; }
        }

        /// <summary>
        /// Returns true if the form is a virtual form, which is determined by finding the electronic form for the specified doctype ID;
        /// Otherwise, it returns false because the form is an electronic form and the form is created by loading the form text from a cabinet file. 
        /// If executeAsSupervisor is true, the document type level privilege checks are overwritten when retrieving the electronic form. 
        /// This parameter is useful for rendering internal personal form css files such as electronicform_default.css. 
        /// </summary>
        public override bool IsVirtualForm
        {
            get
            {
                Guard.VerifyArgumentNotNull(Rendition, "Rendition");

                var pages = new DocumentPageList();
                // Overrides the view and list privilege checks only while the latest revision's
                // pages are loaded.
                using (CoreSession.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.ViewDocument, DocumentPrivilege.ListDocuments }))
                {
                    // the document contained in the rendition might not include the latestRevison, that's why we need to create a new query to document
                    // and get its default rendition.
                    // the service DM_GetQueryDocuments does not return documentrevision info so we need to call the DM_GetDocument service separately
                    pages = Rendition.Document.DefaultRenditionOfLatestRevision.Pages;
                }

                bool virtualForm = false;
                if (pages.Count > 0)
                {
                    virtualForm = pages[0].FileTypeID == FormFileTypeID;
                }
                else // electronic forms must have pages - maybe this is a zonal form with an out of date index?
                {
                    // A document with no pages is treated as a virtual form.
                    virtualForm = true;
                }

                return virtualForm;
            }
        }

        /// <summary>
        /// Returns true if the form is an electronic form and the form is created by loading the form text from a cabinet file. 
        /// Returns false if the form is a virtual form, which is determined by finding the electronic form for the specified doctype ID;
        /// </summary>
        /// <remarks> Will also return true when current form is neither a virtual form nor an HTML form (e.g. a rendition with a first emf page) </remarks>
        public override bool IsElectronicForm
        {
            get
            {
                // Defaults to true, so a null rendition or a rendition with no pages counts as an
                // electronic form.
                bool electronicform = true;
                if (Rendition != null)
                {
                    DocumentPageList pages = Rendition.Pages;
                    if (pages.Count > 0)
                    {
                        electronicform = pages[0].FileTypeID == ElectronicFormFileTypeID;
                    }
                }

                return electronicform;
            }
        }

        /// <summary>
        /// A reference to the current ElectronicForm.
        /// </summary>
        public ElectronicForm ElectronicForm
        {
            get
            {
                // When the user has no institution, 0 is passed as the institution ID.
                return ElectronicForm.GetElectronicFormRevision(CoreSession, Rendition.Document, InstitutionID ?? 0);
            }
        }

        /// <summary>
        /// If the electronic form is for system forms, this value is true; otherwise it is false.
        /// </summary>
        public override bool IsSystemForm
        {
            get
            {
                if (Rendition != null)
                {
                    var form = ElectronicForm;
                    if (form != null)
                    {
                        // This is a system form when the form revision's own document is the
                        // current document.
                        return form.DocumentID == Rendition.Document.ID;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the id of the template document for a system electronic form rendition
        /// </summary>
        public override long TemplateDocumentId
        {
            get
            {
                var form = ElectronicForm;
                // Returns 0 when no electronic form is found.
                return form == null ? 0 : form.DocumentID;
            }
        }

        /// <summary>
        /// Returns the id of the current document
        /// </summary>
        public override long DocumentId
        {
            get { return Rendition.Document.ID; }
        }

        /// <summary>
        /// Retrieves the indicated document
        /// </summary>
        /// <param name="docid"></param>
        /// <returns></returns>
        public override IDocumentAdapter GetDocument(long docid)
        {
            using (CoreSession.Security.OverrideDocumentQuerySecurityChecks())
            {
                return new DocumentAdapter(Document.FromID(CoreSession, docid));
            }
        }

        /// <summary>
        /// Gets a collection of standalone keyword records for a given document.
        /// </summary>
        public override KeywordRecordList KeywordRecords
        {
            get
            {
                return Rendition.Document.KeywordRecords;
            }
        }

        /// <summary>
        /// Gets the document date on the document.
        /// </summary>
        public override string DocumentDate
        {
            get { return Rendition.Document.DocumentDate.ToString(DateFormat); }
        }

        /// <summary>
        /// Gets the date stored on the document.
        /// </summary>
        public override string DateStored
        {
            get { return Rendition.Document.DateStored.ToString(DateFormat); }
        }

        /// <summary>
        /// Gets the time stored on the document.
        /// </summary>
        public override string TimeStored
        {
            get { return Rendition.Document.DateStored.ToString(TimeFormat); }
        }

        /// <summary>
        /// Gets the StripCurrencySymbols value from the system properties.
        /// </summary>
        public override bool StripCurrencySymbols
        {
            get { return SystemProperties.GetSystemProperties(CoreSession.DataSourceName).StripCurrencySymbols; }
        }

        /// <summary>
        /// Get the stream for the current page.
        /// </summary>
        /// <returns></returns>
        public override Stream GetPageStream()
        {
            return GetPageStream(this.Page);
        }

        /// <summary>
        /// Gets the stream for the page.
        /// </summary>
        /// <returns></returns>
        public override Stream GetPageStream(IDocumentPageAdapter page)
        {
            return Factory.GetRetrieval(CoreSession).GetStream(page.GetDataObject<DocumentPage>());
        }

        /// <summary>
        /// Gets the electronic form skeleton for the doctype.
        /// </summary>
        /// <exception cref="InvalidOperationException">thrown when the factory can't find the electronic form for the doctype id.</exception>
        /// <returns></returns>
        public override Stream GetSkeletonStream()
        {
            var revisions = ElectronicFormRevision.GetElectronicFormRevisions(CoreSession.DataSourceName);
            ElectronicForm skeletonForm = null;
            // When several revisions match, the last one in the list is kept; revisions with a
            // negative RevisionID are skipped.
            foreach (var revision in revisions)
            {
                if (revision.DocumentTypeID == DocumentType.ID && revision.RevisionID > -1)
                {
                    skeletonForm = new ElectronicForm(CoreSession, revision);
                }
            }

            if (skeletonForm == null)
            {
                throw new InvalidOperationException("Could not find electronic form for document type id.");
            }

            return skeletonForm.TemplateStream;
        }

        /// <summary>
        /// Expands the keywordrecords for keysets.
        /// </summary>
        public override KeywordRecordList ExpandKeysets(KeywordRecordList list, long keysetID, long keysetInstanceID, long keysetDataInstanceID)
        {
            // this little mess is necessary to set up the keysets appropriately
            (DocumentType as Meldanix.Core.DocumentType).CreateDocument(CoreSession).ApplyKeywordRecords(list);

            // Must run after keyword records have been applied to a new document of this type;
            // only the keyset ID and instance ID are passed on, not keysetDataInstanceID.
            var context = new DocumentTypeExpansionContext(CoreSession, DocumentType as Meldanix.Core.DocumentType, list)
            {
                KeysetID = keysetID,
                KeywordRecordInstanceID = keysetInstanceID,
                Options = KeysetExpansionOptions.ExpandKeywords
            };

            return KeysetExpansion.ExpandTypeDocumentTypeKeyset(CoreSession, context);
        }

        /// <summary>
        /// Retrieves available keyword types from the core session.
        /// </summary>
        public override KeywordTypeList KeywordTypes
        {
            get { return KeywordType.GetKeywordTypes(CoreSession.DataSourceName); }
        }

        private string DateFormat
        {
            get
            {
                return CoreSession.DateFormat;
            }
        }

        /// <summary>
        /// If this forms session holds a time format
        /// </summary>
        public string TimeFormat
        {
            get
            {
                return CoreSession.TimeFormat;
            }
        }

        /// <summary>
        /// The CoreSession for this form
        /// </summary>
        internal Session CoreSession
        {
            get; set;
        }

        /// <summary>
        /// Gets/sets the rendition.
        /// </summary>
        public Rendition Rendition
        {
            get { return _rendition; }
            // Setting a rendition with pages moves Page to its first page; a null rendition or one
            // with no pages leaves the previous Page in place.
            set
            {
                _rendition = value;

                if (_rendition != null)
                {
                    if (_rendition.Pages.Count > 0)
                    {
                        Page = new DocumentPageAdapter(_rendition.Pages[0]);
                    }
                }
            }
        }

        public override IDocumentPageAdapter Page { get; protected set; }

        /// <summary>
        /// Gets the display type of the form, which is determined by the pages that belong to the rendition.
        /// </summary>
        public FormDisplayType FormDisplayType
        {
            get
            {
                var type = Page.FormDisplayType;
                // Any non-HTML display type becomes Unrecognized when no electronic form revision
                // can be found for the document.
                if (type != FormDisplayType.Html && ElectronicForm == null)
                {
                    type = FormDisplayType.Unrecognized;
                }
                return type;
            }
        }

        /// <summary>
        /// Gets the converted OnBase.NET type of this doctype
        /// </summary>
        public override IDocumentType DocumentType
        {
            get
            {
                // A document type set for a new form takes precedence over the rendition's
                // document type.
                if (IsNewForm)
                {
                    return GetDocumentTypeOfNewForm();
                }

                return GetDocumentTypeOfExistingForm();
            }

            set
            {
                _doctype = value;
            }
        }

        private IDocumentType GetDocumentTypeOfExistingForm()
        {
            return Rendition.Document.DocumentType;
        }

        private IDocumentType GetDocumentTypeOfNewForm()
        {
            return _doctype;
        }

        /// <summary>
        /// Gets an Institution ID
        /// </summary>
        public override long? InstitutionID
        {
            get
            {
                return CoreSession.User.InstitutionID;
            }
        }

        /// <summary>
        /// Prevents the MailRoomProcessing from applying institution aware
        /// </summary>
        public override bool HasInstitutions
        {
            get
            {
                // Institutions count as in use for every institution level except Level0 and
                // UserInstitution.
                return SystemProperties.GetSystemProperties(CoreSession.DataSourceName).InstitutionLevel != InstitutionFilteringLevel.Level0 &&
                       SystemProperties.GetSystemProperties(CoreSession.DataSourceName).InstitutionLevel != InstitutionFilteringLevel.UserInstitution;
            }
        }

        /// <summary>
        /// If the page is readonly, then its value is True. Otherwise, its value is desiredRO.
        /// </summary>
        public override bool CheckReadOnly(bool desiredRO)
        {
            
            // A read-only page always forces true; otherwise the caller's own choice is returned.
            if (Page != null && Page.IsReadOnly)
                return true;
            else
                return desiredRO;
        }

        /// <summary>
        /// Checks if the page is static HTML.
        /// </summary>
        /// <remarks>OBESpecification</remarks>
        public override bool IsStaticHtml
        {
            get { return Page != null && Page.IsStaticHtml; }
        }

        /// <summary>
        /// Checks if the document is an HTML document.
        /// </summary>
        /// <remarks>OBESpecification</remarks>
        public override bool IsHtml
        {
            get { return Page != null && Page.IsHtml; }
        }

        /// <summary>
        /// Checks if the document is an XML document.
        /// </summary>
        /// <remarks>OBESpecification</remarks>
        public override bool IsXml
        {
            // Like IsHtml and IsStaticHtml, this checks Page for null first.
            get { return Page != null && Page.IsXml; }
        }

        /// <summary>
        /// Provides a cache key string that the user can access on the page as a JSON object to cache expanded hash keys.
        /// </summary>
        /// <remarks>OBESpecification</remarks>
        public override string CreateHashedKeywordData(KeywordRecordList keywordRecords)
        {
            // The hashed keyword data is saved in the platform state store, and the returned key
            // lets the page look it up later.
            IStateStore stateStore = PlatformRuntimeServicesFactory.Instance.GetServices(CoreSession.AsAuthContext()).StateStore;
            var cache = new HashedKeywordDataCache(CoreSession, stateStore);
            // we'll allow passing more than one record, but we're assuming the incoming JSON object is an array of records
            return cache.CreateAndStoreHashedKeywordData(DocumentType, keywordRecords, HashedKeywordDataOptions.MultiRecord);
        }
        #endregion
    }
}
