/*
 * Declares what form filling asks of its host: the document, its page and type, keyword records
 * and types, users, post data, streams for the page and the skeleton, and encoding and culture
 * settings. Nearly every member is abstract for the host to supply. GetAutoIncrementKeyword is
 * optional and throws unless overridden, and Page and DocumentType are virtual auto-properties
 * that hold whatever was last assigned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.Adapters
{
    public abstract class FormFillerContextBase
    {
        protected FormFillerContextBase()
        {
        }

        public abstract bool HasDocument { get; }
        public abstract bool AccessEncryptedKeywords { get; }
        public abstract IUserInfoAdapter GetUserInfo(long userid);
        public abstract IUserInfoAdapter GetCurrentUserInfo();
        public abstract IUserInfoAdapter GetDocumentUserInfo();
        public abstract KeywordList GetDataSet(long keywordTypeId);
        /// <summary>
        /// Throws NotSupportedException unless a subclass overrides it, so only contexts that
        /// override it can supply auto-increment keywords.
        /// </summary>
        public virtual Keyword GetAutoIncrementKeyword(long keywordtypeid)
        {
            throw new NotSupportedException();
        }
        public abstract Encoding Encoding { get; }
        public abstract CultureInfo Culture { get; }
        public abstract ISession Session { get; }
        public abstract PostData GetPostData();
        public abstract IDocumentQueryAdapter GetDocumentQuery();
        public abstract bool IsNewForm { get; }
        public abstract bool IsVirtualForm { get; }
        public abstract bool IsElectronicForm { get; }
        public abstract bool IsSystemForm { get; }
        public abstract long TemplateDocumentId { get; }
        public abstract long DocumentId { get; }
        public abstract IDocumentAdapter GetDocument(long docid);
        public abstract KeywordRecordList KeywordRecords { get; }
        public abstract string DocumentDate { get; }
        public abstract string DateStored { get; }
        public abstract string TimeStored { get; }
        public abstract bool StripCurrencySymbols { get; }
        public abstract Stream GetPageStream();
        public abstract Stream GetPageStream(IDocumentPageAdapter page);
        public abstract Stream GetSkeletonStream();
        public abstract KeywordTypeList KeywordTypes { get; }
        /// <summary>
        /// Only this class and its subclasses can assign Page, while DocumentType below can be set
        /// by any caller.
        /// </summary>
        public virtual IDocumentPageAdapter Page { get; protected set; }
        public virtual IDocumentType DocumentType { get; set; }
        public abstract long? InstitutionID { get; }
        public abstract bool HasInstitutions { get; }
        public abstract bool CheckReadOnly(bool desiredRO);
        public abstract bool IsStaticHtml { get; }
        public abstract bool IsHtml { get; }
        public abstract bool IsXml { get; }
        public abstract KeywordRecordList ExpandKeysets(KeywordRecordList list, long keysetID, long keysetInstanceID, long keysetDataInstanceID);
        public abstract string CreateHashedKeywordData(KeywordRecordList keywordRecords);
    }
}
