/*
 * Narrows full-text search results to those the session's user may see. The documents' IDs go into
 * a temp table that is read in batches. For each batch, a DocumentQuery is rebuilt from the
 * request's filters, display and sort settings plus the ID table, and then executed. Each returned
 * document is checked against every search result naming it. The results that pass are grouped per
 * document in query order, then flattened into a new list whose results carry a version ID and the
 * last batch's display items.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.FullText.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.FullText
{
    /// <summary>
    /// Standard DAF document security on search results.
    /// </summary>
    public class StandardDocumentSecurityFilter : ISecurityFilter
    {
        
        /// <summary>
        /// Must hold a concrete Session, because SecureResults casts it.
        /// </summary>
        ISession _session;
        SearchRequest _searchRequest;

        /// <summary>
        /// Creates a new StandardDocumentSecurityFilter object.
        /// </summary>
        /// <param name="session">The session to use to secure the documents.</param>
        public StandardDocumentSecurityFilter(ISession session, SearchRequest searchRequest)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            _session = session;
            _searchRequest = searchRequest;
        }

        /// <summary>
        /// Evaluates the current search results and secures the results.
        /// </summary>
        /// <param name="currentResults">The current search results.</param>
        /// <param name="omitSummary">Indicates whether search results should contain the summary when available.</param>
        /// <returns>The secured search results.</returns>
        public SearchResultList SecureResults(SearchResultList currentResults, bool omitSummary)
        {
            // Holds the display items of the last executed batch; it stays null if the temp table
            // yields no batch.
            QueryDisplayItemList displayItems = null;
            //Only add documents once otherwise if a document appears once in each index DAF Security would return duplicates results.
            OrderedDictionary resultsByDoc = new OrderedDictionary();
            Session session = (Session)_session;

            // One ID per search result is passed to the temp table. IncrementBatch advances it
            // batch by batch, and the same element elt is added to each batch's query.
            using (TempTableQuery tmpTable = Meldanix.Data.DatabaseTableFactory.TableFactory.CreateTempTableQuery(new DatabaseContext(_session.DataSourceName), currentResults.Results.Select(item => item.Identifier.ID)))
            {
                TempTableQueryElement elt = new TempTableQueryElement(_session.DataSourceName, tmpTable);

                while(tmpTable.IncrementBatch())
                {
                    // The query is rebuilt for every batch, so each batch applies the same request
                    // constraints.
                    DocumentQuery query = new DocumentQuery(session);

                    // A CustomerQueryID of zero or less adds no custom query.
                    if(_searchRequest.CustomerQueryID > 0)
                    {
                        query.AddCustomQuery(_searchRequest.CustomerQueryID);
                    }

                    foreach (DisplayItemAttribute attribute in _searchRequest.DisplayAttributes)
                    {
                        query.AddDisplayAttribute(attribute);
                    }

                    foreach (long displayKeyword in _searchRequest.DisplayKeywordTypes)
                    {
                        KeywordType kt = KeywordType.FromID(session.DataSourceName, displayKeyword);
                        query.AddDisplayKeywordType(kt);
                    }

                    // Keywords and Keyword Records
                    if (_searchRequest.KeywordRecordContraints != null
                        && _searchRequest.KeywordRecordContraints.Count > 0)
                    {
                        // A standalone keyword constraint adds its keywords to the query directly.
                        // Any other record type groups its keywords into one QueryRecord of that
                        // type, combined with And.
                        foreach(RecordConstraint constraint in _searchRequest.KeywordRecordContraints)
                        {
                            // Standalone Keywords
                            if(constraint.TypeID == Meldanix.Common.Core.Keywords.KeywordRecordType.StandaloneKeywordRecordType.ID)
                            {
                                foreach (KeywordConstraint keyConstraint in constraint.Keywords)
                                {
                                    // Each keyword is created from its type and set to the
                                    // request's normalized value before it is added with the
                                    // constraint's operator and relation.
                                    Keyword kw = KeywordType.FromID(session.DataSourceName, keyConstraint.TypeID).CreateKeyword(session);
                                    kw.SetNormalizedString(keyConstraint.NormalizedValue);
                                    query.AddKeyword(kw, keyConstraint.Operator, keyConstraint.Relation);                                    
                                }
                            }
                            else
                            {
                                QueryRecord queryRecord = new QueryRecord(session, constraint.TypeID, Keywords.KeyQueryType.And);
                                foreach(KeywordConstraint keyConstraint in constraint.Keywords)
                                {
                                    Keyword kw = KeywordType.FromID(session.DataSourceName, keyConstraint.TypeID).CreateKeyword(session);
                                    kw.SetNormalizedString(keyConstraint.NormalizedValue);
                                    queryRecord.AddKeyword(kw, keyConstraint.Operator, keyConstraint.Relation);
                                }
                                query.AddKeywordRecord(queryRecord);
                            }
                        }
                    }

                    // Null or empty DocumentTypesIDs adds no document type filter.
                    if (_searchRequest.DocumentTypesIDs?.Count > 0)
                    {
                        foreach (var docTypeID in _searchRequest.DocumentTypesIDs)
                        {
                            query.AddDocumentType(docTypeID);
                        }
                    }

                    // Query on IDs.
                    query.AddQueryElement(elt);

                    query.ConsumeQuery = _searchRequest.ConsumerQuery;

                    // Sorting.
                    foreach (Tuple<long, DisplayItemOrder> keyword in _searchRequest.SortKeywordTypes)
                    {
                        // AllowSort becomes true only when at least one sort keyword type or sort
                        // attribute is supplied.
                        query.AddSortKeywordType(keyword.Item1, keyword.Item2);
                        query.AllowSort = true;
                    }
                    foreach (Tuple<DisplayItemAttribute, DisplayItemOrder> attribute in _searchRequest.SortAttributes)
                    {
                        query.AddSortAttribute(attribute.Item1, attribute.Item2);
                        query.AllowSort = true;
                    }

                    //Note constraints.
                    foreach (var noteConstraint in _searchRequest.NoteConstraints)
                    {
                        // An open end defaults to the extreme date. For example, a constraint with
                        // only EndDate set gives the range DateTime.MinValue to that EndDate.
                        if (noteConstraint.StartDate != null || noteConstraint.EndDate != null)
                        {
                            query.AddNoteCreationDateRange(noteConstraint.StartDate ?? DateTime.MinValue, noteConstraint.EndDate ?? DateTime.MaxValue);
                        }
                        if (!string.IsNullOrWhiteSpace(noteConstraint.NoteText))
                        {
                            query.AddNoteText(noteConstraint.NoteText);
                        }
                        if (noteConstraint.OwnerID != null)
                        {
                            query.AddNoteOwner(noteConstraint.OwnerID.Value);
                        }
                        if (noteConstraint.NoteTypeIDs != null && noteConstraint.NoteTypeIDs.Count > 0)
                        {
                            foreach(var typeId in noteConstraint.NoteTypeIDs)
                            {
                                query.AddNoteType(typeId);
                            }
                        }
                    }

                    using (DocumentResults results = query.Execute())
                    {
                        //Rememeber DisplayItems
                        displayItems = results.DisplayItems;

                        while (results.MoveNext())
                        {
                            // A document seen for the first time gets an empty list, which fixes
                            // its place in resultsByDoc's insertion order and so in the output
                            // order.
                            if(!resultsByDoc.Contains(results.Current.ID))
                            {
                                List<Tuple<SearchResult, Document>> newList = new List<Tuple<SearchResult, Document>>();
                                resultsByDoc.Add(results.Current.ID, newList);
                            }

                            var resultList = resultsByDoc[results.Current.ID] as List<Tuple<SearchResult, Document>>;
                            // Several search results can share one document ID, for example the
                            // same document found in two indexes; each is checked separately
                            // against the same document.
                            IEnumerable<SearchResult> searchResults = currentResults.Results.FindAll(s => s.Identifier.ID == results.Current.ID);

                            foreach (var result in searchResults)
                            {
                                secureDoc(session, resultList, result, results.Current);
                            }
                        }
                    }
                }
            }

            // Only pairs that secureDoc added reach the output. Results whose document the query
            // did not return, and results that failed the checks, are dropped.
            SearchResultList newList2 = new SearchResultList();

            //Handle multiple search results per document, these would all be the same revision but different
            //versions that point to the same revision.
            foreach (DictionaryEntry item in resultsByDoc)
            {
                List<Tuple<SearchResult, Document>> searchResults = item.Value as List<Tuple<SearchResult, Document>>;

                foreach(var tup in searchResults)
                {
                    if(tup.Item2 != null)
                    {
                        var identifier = tup.Item1.Identifier;
                        // VersionID becomes the version whose rendition revision equals the
                        // result's revision, or -1 when the document has no versions or none
                        // match.
                        identifier.VersionID = tup.Item2?.Versions?.Find(v => v.Rendition.RevisionID == tup.Item1.Identifier.RevisionID)?.Rendition?.VersionID ?? -1;
                        //Only add the search result if both document and revision passed DAF security (revision is part of identifier above).
                        newList2.Results.Add(tup.Item1);
                    }
                }
            }

            newList2.DisplayItems = displayItems;

            return newList2;
        }

        /// <summary>
        /// Overridden query security adds the result with no checks. Missing read privilege on the
        /// document type drops it. Otherwise the versioning privilege level decides, and any level
        /// not handled below adds nothing.
        /// </summary>
        private void secureDoc(Session session, List<Tuple<SearchResult, Document>> resultList, SearchResult result, Document doc)
        {
            if (session.Security.IsDocumentQuerySecurityOverridden())
            {
                addResult(resultList, doc, result);
                return;
            }
            else if (User.GetDocumentTypePrivileges(session, DocumentPrivilege.Read, doc) == false)
            {
                return;
            }

            Document.VersionPrivilegeLevel level = doc.GetVersioningPrivilegeLevel();

            // Owners keep the result whatever revision it points to.
            if (level == Document.VersionPrivilegeLevel.Is_owner
                || level == Document.VersionPrivilegeLevel.Is_owner_and_Supervisor)
            {
                addResult(resultList, doc, result);
            }
            else if (level == Document.VersionPrivilegeLevel.Not_owner)
            {
                // We need to see if this document has "any older version available". If so the
                // document may be viewed.
                ContentIndexIdentifier identifier = result.Identifier;

                // A non-owner keeps the result when the type does not allow versioning, or when
                // the result's revision appears among the document's versions.
                if (doc.DocumentType.Options.AllowVersioning == false || doc.Versions?.Find(v => v.Rendition.RevisionID == identifier.RevisionID) != null)
                {
                    addResult(resultList, doc, result);
                }

            }
            else if (level == Document.VersionPrivilegeLevel.No_versioning)
            {
                // Check to see if we are the most recent rendition, and if we are
                // then return the document.
                ContentIndexIdentifier identifier = result.Identifier;
                // Without versioning privilege, only the revision of the highest version passes,
                // unless the type does not allow versioning. For example, a hit on revision 7 is
                // dropped when the highest version's revision is 9.
                if (doc.DocumentType.Options.AllowVersioning == false || doc.RevisionOfHighestVersion?.ID == identifier.RevisionID)
                {
                    addResult(resultList, doc, result);
                }
            }
        }

        /// <summary>
        /// Fills the search result in place with the document's name, its display items and the
        /// document itself, then records the pair. The pair's non-null document is what lets
        /// SecureResults keep it.
        /// </summary>
        private void addResult(List<Tuple<SearchResult, Document>> resultList, Document doc, SearchResult result)
        {
            result.Name = doc.Name;

            // Copy display items.
            result.DisplayItems = doc.DisplayItems;

            // Attach document object.
            result.Document = doc;

            resultList.Add(Tuple.Create(result, doc));
        }
    }
}
