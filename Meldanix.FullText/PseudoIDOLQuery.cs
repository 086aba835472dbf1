using Meldanix.Common.Core.IDOL;
using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Core.IDOL;
using Meldanix.FullText;
using Meldanix.Keywords;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace Meldanix.FullText
{
    /// <summary>
    /// Adapts the legacy query interface to the full-text engine: callers add constraints, then
    /// Execute validates, searches either the remote router or the local module, maps each hit to a
    /// ServerResult and writes an audit entry.
    /// </summary>
    public class PseudoIDOLQuery : ILegacyQuery
    {
        #region Private Members

        private Session _session;

        private FileTypeList _fileTypes;

        private FullTextRouter _serverList = null;

        private DataAccessProvider _dataAccessProvider = null;
        private FullTextModule _module;

        private Models.SearchRequest _request = new Models.SearchRequest();
        /// <summary>
        /// Only the presence of the setting matters; any value, even an empty one, selects the
        /// remote server.
        /// </summary>
        private bool _useRemoteFullTextServer = (ConfigurationManager.AppSettings["useRemoteFTServer"] != null);

        #endregion

        #region Public Methods

        /// <summary>
        /// Copied onto the request just before the search, so it can be set at any time before
        /// Execute.
        /// </summary>
        public long PagesWithHits { get; set; } = 1;

        /// <summary>
        /// Initializes a new instance of a Query object
        /// </summary>
        /// <param name="session">The Session to run the query against</param>
        public PseudoIDOLQuery(Session session)
        {
            // Exactly one of _serverList or _module is created, depending on the remote setting;
            // the other stays null, so every use must check the same flag.
            _session = session;
            _fileTypes = Core.FileType.GetFileTypesForSystem(_session.DataSourceName);
            if (_useRemoteFullTextServer)
            {
                _serverList = new FullTextRouter(_session.DataSourceName);
            }
            else
            {
                _dataAccessProvider = new DataAccessProvider(session.DataSourceName);
                var fullTextEngine = new dtSearchEngine(_dataAccessProvider, Meldanix.Common.TempFileStorage.TempDirectory);
                _module = new FullTextModule(new FullTextRepository(fullTextEngine, _dataAccessProvider), fullTextEngine);
            }
        }


        /// <summary>
        /// True if the query will be counted against the search limit
        /// </summary>
        public bool ConsumeQuery { get; set; }

        /// <summary>
        /// Fields to be sorted by.  Not currently used by autonomy.
        /// </summary>
        public string SortField { get; set; }

        /// <summary>
        /// True if the IDOL documents should be displayed with the highest score first.  Not used by Autonomy
        /// </summary>
        public bool SortAscending { get; set; }

        /// <summary>
        /// Executes the query and returns an object containing the results 
        /// </summary>
        /// <returns>The results of the query</returns>
        public Meldanix.Common.Core.IDOL.ServerResults Execute()
        {
            ServerResults results = new ServerResults();

            // Permissions are checked first, so a user lacking both CanSearch and a custom query
            // is rejected even when a search term is present.
            bool validationResult = true;
            // 983 :If user has no permissions to view documents and there is no applied custom query, that query should not be executed
            if (_request.CustomerQueryID <= 0 && !User.AccessPermissionsWithOverrides(_session, ClientPrivilege.CanSearch))
            {
                validationResult = false;
                Log.WriteError("User lacked proper permissions to view the document and had no applied custom query. Cannot execute query.");
            }
            else if (string.IsNullOrWhiteSpace(_request.FullTextSearchString))
            {
                validationResult = false;
                Log.WriteError("Search term not supplied. Unable to execute query.");
            }

            if (!validationResult)
            {
                // Both validation failures are logged separately but surface to the caller as this
                // one exception.
                throw new ApplicationException("Not enough information to execute search.");
            }

            // Assigned here, not in the setter, so the value in force at Execute time is the one
            // sent.
            _request.PagesWithHits = PagesWithHits;
            Models.SearchResultList serverList = null;
            if (_useRemoteFullTextServer)
            {
                serverList = this._serverList.ExecuteSearch(_request, _session);
            }
            else
            {
                serverList = _module.Search(_session, _request);
            }

            FileTypeList fileTypes = Core.FileType.GetFileTypesForSystem(_session.DataSourceName);

            // With a null or empty list, results stays empty with no HitText or HitOverflow, but
            // the audit entry below is still saved.
            if (serverList != null && serverList.Count > 0)
            {
                results.DisplayItems = serverList.DisplayItems;
                foreach (var item in serverList.Results)
                {
                    ContentIndexIdentifier identifier = item.Identifier;
                    DocumentType documentType = DocumentType.FromID(_session.DataSourceName, identifier.TypeID);

                    // Configured system overrides the "BypassFullTextRendition" option for a type and returns the latest revision for thumbnails
                    bool isImage = identifier.IdentifierType == ContentIndexIdentifier.ContentIndexIdentifierType.ImageFolder;
                    ServerResult result = new ServerResult(item.UID)
                    {
                        BypassFullText = documentType.Options.BypassFullTextRendition || Utilities.BypassFTOverrideTypes.Contains(identifier.FileTypeID),
                        BypassFullTextRenditionShowLatestAllowed = documentType.Options.BypassFullTextRenditionShowLatestAllowed,
                        DisplayType = isImage ? FilePublishType.BoundBoxAutn : FilePublishType.Autonomy,
                        DocumentTypeID = documentType.ID,
                        Score = item.Score,
                        Summary = item.Summary,
                        RenditionID = identifier.FileTypeID,
                        RevisionID = identifier.RevisionID,
                        VersionID = identifier.VersionID,
                        Name = item.Name,
                        DisplayItems = item.DisplayItems,
                        Hits = item.PagesWithHits,
                        FirstHit = item.PagesWithHits.FirstOrDefault(),
                        Flags = (isImage ? IntegrationFlags.Thumbnail : IntegrationFlags.None),
                        Document = item.Document,
                        ID = identifier.ID,
                        HitCount = item.HitCount
                    };

                    // When document query security is overridden, the display items are left
                    // exactly as the server returned them.
                    if (!_session.Security.IsDocumentQuerySecurityOverridden())
                    {
                        this.populateResultDisplayItems(item.DisplayItems, result);
                    }

                    // Set inside the loop, so HitText is only filled when at least one result
                    // exists.
                    results.HitText = _request.FullTextSearchString;
                    results.Add(result);
                }
                results.HitOverflow = serverList.HitOverflow;
            }

            // Saved for every search that passes validation, whether or not it found anything.
            AuditEntry.NewEntry<LogAdminItem.FullTextSearchLogEntry>(_session).Save();

            return results;
        }

        /// <summary>
        /// Adds a full text search phrase for the query to be executed with
        /// </summary>
        /// <param name="searchTerm">The term to search on</param>
        public void SetSearchTerm(string searchTerm)
        {
            _request.FullTextSearchString = searchTerm;
        }

        /// <summary>
        /// Adds a constraint that applies to documents in a specific date range
        /// </summary>
        /// <param name="startDate">The first day to include in the results</param>
        /// <param name="endDate">The last day to include in the results</param>
        /// <returns>true if the constraint successfully applied</returns>
        public bool AddDateRangeConstraint(DateTime startDate, DateTime endDate)
        {
            // Returns false only when the range is exactly MinValue to MaxValue, meaning "no date
            // limit"; any narrower bound, even on one side only, is stored.
            if (startDate != DateTime.MinValue || endDate != DateTime.MaxValue)
            {
                _request.StartDate = startDate;
                _request.EndDate = endDate;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds a constraint that asks for specified Content Indexes.
        /// </summary>
        /// <param name="documentIDs">An IEnumerable containing the docId of documents to include as constraints</param>
        public void AddIDListConstraint(IEnumerable<long> documentIDs)
        {
            // Appends, so repeated calls accumulate IDs and duplicates are kept.
            _request.DocumentIDs.AddRange(documentIDs);
        }

        /// <summary>
        /// Adds a constraint that asks for documents to be returned in a DocID range.
        /// </summary>
        /// <param name="startID">The first docID to be included in the constraint</param>
        /// <param name="endID">The last docID to be included in the constraint</param>
        public void AddDocumentRangeConstraint(long startID, long endID)
        {
            _request.DocumentIDs.AddRange(getRange(startID, endID));
        }

        private List<long> getRange(long startID, long endID)
        {
            // Inclusive range: 5 to 7 gives 5, 6 and 7. The int cast only sizes the initial
            // capacity, which is one short of the final count.
            int range = (int)(endID - startID);
            // A start above the end is rejected rather than yielding an empty list.
            if (range < 0)
            {
                throw new InvalidOperationException("An invalid range was specified.");
            }

            var ids = new List<long>(range);
            for (long id = startID; id <= endID; id++)
            {
                ids.Add(id);
            }

            return ids;
        }

        /// <summary>
        /// Adds a constraint that asks for documents with a DocumentTypeGroup.
        /// </summary>
        public bool AddDocumentTypeGroupConstraint(DocumentTypeGroup documentTypeGroup)
        {
            if (documentTypeGroup == null)
            {
                return false;
            }
            // Unlike AddDocumentTypeConstraint, IDs are added without a duplicate check.
            foreach (DocumentType type in documentTypeGroup.GetDocumentTypes(_session))
            {
                _request.DocumentTypesIDs.Add(type.ID);
            }
            // True only if the list holds at least one type ID, which may come from earlier calls.
            return (_request.DocumentTypesIDs.Count > 0);
        }

        /// <summary>
        /// Adds a constraint that asks for documents with a certain DocType
        /// </summary>
        public bool AddDocumentTypeConstraint(DocumentType documentType)
        {
            if (documentType != null && !_request.DocumentTypesIDs.Contains(documentType.ID))
            {
                _request.DocumentTypesIDs.Add(documentType.ID);
                return true;
            }
            return false;
        }

        public bool AddCustomQueryConstraint(CustomQuery customQuery)
        {
            // Only Keyword and Keyword2 custom queries are accepted; other types return false and
            // leave the request unchanged.
            if (customQuery.Type == CustomQueryType.Keyword || customQuery.Type == CustomQueryType.Keyword2)
            {
                foreach (DocumentType type in customQuery.GetDocumentTypes(_session))
                {
                    _request.DocumentTypesIDs.Add(type.ID);
                }
                // A positive ID lets Execute run for a user without the CanSearch privilege.
                _request.CustomerQueryID = customQuery.ID;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a constraint that requires at least one Document in the result contain the specified keyword.
        /// </summary>
        public bool AddKeywordConstraint(Meldanix.Common.Core.Keywords.Keyword keyword, KeywordOperator keywordOperator, KeywordRelation keywordRelation)
        {
            // All standalone keywords share one record constraint, created the first time one is
            // needed.
            var keywords = _request.KeywordRecordContraints.Find(kr => kr.TypeID == Meldanix.Common.Core.Keywords.KeywordRecordType.StandaloneKeywordRecordType.ID);
            if (keywords == null)
            {
                keywords = new Models.RecordConstraint();
                keywords.TypeID = Meldanix.Common.Core.Keywords.KeywordRecordType.StandaloneKeywordRecordType.ID;
                _request.KeywordRecordContraints.Add(keywords);
            }

            keywords.Keywords.Add(
                new Models.KeywordConstraint
                {
                    NormalizedValue = keyword.GetNormalizedString(),
                    Relation = keywordRelation,
                    Operator = keywordOperator,
                    TypeID = keyword.KeywordType.ID
                });
            return true;
        }

        public bool AddKeywordRecordConstraint(QueryRecord record, KeywordRelation relation)
        {
            // Standalone keywords must go through AddKeywordConstraint; each call here adds a new
            // record constraint, even for a type added before.
            if (record.InstanceID == Meldanix.Common.Core.Keywords.KeywordRecordType.StandaloneKeywordRecordType.ID)
            {
                throw new Exception("Invalid Keyword Record Type.");
            }
            var constraint = new Models.RecordConstraint();
            constraint.Relation = relation;
            constraint.TypeID = record.InstanceID;
            foreach (QueryKeyword keyword in record.Keywords)
            {
                var keywordConstraint = new Models.KeywordConstraint();
                keywordConstraint.TypeID = keyword.KeywordType.ID;
                keywordConstraint.NormalizedValue = keyword.Keyword.GetNormalizedString();
                keywordConstraint.Relation = keyword.Relation;
                keywordConstraint.Operator = keyword.Operator;
                constraint.Keywords.Add(keywordConstraint);
            }
            _request.KeywordRecordContraints.Add(constraint);
            return true;
        }

        /// <summary>
        /// Adds the specified keyword type to the list of sort values for the query.
        /// </summary>
        /// <param name="id">The keyword type</param>
        /// <param name="order">The desired sort direction</param>
        /// <returns>true if the constraint successfully applied</returns>
        public bool AddSortKeywordType(long id, Meldanix.DisplayItemOrder order)
        {
            _request.SortKeywordTypes.Add(Tuple.Create(id, order));
            return true;
        }

        /// <summary>
        /// Adds the specified DocumentAttribute to the list of sort values for the query.
        /// </summary>
        /// <param name="attribute">The attribute to sort by</param>
        /// <param name="order">The desired sort direction</param>
        /// <returns>true if the constraint successfully applied</returns>
        public bool AddSortAttribute(Meldanix.DisplayItemAttribute attribute, Meldanix.DisplayItemOrder order)
        {
            _request.SortAttributes.Add(Tuple.Create(attribute, order));
            return true;
        }

        /// <summary>
        /// Add the keyword type to the list of sort values on which to display the results.
        /// </summary>
        /// <param name="id">The keyword type to display</param>
        /// <returns>true if the constraint successfully applied.</returns>
        public bool AddDisplayKeywordType(long id)
        {
            _request.DisplayKeywordTypes.Add(id);
            return true;
        }

        /// <summary>
        /// Adds the specified DocumentAttribute to the list of sort values on which to display the results.
        /// </summary>
        /// <param name="attribute">The attribute to display</param>
        /// <returns>true if the constraint successfully applied</returns>
        public bool AddDisplayAttribute(Meldanix.DisplayItemAttribute attribute)
        {
            _request.DisplayAttributes.Add(attribute);
            return true;
        }

        /// <summary>
        /// Adds a Note Constraint to the query
        /// </summary>
        public bool AddNoteConstraint(Meldanix.Common.Core.IDOL.NoteConstraint constraint)
        {
            _request.NoteConstraints.Add(constraint);
            return true;
        }
        /// <summary>
        /// Populates the passed in results display items depending on the rendition.
        /// </summary>
        /// <param name="displayItems">The results display items to populate.</param>
        private void populateResultDisplayItems(DocumentDisplayItemList displayItems, ServerResult result)
        {
            if (displayItems == null)
            {
                return;
            }
            // Only the first item for each attribute is updated; later duplicates keep their
            // values.
            var fileTypeItem = displayItems.FirstOrDefault(ddi => ddi.TokenValue == DisplayItemAttribute.FileType);
            if (fileTypeItem != null)
            {
                var fileType = _fileTypes.Find(result.RenditionID);
                var fileName = fileType.NameLocalized;
                fileTypeItem.Value = fileName;
            }

            DocumentDisplayItem item = displayItems.FirstOrDefault(ddi => ddi.TokenValue == DisplayItemAttribute.SearchScore);
            if (item != null)
            {
                item.Value = result.Score.ToString();
            }

            item = displayItems.FirstOrDefault(ddi => ddi.TokenValue == DisplayItemAttribute.Summary);
            // Summary is skipped when null, so its display item keeps its original value.
            if (item != null && result.Summary != null)
            {
                item.Value = result.Summary.ToString();
            }
        }

        #endregion
    }
}
