/*
 * Gives a form renderer read-only input for one document while a sync conflict is shown. The
 * constructor captures the document, its single page and a given set of keyword records, and every
 * other member answers from those or from the current disconnected session and data context. The
 * page data object's stream serves as the page content, the skeleton and the source of post data.
 * Keyword types are all loaded once, up front. Users, other documents, data sets and keyset
 * expansion are looked up on demand. Institutions, encrypted keywords and hashed keyword data
 * answer with fixed values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Meldanix.Common.Core.Adapters;
using Meldanix.Common.Core.Forms;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Disconnected.Core.Adapters;
using DocumentTypeExpansionStrategy = Meldanix.Disconnected.Core.Adapters.DocumentTypeExpansionStrategy;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Disconnected.Core.Sync.Conflict
{
    /// <summary>
    /// Provides input to the FormRenderer for Electronic Form Templates;
    /// the inputs are all read-only as the Form requested is assumed to be one with only one revision.
    /// </summary>
    public class ConflictFormFillerContext : FormFillerContextBase
    {
        /// <summary>
        /// Local ID of virtual EForm file type
        /// </summary>
        private const long VirtualEFormFileTypeID = 27;

        /// <summary>
        /// Local ID of Electronic Form file type
        /// </summary>
        private const long ElectronicFormFileTypeID = 24;

        /// <summary>
        /// The document whose dates, local ID and type drive the form.
        /// </summary>
        private readonly DocumentDataObject _document;

        private readonly IDocumentType _documentType;

        /// <summary>
        /// Wraps the keywords passed to the constructor and is returned unchanged by
        /// KeywordRecords.
        /// </summary>
        private readonly KeywordRecordList _keywordRecordListAdapter;

        /// <summary>
        /// Filled once in the constructor and returned as is by KeywordTypes.
        /// </summary>
        private readonly KeywordTypeList _allKeywordTypes = new KeywordTypeList();

        /// <summary>
        /// Wraps the single page given to the constructor; every page property and stream call goes
        /// through it.
        /// </summary>
        private readonly DocumentPageAdapter _documentPageAdapter;

        /// <summary>
        /// Creates the context for a document, its page and its keywords
        /// </summary>
        public ConflictFormFillerContext(DocumentDataObject doc, DocumentPageDataObject page, IEnumerable<KeywordRecord> keywords)
        {
            // doc is dereferenced on the next line, so a null document fails at construction.
            _document = doc;
            _documentType = Meldanix.Disconnected.Core.DocumentType.FromID(doc.DocumentTypeID);
            _keywordRecordListAdapter = new KeywordRecordList(keywords);
            _documentPageAdapter = new DocumentPageAdapter(page);
            // Loads every keyword type in the local data context collection, not only those of
            // this document type, so KeywordTypes lists them all.
            var documentTypeLoader = new DataObjectLoader(OnBaseDataContext.GetCollection<KeywordTypeDataObject>());
            _allKeywordTypes.Load(documentTypeLoader);
        }

        public override ISession Session
        {
            get { return DisconnectedSession.Current; }
        }

        public override IDocumentPageAdapter Page
        {
            get { return _documentPageAdapter; }
            // The setter discards its value, so the page stays the one given to the constructor.
            protected set { }
        }

        public override IDocumentType DocumentType
        {
            get { return _documentType; }
        }

        public override bool HasInstitutions
        {
            get { return false; }
        }

        public override long? InstitutionID
        {
            get { return null; }
        }

        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }

        public override System.Globalization.CultureInfo Culture
        {
            get { return System.Globalization.CultureInfo.CurrentCulture; }
        }

        public override bool IsNewForm
        {
            // A form counts as new only when no document type could be resolved from the
            // document's type ID.
            get { return this.DocumentType == null; }
        }

        /// <summary>
        /// Determines if the File Type for <see cref="_document"/> is the virtual EForm File Type
        /// </summary>
        public override bool IsVirtualForm
        {
            get
            {
                // With no page data the form is treated as virtual. With data, the document type
                // is read again through a Document wrapper and its file type's local ID is
                // compared with the virtual EForm ID.
                bool result = true;
                if (_documentPageAdapter.HasData)
                {
                    result = (new Document(_document).DocumentType as Meldanix.Disconnected.Core.DocumentType).FileType.LocalID == VirtualEFormFileTypeID;
                }
                return result;
            }
        }

        /// <summary>
        /// Determines if the File Type for <see cref="_document"/> is the Electronic EForm File Type
        /// </summary>
        public override bool IsElectronicForm
        {
            get
            {
                // Has the opposite default from IsVirtualForm: with no page data this reports
                // false.
                bool result = false;
                if (_documentPageAdapter.HasData)
                {
                    result = (new Document(_document).DocumentType as Meldanix.Disconnected.Core.DocumentType).FileType.LocalID == ElectronicFormFileTypeID;
                }
                return result;
            }
        }

        public override bool IsSystemForm
        {
            get { return true; }
        }

        public override long TemplateDocumentId
        {
            get
            {
                // The document type ID is used as the EForm key; the returned ID is that EForm's
                // document, not this document.
                var eform = OnBaseDataContext.Current.GetByID<EForm>(this.DocumentType.ID);
                return eform.DocumentID;
            }
        }

        public override long DocumentId
        {
            get { return _document.LocalID; }
        }

        public override KeywordRecordList KeywordRecords
        {
            get { return _keywordRecordListAdapter; }
        }

        public override string DocumentDate
        {
            get
            {
                // Uses the current culture's short date pattern, so the time of day is dropped.
                return _document.DocumentDate.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            }
        }

        public override string DateStored
        {
            get
            {
                return _document.DateStored.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            }
        }

        public override string TimeStored
        {
            get
            {
                // Reads the same DateStored value as the DateStored property, but formats it with
                // the long time pattern so only the time appears.
                return _document.DateStored.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
            }
        }

        public override bool IsStaticHtml
        {
            get { return Page.IsStaticHtml; }
        }

        public override bool IsHtml
        {
            get { return Page.IsHtml; }
        }

        public override bool CheckReadOnly(bool desiredRO)
        {
            // A read-only page forces read-only whatever is requested; otherwise the requested
            // value is returned.
            return Page.IsReadOnly || desiredRO;
        }

        public override bool IsXml
        {
            get { return Page.IsXml; }
        }

        public override bool StripCurrencySymbols
        {
            get { return false; }
        }

        public override bool HasDocument
        {
            get { return _document != null; }
        }

        public override bool AccessEncryptedKeywords
        {
            get { return false; }
        }

        public override Stream GetPageStream()
        {
            return GetPageStream(Page);
        }

        public override Stream GetPageStream(IDocumentPageAdapter page)
        {
            // Reads the stream of the DocumentPageDataObject behind the given adapter.
            return page.GetDataObject<DocumentPageDataObject>().Stream;
        }

        public override PostData GetPostData()
        {
            Guard.VerifyArgumentNotNull(_document, "Document");

            // Return a PostData
            using (StreamReader pageReader = new StreamReader(this.GetPageStream(), Encoding.UTF8))
            {
                // The whole page is read as UTF-8 text. Disposing the reader also closes the
                // stream it was given.
                return PostData.FromString(pageReader.ReadToEnd(), Encoding.UTF8);
            }
        }

        public override Stream GetSkeletonStream()
        {
            // The skeleton is the same page stream that GetPageStream returns.
            return GetPageStream();
        }

        public override IDocumentAdapter GetDocument(long docid)
        {
            return new DocumentAdapter(Document.FromID(docid));
        }

        public override KeywordTypeList KeywordTypes
        {
            get { return _allKeywordTypes; }
        }

        public override IUserInfoAdapter GetDocumentUserInfo()
        {
            // The document's user info is built from null rather than from a stored user record.
            return new UserInfoAdapter(null);
        }

        public override IUserInfoAdapter GetUserInfo(long userid)
        {
            return new UserInfoAdapter(OnBaseDataContext.Current.GetByID<UserInfoDataObject>(userid));
        }

        public override IUserInfoAdapter GetCurrentUserInfo()
        {
            return new UserInfoAdapter(OnBaseDataContext.Current.CurrentUser);
        }

        public override IDocumentQueryAdapter GetDocumentQuery()
        {
            return new DocumentQueryAdapter(new DocumentQuery());
        }

        public override KeywordList GetDataSet(long keywordTypeId)
        {
            // The keyword type is resolved once from the current session's data source. Each data
            // set value then becomes a new keyword of that type, set from its normalized value.
            var keywordType = KeywordType.FromID(DisconnectedSession.Current.DataSourceName, keywordTypeId);
            return new KeywordList(DataSet.GetDataSetValuesForKeywordType(keywordTypeId)
                .Select(x =>
                             {
                                 var kw = keywordType.CreateKeyword(DisconnectedSession.Current);
                                 kw.SetNormalizedString(x.NormalizedValue);
                                 return kw;
                             }));
        }

        public override KeywordRecordList ExpandKeysets(KeywordRecordList list, long keysetid, long instanceid, long keysetdatainstanceid)
        {
            // Multiple keywords are allowed. The skeleton list is created fresh and filled from
            // the caller's list in order, so the caller's list object is not itself handed to the
            // strategy.
            var options = new DocumentTypeExpansionContext
            {
                KeysetID = keysetid,
                KeywordRecordInstanceID = instanceid,
                Options = Meldanix.Common.Core.KeysetExpansionOptions.AllowMultipleKeywords,
                KeywordRecordSkeletons = new KeywordRecordList(),
                DocumentType = this.DocumentType
            };
            foreach (var keywordRecord in list)
            {
                options.KeywordRecordSkeletons.Add(keywordRecord);
            }

            return new DocumentTypeExpansionStrategy(options).Expand();
        }

        public override string CreateHashedKeywordData(KeywordRecordList keywordRecords)
        {
            // Keyword data is not hashed here; any input gives an empty string.
            return string.Empty;
        }
    }
}
