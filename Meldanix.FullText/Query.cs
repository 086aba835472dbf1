/*
 * Turns a SearchRequest into a FullTextSearchJob and runs it on the injected engine. LegacyExecute
 * first narrows the request when no document IDs were given but keyword record constraints or a
 * full date range are set: FilterByDocQuery runs a DocumentQuery and writes the matching IDs and
 * names back into the request. getIndexesToSearch then reads those IDs to pick the indexes and the
 * objects to search inside them. Both private methods cast the session to Session, so an ISession
 * of any other type fails with InvalidCastException.
 */
using Meldanix.Common;
using Meldanix.Common.Core.IDOL;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.FullText.Models;
using Meldanix.Keywords;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.FullText
{
    public class Query
    {
        #region Private Members

        private ISession _session;

        /// <summary>
        /// Runs the search job; LegacyExecute hands it the job and a security filter built from the
        /// session and the same request.
        /// </summary>
        private IFullTextEngine _engine;

        private IFullTextDataAccessProvider _daFactory;

        /// <summary>
        /// Supplies the indexes per document type, both for ID-limited searches and for whole-type
        /// searches.
        /// </summary>
        private IFullTextRepository _indexRepository;


        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the Query class.
        /// </summary>
        /// <param name="session">The Session to query within.</param>
        public Query(ISession session, IFullTextEngine fullTextEngine, IFullTextRepository indexRepository, IFullTextDataAccessProvider dataAccessFactory)
        {
            // Every dependency is passed to Guard before any field is assigned.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(fullTextEngine, nameof(fullTextEngine));
            Guard.VerifyArgumentNotNull(indexRepository, nameof(indexRepository));
            Guard.VerifyArgumentNotNull(dataAccessFactory, nameof(dataAccessFactory));

            _session = session;
            _engine = fullTextEngine;
            _indexRepository = indexRepository;
            _daFactory = dataAccessFactory;
        }

        #endregion

        #region Public Methods

        public SearchResultList LegacyExecute(SearchRequest request)
        {
            // Tells the engine that the request's document IDs came from the pre-filter rather
            // than from the caller.
            bool isPreFiltered = false;

            #region Pre-filter - ECMQA-2992
            // Caller-supplied document IDs skip the pre-filter entirely.
            if (request.DocumentIDs.Count == 0)
            {
                // A date range only triggers pre-filtering when both ends are set; the ?. treats a
                // null constraint list as empty.
                if (request.KeywordRecordContraints?.Count > 0 || (request.StartDate != null && request.EndDate != null))
                {
                    var fitleredDocIDs = FilterByDocQuery(request);
                    // With zero matches an empty result is returned without touching the indexes
                    // or the engine.
                    if (fitleredDocIDs == 0)
                    {
                        return (new SearchResultList());
                    }
                    else
                    {
                        isPreFiltered = true;
                    }
                }
            }

            #endregion

            // Must run after the pre-filter, because FilterByDocQuery replaces request.DocumentIDs
            // with the filtered IDs read here.
            var job = new FullTextSearchJob(getIndexesToSearch((Session)_session, request.DocumentIDs, request.DocumentTypesIDs), request.FullTextSearchString);

            // Summaries are omitted when either the configuration or the request asks for it.
            job.OmitSummary = Configuration.OmitSummary || request.OmitSummary;
            job.IsPreFiltered = isPreFiltered;
            // Holds the names collected by the pre-filter, so the engine can reuse them when the
            // search was pre-filtered.
            job.CachedDocumentNames = request.DocumentNames;
            job.PagesWithHits = request.PagesWithHits;
            return _engine.Search(job, request.Count, new StandardDocumentSecurityFilter(_session, request));
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns how many rows the document query produced and, as a side effect, overwrites
        /// request.DocumentIDs and request.DocumentNames with them.
        /// </summary>
        private long FilterByDocQuery(SearchRequest request)
        {
            using (new Log.Performance(@"Applying pre-filtering to search"))
            {
                var dq = new DocumentQuery((Session)_session);
                foreach (RecordConstraint constraint in request.KeywordRecordContraints ?? Enumerable.Empty<RecordConstraint>())
                {
                    // Standalone keywords are added to the query one by one; any other record type
                    // is wrapped in a QueryRecord and added as one record.
                    if (constraint.TypeID == KeywordRecordType.StandaloneKeywordRecordType.ID)
                    {
                        foreach (KeywordConstraint keyword in constraint.Keywords)
                        {
                            // Each keyword is rebuilt from its type ID and stored normalized value
                            // so the document query can use it.
                            Common.Core.Keywords.Keyword k = KeywordType.FromID(_session.DataSourceName, keyword.TypeID).CreateKeyword(_session);
                            k.SetNormalizedString(keyword.NormalizedValue);
                            dq.AddKeyword(k, keyword.Operator, keyword.Relation);
                        }
                    }
                    else
                    {
                        var q = new QueryRecord((Session)_session, constraint.TypeID);
                        foreach (KeywordConstraint keyword in constraint.Keywords)
                        {
                            Common.Core.Keywords.Keyword k = KeywordType.FromID(_session.DataSourceName, keyword.TypeID).CreateKeyword(_session);
                            k.SetNormalizedString(keyword.NormalizedValue);
                            q.AddKeyword(k, keyword.Operator, keyword.Relation);
                        }
                        dq.AddKeywordRecord(q);
                    }
                }

                foreach (long id in request.DocumentTypesIDs)
                {
                    dq.AddDocumentType(id);
                }

                if (request.StartDate != null && request.EndDate != null)
                {
                    dq.AddDateRange(request.StartDate.Value, request.EndDate.Value);
                }
                long count = 0;

                using (var dr = dq.Execute())
                {
                    // Fresh collections replace whatever the request held, so only IDs returned by
                    // this query remain.
                    request.DocumentIDs = new List<long>();
                    request.DocumentNames = new Dictionary<long, string>();
                    while (dr.MoveNext())
                    {
                        request.DocumentIDs.Add(dr.Current.ID);
                        // Names are keyed by ID, so a repeated ID keeps its last name while count
                        // still counts every row.
                        request.DocumentNames[dr.Current.ID] = dr.Current.NameLocalized;
                        count = count + 1;
                    }
                }
                return count;
            }
        }

        private List<IndexConstraint> getIndexesToSearch(Session session, List<long> documentIDs, List<long> documentTypeIDs)
        {

            List<IndexConstraint> indexesToSearch = new List<IndexConstraint>();
            // ECMQA-956,ECMQA-1502 & SER-9112 : if document ids are selected, we need to search document types that are associated to the old document id as well
            documentTypeIDs = documentTypeIDs ?? new List<long>();
            documentIDs = documentIDs ?? new List<long>();
            List<long> finalDocTypeIDList = new List<long>();

            if (documentIDs.Count > 0)
            {
                DataAccess _dataAccessProvider = new DataAccess(session.DataSourceName);
                // The map's key is compared with document type IDs below, and its value lists
                // index entries carrying CatalogID and FtObjectID.
                Dictionary<long, FtIndexDocumentList> oldDocumentIdTypeIdMap = _dataAccessProvider.GetIndexDocsFromIDs(documentIDs);
                foreach (KeyValuePair<long, FtIndexDocumentList> oldId in oldDocumentIdTypeIdMap)
                {
                    // search all documents selected in its respective docTypes 
                    if (documentTypeIDs.Count == 0 || documentTypeIDs.Contains(oldId.Key))
                    {
                        foreach (var idx in _indexRepository.GetIndexesByTypeID(session, oldId.Key))
                        {
                            IndexConstraint indexConstraint = new IndexConstraint();
                            indexConstraint.Index = idx;
                            // Each index gets only the objects stored in that catalog; for example
                            // a type with objects in catalogs 3 and 5 yields two constraints, each
                            // holding its own objects.
                            indexConstraint.UniqueIdentifiers.AddRange(oldId.Value.Where(f => f.CatalogID == idx.ID).Select(f => f.FtObjectID));
                            indexesToSearch.Add(indexConstraint);
                        }
                    }
                }
            }
            else
            {
                if (documentTypeIDs.Count > 0) // Add all user given DocType to final list to be indexed
                {
                    foreach (var docTypeID in documentTypeIDs)
                    {
                        // Type IDs that FromID cannot resolve are dropped instead of causing a
                        // failure.
                        DocumentType docType = DocumentType.FromID(session, docTypeID);
                        if (docType != null)
                        {
                            finalDocTypeIDList.Add(docType.ID);
                        }
                    }
                }
                else // Add all doc types with settings to the list
                {
                    // With neither IDs nor types, every document type in the session is searched.
                    DocumentTypeList allDocTypes = DocumentType.GetDocumentTypes(session);
                    foreach (DocumentType doctype in allDocTypes)
                    {
                        finalDocTypeIDList.Add(doctype.ID);
                    }
                }

                // index all determined finalDocTypeIDList
                foreach (long finalDocTypeId in finalDocTypeIDList)
                {
                    IndexList indexesForDocType = _indexRepository.GetSearchableIndexes(session, finalDocTypeId);
                    if (indexesForDocType != null)
                    {
                        // These constraints carry no unique identifiers, unlike the ID-limited
                        // ones above.
                        indexesToSearch.AddRange(indexesForDocType.Select(idx => new IndexConstraint { Index = idx }));
                    }
                }
            }
            // May be empty when no index matched.
            return indexesToSearch;
        }
        #endregion
    }
}
