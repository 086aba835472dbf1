using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core
{
    public class DocumentIndexPreCondition
    {
        private Session _session;

        public DocumentIndexPreCondition(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Returns null when there are no keywords, or when the keyword types used for unique
        /// checks were all given blank values. With no unique-check types, every keyword is used.
        /// </summary>
        public DocumentQuery GetIndexPreConditionQuery(DocumentType docType, KeywordRecordList keywords, bool imageOnly = false, bool uniqueOnly = true)
        {
            DocumentQuery docQuery = null;
            if (keywords.Count > 0)
            {
                // filter down to unique only keyword types
                KeywordTypeList uniqueKeywordTypes = new KeywordTypeList();
                if (uniqueOnly)
                {
                    KeywordTypeList docTypeKeywords = docType.KeywordTypes;
                    for (int i = 0; i < docTypeKeywords.Count; i++)
                    {
                        KeywordType kt = docTypeKeywords[i];
                        if (kt.ForUniqueDocumentCheck(docType))
                        {
                            uniqueKeywordTypes.Add(kt);
                        }
                    }
                }

                // create a query
                docQuery = new DocumentQuery(_session);
                docQuery.AddDocumentType(docType.ID);

                // should the doc query only consider image documents?
                if (imageOnly)
                {
                    docQuery.AddFileType(FileTypes.Image);
                }

                // add them to the query
                // if they are all blank, then don't do an exact match query
                if (uniqueKeywordTypes.Count > 0)
                {
                    if (!docQuery.AddKeywordRecordListToDocumentQueryWithFilter(keywords, uniqueKeywordTypes))
                    {
                        // all the keywords were blank
                        docQuery = null;
                    }
                }
                else
                {
                    docQuery.AddKeywordRecordListToDocumentQueryWithFilter(keywords, null);
                }
            }

            return docQuery;
        }
    }
}
