using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.API;
using Meldanix.Common.Core.Forms;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Adapters;
using Meldanix.Core;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Adapters;
using DocumentTypeExpansionStrategy = Meldanix.Disconnected.Core.Adapters.DocumentTypeExpansionStrategy;
using Meldanix.Disconnected.Core.Data;

using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Form Filler Context that implements the client-side, offline functionality for the Form Filler libraries. This
    /// context should not be used in any of the Enterprise Server APIs, since it depends on client-side session data.
    /// </summary>
    public class FormFillerContext : FormFillerContextBase
    {

        private readonly ICommonSession _session;
        /// <summary>
        /// IsVirtualForm and IsElectronicForm compare the document type's FileType.LocalID against
        /// these two values.
        /// </summary>
        private const long VirtualEFormFileTypeID = 27;
        private const long ElectronicFormFileTypeID = 24;
        private IDocumentType _documentType = null;
        private Document _document = null;
        /// <summary>
        /// The encoding is always UTF-8, whatever the page or the user's locale.
        /// </summary>
        private readonly Encoding _encoding = Encoding.UTF8;

        /// <summary>
        /// Constructor that takes in a common session.
        /// </summary>
        /// <param name="session">The common session.</param>
        public FormFillerContext(ICommonSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Document associated to this context.
        /// </summary>
        public Document Document
        {
            get
            {
                return _document;
            }
            set
            {
                // Setting Document replaces Page with an adapter over the first page. A document
                // with no pages gives FirstOrDefault a null to wrap. Setting null leaves Page as
                // it was.
                _document = value;

                // Set page once we set the document
                if (_document != null)
                {
                    Page = new DocumentPageAdapter(_document.Pages.FirstOrDefault());
                }
            }
        }

        /// <summary>
        /// Returns the common session associated with this context. This property is guaranteed
        /// to be non-null.
        /// </summary>
        public override ISession Session
        {
            get { return (ISession)_session; }
        }

        /// <summary>
        /// Returns the document page that was set on the context. If no page was set on creation, then
        /// the page will only be null if the context was created from a DocumentType without an associated
        /// document page.
        /// </summary>
        public override IDocumentPageAdapter Page { get; protected set; }

        /// <summary>
        /// The current document type or null if no document type exists.
        /// </summary>
        public override IDocumentType DocumentType
        {
            get
            {
                // With no type set explicitly, the type comes from Document, which must then be
                // non-null.
                if (_documentType == null)
                {
                    return Document.DocumentType;
                }

                return _documentType;
            }
            set
            {
                // Any non-null value set here also makes IsNewForm true. Setting null restores
                // the fallback to Document's type.
                _documentType = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Session class has an associated institution dataset.
        /// </summary>
        public override bool HasInstitutions
        {
            // Institutions, system forms, currency stripping and keyword decryption are all fixed
            // off in this context.
            get { return false; }
        }

        /// <summary>
        /// Gets the institution ID of the document, if available.
        /// </summary>
        public override long? InstitutionID
        {
            get { return null; }
        }

        /// <summary>
        /// If the context is data bound, this returns the Encoding of the page. Otherwise, it returns the Encoding
        /// of the user's locale.
        /// </summary>
        public override Encoding Encoding
        {
            get { return _encoding; }
        }

        /// <summary>
        /// Returns the culture of the current user.
        /// </summary>
        public override CultureInfo Culture
        {
            get
            {
                // Read at call time, so it follows the calling thread's current culture.
                return CultureInfo.CurrentCulture;
            }
        }

        /// <summary>
        /// Whether the context's document page stream should be populated to default content and used elsewhere or not.
        /// </summary>
        public override bool IsNewForm
        {
            get
            {
                // True only when a type was set explicitly, even if Document is set as well.
                return (_documentType != null);
            }
        }

        /// <summary>
        /// Indicates if the form is a virtual e-Form.
        /// </summary>
        public override bool IsVirtualForm
        {
            get
            {
                // Throws when Document is null.
                Guard.VerifyArgumentNotNull(Document, "Document");

                // A document with no pages counts as virtual. With pages, the result depends on
                // the file type.
                bool isVirtualForm = true;

                if (Document.Pages.Any())
                {
                    // The document type must be the concrete DocumentType class; otherwise the
                    // cast yields null and reading FileType throws.
                    isVirtualForm = (Document.DocumentType as DocumentType).FileType.LocalID == VirtualEFormFileTypeID;
                }

                return isVirtualForm;
            }
        }

        /// <summary>
        /// Indicates if the form is a electronic e-Form.
        /// </summary>
        public override bool IsElectronicForm
        {
            get
            {
                Guard.VerifyArgumentNotNull(Document, "Document");

                // A document with no pages is never electronic, so a page-less document reads as
                // virtual and not electronic.
                bool isElectronicForm = false;

                if (Document.Pages.Any())
                {
                    isElectronicForm = (Document.DocumentType as DocumentType).FileType.LocalID == ElectronicFormFileTypeID;
                }

                return isElectronicForm;
            }
        }

        /// <summary>
        /// Determines whether the current context is a system form.
        /// Not supported in disconnected context.
        /// </summary>
        public override bool IsSystemForm
        {
            get { return false; }
        }

        /// <summary>
        /// Returns the document ID of the e-Form template of the current document type.
        /// </summary>
        public override long TemplateDocumentId
        {
            get
            {
                // The e-form is looked up by the document type's ID, so a matching EForm row must
                // exist locally.
                var eForm = Core.DataContexts.OnBaseDataContext.Current.GetByID<EForm>(DocumentType.ID);

                return eForm.DocumentID;
            }
        }

        /// <summary>
        /// Returns the document ID of the context.
        /// </summary>
        public override long DocumentId
        {
            // This and the date properties below dereference Document, so it must be set first.
            get { return Document.ID; }
        }

        /// <summary>
        ///  Document's keywords
        /// </summary>
        public override KeywordRecordList KeywordRecords
        {
            get { return Document.KeywordRecords; }
        }

        /// <summary>
        /// Returns the date of the document.
        /// </summary>
        public override string DocumentDate
        {
            get
            {
                // Only the date part is formatted, using the current culture's short date pattern.
                return Document.DocumentDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            }
        }

        /// <summary>
        ///  Returns the date the Document was Stored.
        ///  ToString() is called on the DateTime field in the Document - Date/Time is formatted
        ///  using CultureInfo of the user.
        /// </summary>
        public override string DateStored
        {
            get
            {
                // DateStored and TimeStored both format the same DateStored value, one as a short
                // date and the other as a long time.
                return (Document.DateStored.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern));
            }
        }

        /// <summary>
        ///  Returns the time stored that is on the Document.
        ///  ToString() is called on the DateTime field in the Document - Date/Time is formatted
        ///  using CultureInfo of the user.
        /// </summary>
        public override string TimeStored
        {
            get
            {
                return (Document.DateStored).ToString(CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
            }
        }

        /// <summary>
        /// Determines if the context's document is a static Html file.
        /// </summary>
        public override bool IsStaticHtml
        {
            // These properties read from Page, which is set by assigning Document.
            get { return Page.IsStaticHtml; }
        }

        /// <summary>
        /// Determines if the context's document is a Html file.
        /// </summary>
        public override bool IsHtml
        {
            get { return Page.IsHtml; }
        }

        /// <summary>
        /// Calculates if the Form is Read Only. If the desired Read Only is true then the form should not be opened.
        /// </summary>
        /// <param name="desiredRO">Is Form expected to open as Read Only or not</param>
        /// <returns>True if Read Only or if desiredRO was true.</returns>
        public override bool CheckReadOnly(bool desiredRO)
        {
            // desiredRO can force read-only, but it can never make a read-only page writable.
            return Page.IsReadOnly || desiredRO;
        }

        /// <summary>
        /// Determines if the context's document is an Xml file.
        /// </summary>
        public override bool IsXml
        {
            get { return Page.IsXml; }
        }

        /// <summary>
        /// Strip currency symbols or not
        /// </summary>
        public override bool StripCurrencySymbols
        {
            get { return false; }
        }

        /// <summary>
        /// Determines if this Context is associated with a document.
        /// </summary>
        public override bool HasDocument
        {
            get
            {
                return (Document != null);
            }
        }

        /// <summary>
        /// Determine whether to decrypt keywords for this context.
        /// </summary>
        public override bool AccessEncryptedKeywords
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a readable Stream of the data from the first document page.
        /// </summary>
        /// <returns>A readable Stream of the data from the first document page.</returns>
        public override Stream GetPageStream()
        {
            return GetPageStream(Page);
        }

        /// <summary>
        /// Gets the document page stream.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <returns>The data stream of the page.</returns>
        public override Stream GetPageStream(IDocumentPageAdapter page)
        {
            // Throws if page is null.
            return page.GetDataObject<DocumentPageDataObject>().Stream;
        }

        /// <summary>
        /// Parses the stream into PostData. 
        /// </summary>
        /// <returns>PostData from the context's document page.</returns>
        public override PostData GetPostData()
        {
            Guard.VerifyArgumentNotNull(Document, "Document");

            // Virtual forms return null instead of PostData, so callers must handle a null result.
            if (IsVirtualForm)
            {
                // No data to parse in a virtual e-Form.
                return null;
            }

            PostData postData;
            // Disposing the reader also closes the stream that GetPageStream returned.
            using (StreamReader reader = new StreamReader(GetPageStream(), Encoding.UTF8))
            {
                // Both reading and parsing use UTF-8, the same value the Encoding property
                // returns.
                postData = PostData.FromString(reader.ReadToEnd(), Encoding.UTF8);
            }

            return postData;
        }

        /// <summary>
        /// Gets a readable Stream of the data from the skeleton document page.
        /// </summary>
        /// <returns>A readable Stream of the data from the skeleton document page.</returns>
        public override Stream GetSkeletonStream()
        {
            // In this context the skeleton is the document's own first page.
            return GetPageStream();
        }

        /// <summary>
        /// Gets a document based on the document id.
        /// </summary>
        /// <returns>A matching document or null if none was found.</returns>
        public override IDocumentAdapter GetDocument(long docid)
        {
            return new DocumentAdapter(Document.FromID(docid));
        }

        /// <summary>
        /// Gets all keyword types.
        /// </summary>
        public override KeywordTypeList KeywordTypes
        {
            get
            {
                // A new list is built and loaded from the local store on every access, so callers
                // should keep it in a local rather than read the property repeatedly.
                KeywordTypeList keywordTypes = new KeywordTypeList();
                DataObjectLoader loader = new DataObjectLoader(DataContexts.OnBaseDataContext.GetCollection<Core.Data.Obsolete.KeywordTypeDataObject>());
                keywordTypes.Load(loader);
                return keywordTypes;
            }
        }

        /// <summary>
        /// Gets the user info of the person who stored the current document.  This will not change if the 
        /// document is checked out and saved from another user.
        /// </summary>
        public override IUserInfoAdapter GetDocumentUserInfo()
        {
            // Returns an adapter over null rather than null itself.
            return new UserInfoAdapter(null);
        }

        /// <summary>
        /// Gets the user info for a specific user.
        /// </summary>
        /// <param name="userid">The user id.</param>
        /// <returns>User info for specific user</returns>
        public override IUserInfoAdapter GetUserInfo(long userid)
        {
            return new UserInfoAdapter(DataContexts.OnBaseDataContext.Current.GetByID<UserInfoDataObject>(userid));
        }

        /// <summary>
        /// Gets the user info for the currently logged in user.
        /// </summary>
        /// <returns>User info for the currently logged in user.</returns>
        public override IUserInfoAdapter GetCurrentUserInfo()
        {
            return new UserInfoAdapter(DataContexts.OnBaseDataContext.Current.CurrentUser);
        }

        /// <summary>
        /// Gets the document query.
        /// </summary>
        /// <returns>Document query</returns>
        public override IDocumentQueryAdapter GetDocumentQuery()
        {
            return new DocumentQueryAdapter(new DocumentQuery());
        }

        /// <summary>
        ///  Gets the list of values matching the dataset value for the current user, by data set id
        /// </summary>
        /// <param name="keywordTypeId">The id of the dataset keyword type.</param>
        public override KeywordList GetDataSet(long keywordTypeId)
        {
            // The keyword type is resolved once, outside the projection, and shared by every
            // value.
            KeywordType kwType = KeywordType.FromID(DisconnectedSession.Current.DataSourceName, keywordTypeId);

            return new KeywordList(DataSet.GetDataSetValuesForKeywordType(keywordTypeId).Select(value =>
            {
                // One keyword is created per data set value and carries that value's normalized
                // string.
                var keyword = kwType.CreateKeyword(DisconnectedSession.Current);
                keyword.SetNormalizedString(value.NormalizedValue);
                return keyword;
            }));
        }

        /// <summary>
        /// Expands keysets based on a keyword record.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="keysetid">The keysetid.</param>
        /// <param name="instanceid">The instanceid.</param>
        public override KeywordRecordList ExpandKeysets(KeywordRecordList list, long keysetid, long instanceid, long keysetdatainstanceid)
        {
            // The expansion runs in skeleton mode against this context's DocumentType.
            DocumentTypeExpansionContext context = new DocumentTypeExpansionContext
            {
                KeysetID = keysetid,
                KeywordRecordInstanceID = instanceid,
                Options = KeysetExpansionOptions.Skeleton,
                KeywordRecordSkeletons = new KeywordRecordList(),
                DocumentType = this.DocumentType
            };
            // The records are copied into a fresh list, so the context never holds the caller's
            // list object, though the records themselves are shared.
            foreach (var item in list)
            {
                context.KeywordRecordSkeletons.Add(item);
            }

            var strategy = new DocumentTypeExpansionStrategy(context)
            {
                KeysetID = context.KeysetID,
                KeywordRecordInstanceID = context.KeywordRecordInstanceID,
                KeysetExpansionOptions = context.Options
            };

            // -1 means no data instance was given, and the strategy then keeps its own
            // KeysetDataInstanceID.
            if (keysetdatainstanceid != -1)
            {
                strategy.KeysetDataInstanceID = keysetdatainstanceid;
            }

            return strategy.Expand();
        }

        /// <summary>
        /// Hashing of keyword data is not supported in the disconnected context.
        /// </summary>
        /// <param name="keywordRecords">Keyword Records on the Form</param>
        /// <returns>An empty string.</returns>
        public override string CreateHashedKeywordData(KeywordRecordList keywordRecords)
        {
            // Always empty, because this context does not hash keyword data.
            return string.Empty;
        }
    }
}
