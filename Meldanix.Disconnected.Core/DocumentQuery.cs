/*
 * Collects search criteria for local documents. Callers add document types, singly or from a
 * group, and keywords. Execute then yields Document wrappers for documents whose type is among
 * those added and, when any keyword was added, that also have at least one matching keyword row.
 * Execute is an iterator, so the lists are read and the data context queried only when the result
 * is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;

namespace Meldanix.Disconnected.Core
{
    public class DocumentQuery
    {
        #region Field(s)

        readonly List<Keyword> _searchKeywords = new List<Keyword>();
        readonly List<DocumentTypeDataObject> _searchDocumentTypes = new List<DocumentTypeDataObject>();

        #endregion

        public IEnumerable<Disconnected.Core.Document> Execute()
        {
            // With no document types added this yields nothing, even if keywords were added. In
            // the no-keyword branch a type added twice lists its documents twice, because Distinct
            // is applied only on the keyword path.
            var filteredDocuments =
                from docType in _searchDocumentTypes
                from doc in OnBaseDataContext.Current.Documents
                where doc.DocumentTypeID == docType.LocalID
                orderby doc.LocalID
                select doc;

            if (_searchKeywords.Count == 0)
            {
                foreach (var doc in filteredDocuments)
                {
                    yield return new Disconnected.Core.Document(doc);
                }
                yield break;
            }

            // Keyword rows match on both keyword type ID and normalized value. Multiple search
            // keywords act as alternatives, so a document matching any one of them qualifies.
            var filteredKeywords =
                from targetKeyword in _searchKeywords
                from keyword in OnBaseDataContext.Current.DocumentKeywords
                where keyword.KeywordTypeID == targetKeyword.KeywordType.ID
                where keyword.NormalizedValue == targetKeyword.NormalizedString
                select keyword;

            var results =
                from doc in filteredDocuments
                from kw in filteredKeywords
                where doc.LocalID == kw.DocumentID
                orderby doc.LocalID
                select doc;

            // Distinct drops repeats when a document matches several keywords. LINQ to Objects'
            // Distinct keeps the first occurrence, so the LocalID ordering survives.
            foreach (var doc in results.Distinct())
            {
                yield return new Disconnected.Core.Document(doc);
            }
        }

        public void AddKeyword(Keyword keyword)
        {
            this._searchKeywords.Add(keyword);
        }

        public void AddDocumentType(DocumentTypeDataObject documentType)
        {
            this._searchDocumentTypes.Add(documentType);
        }

        /// <summary>
        /// Copies the group's document types at the time of the call; later changes to the group do
        /// not affect this query.
        /// </summary>
        public void AddDocumentTypeGroup(DocumentTypeGroup documentTypeGroup)
        {
            foreach (DocumentTypeDataObject docType in documentTypeGroup.DocumentTypes)
            {
                this._searchDocumentTypes.Add(docType);
            }
        }

        /// <summary>
        /// Counts reflect everything added so far, including duplicates.
        /// </summary>
        internal int KeywordCount
        {
            get { return this._searchKeywords.Count; }
        }

        internal int DocumentTypeCount
        {
            get { return this._searchDocumentTypes.Count; }
        }
    }
}
