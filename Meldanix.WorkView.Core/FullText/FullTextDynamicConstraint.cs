/*
 * Turns the user's full-text search constraints into a dtSearch query, runs it against the
 * filter's catalog and links the hits back into a WorkView filter query. Callers add constraints
 * and then call ExecuteFullTextSearchAndApplyConstraints once. When the search finds hits, that
 * call appends an ObjectID IN constraint whose value starts empty; the Update methods later fill
 * it for each batch or hit range. The search results are kept for MakeObjectIDList and the Results
 * property and are released by Dispose. FullTextBatch holds one slice of object IDs together with
 * its comma-joined form.
 */
using Meldanix.Types;
using Meldanix.WorkView.FullText;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MeldanixData = Meldanix.Data.Legacy.GenericDataObject;

namespace Meldanix.WorkView.Core.FullText
{
    public class FullTextDynamicConstraint : IDisposable, Meldanix.WorkView.FullText.IFullTextDynamicConstraint
    {
        /// <summary>
        /// Constraints are kept in the order added, and that order decides how the query string is
        /// joined.
        /// </summary>
        private List<IFullTextFilterConstraint> _fullTextConstraintsList;
        /// <summary>
        /// Set only when a search found hits; every Update method does nothing while it is null.
        /// </summary>
        private IFilterConstraint _dynamicallyAddedConstraintForFullTextResults;
        /// <summary>
        /// Keeps the search from being applied twice to the same query.
        /// </summary>
        private bool _fullTextConstraintHasBeenAdded;

        private IDataObjectHelper _dataObjectHelper;

        private Meldanix.Core.FullText.FullTextResults _results;
        private long _resultCount;

        private bool _isDisposed;

        public FullTextDynamicConstraint(IDataObjectHelper dataObjectHelper)
        {
            _dataObjectHelper = dataObjectHelper;
            Batches = new List<FullTextBatch>();
            _fullTextConstraintsList = new List<IFullTextFilterConstraint>();
        }

        internal List<FullTextBatch> Batches { get; set; }
        /// <summary>
        /// The index is narrowed to int, and an index outside Batches throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal FullTextBatch GetBatch(long index)
        {
            return Batches[(int)index];
        }

        /// <summary>
        /// Passed straight to PerformFullTextSearch.
        /// </summary>
        internal Dictionary<long, MeldanixData> SpecificResultsMap { get; set; }

        internal long Count
        {
            get
            {
                return _fullTextConstraintsList.Count;
            }
        }

        /// <summary>
        /// Never returns less than 1, so callers loop at least once even before any batches exist.
        /// </summary>
        public long GetQueryExecutionBatchCount()
        {
            if (Batches.Count == 0)
            {
                return 1;
            }
            else
            {
                return Batches.Count;
            }
        }

        public long ResultCount
        {
            get { return _resultCount; }
        }

        /// <summary>
        /// Always reports false and ignores assignments.
        /// </summary>
        public bool IsResolved
        {
            get
            {
                return false;
            }
            set { }
        }

        public void AddConstraint(Meldanix.WorkView.FullText.IFullTextFilterConstraint constraint)
        {
            _fullTextConstraintsList.Add(constraint);
        }

        public void UpdateFullTextConstraintForCurrentBatch(long batchIndex)
        {
            if (_dynamicallyAddedConstraintForFullTextResults != null)
            {
                // Sets the IN list to the precomputed IDs of one batch.
                _dynamicallyAddedConstraintForFullTextResults.AttributeValue = Batches[(int)batchIndex].CommaSeperatedObjectIds;
            }
        }

        public void UpdateFullTextConstraintForCurrentBatch(long hitStartIndex, long count)
        {
            if (_dynamicallyAddedConstraintForFullTextResults != null)
            {
                // Uses a range of search hits in place of a batch; MakeObjectIDList clamps the
                // range.
                _dynamicallyAddedConstraintForFullTextResults.AttributeValue = MakeObjectIDList((int)hitStartIndex, (int)count);
            }
        }

        public void UpdateFullTextConstraintForEmptyBatch()
        {
            if (_dynamicallyAddedConstraintForFullTextResults != null)
            {
                // This is the same "0" list that MakeObjectIDList returns when a range starts past
                // the last hit.
                _dynamicallyAddedConstraintForFullTextResults.AttributeValue = "0";
            }
        }

        //Assumes all Full Text Constraints are scoped to the same Filter

        public long ExecuteFullTextSearchAndApplyConstraints(Meldanix.ISession session, IFilterQuery filterQuery)
        {
            // -1 is returned when there are no constraints or the search was already applied.
            // While _resultCount holds -1, MakeObjectIDList returns "0".
            _resultCount = -1;
            if ((_fullTextConstraintsList.Count > 0 && _fullTextConstraintHasBeenAdded == false))
            {
                IFilter filter = filterQuery.Filter;
                ICoreObjectList<IFilterConstraint> constraints = filterQuery.Constraints;

                bool isAllFullTextSearch = false;
                // Also reports whether a free-text constraint was used, and that flag is passed to
                // the search.
                string dtQuery = generateDtSearchQuery(ref isAllFullTextSearch);

                var macroStringManager = _dataObjectHelper.MacroStringManagerFactory;

                var app = _dataObjectHelper.WorkViewContext.GetApplication(session, filter.Class, false);
                // The catalog is derived from the filter and from the application that holds its
                // class.
                long catalogID = _dataObjectHelper.WorkViewUtility.DetermineCatalogIDFromFilter(filter, app);
                _results = Meldanix.Core.FullText.FullTextSearch.PerformFullTextSearch(session, dtQuery, catalogID, filter.Class.ID, isAllFullTextSearch, SpecificResultsMap);

                _resultCount = _results.ResultCount;

                // With no hits, no constraint is added and the filter query is left unchanged.
                if (_resultCount > 0)
                {
                    //append an AND at the end of the last constraint, unless its the only constraint
                    IEnumerable<IFilterConstraint> visibleConstraints = constraints.Where(x => x.IsUserEntryConstraint);
                    if (visibleConstraints != null && visibleConstraints.Count() > 0)
                    {
                        // Sets the last user-entered constraint's connector to AND so that the
                        // appended constraint is joined to the user's conditions with AND.
                        constraints.LastOrDefault(x => x.IsUserEntryConstraint).ConnectorFlags = wvConnector.AndConnector;
                    }

                    //add the dynamic constraint for the full text results 
                    _dynamicallyAddedConstraintForFullTextResults = new FilterConstraint(session.DataSourceName, _dataObjectHelper)
                    {
                        FilterID = filter.ID,
                        DataAddress = Convert.ToInt64(StockAttributeID.ObjectID).ToString(),
                        Operator = wvOperator.IN,
                        AttributeValue = string.Empty,
                        ConnectorFlags = wvConnector.AndConnector,
                        GroupingFlags = wvGrouping.EndAndStartOR
                    };
                    // The value stays empty until an Update method fills it with the IDs for the
                    // current batch or hit range.
                    filterQuery.AddConstraint(_dynamicallyAddedConstraintForFullTextResults);
                }

                // Set even when there are no hits, so later calls skip the search.
                _fullTextConstraintHasBeenAdded = true;
            }

            return _resultCount;
        }

        //Make sure ExecuteFTSearchAndApplyConstraints has been performed before trying to get the results
        public Meldanix.Core.FullText.FullTextResults Results
        {
            get { return _results; }
        }

        /// <summary>
        /// Returns the object IDs of hits start through start+count-1, joined by commas, reading
        /// each hit's document name through GetNthDoc. A start at or past _resultCount gives "0". A
        /// range that runs past the end is cut short: with 250 hits, start 200 and count 100, hits
        /// 200 to 249 are read.
        /// </summary>
        public string MakeObjectIDList(int start, int count)
        {

            if (_resultCount <= start)
            {
                return "0";
            }

            //note: the min value of resultCount will be 0 never -1
            if (start + count > _resultCount)
            {
                count = (int)(_resultCount - start);
            }

            // Initial capacity allows about 10 characters per ID, and the builder grows as needed.
            System.Text.StringBuilder working = new System.Text.StringBuilder(count * 10);

            for (int i = start; i < (start + count); i++)
            {
                _results.GetNthDoc(i);
                string newString = Meldanix.Core.FullText.FullTextSearch.ItemIDStringFromDocName(_results.DocName);
                working.Append(newString + ",");
            }

            // Drops the trailing comma.
            working.Length--;

            return working.ToString();
        }

        /// <summary>
        /// Splits the IDs into batches of 500, in order; 1200 IDs give batches of 500, 500 and 200.
        /// </summary>
        private void CreateFullTextSearchBatches(string[] arrayDtSearchObjectId)
        {
            for (int i = 0; i < arrayDtSearchObjectId.Length; i += 500)
            {
                if (i < arrayDtSearchObjectId.Length)
                {
                    int remaining = arrayDtSearchObjectId.Length - i;
                    if (remaining > 500)
                    {
                        string[] objectId = new string[500];
                        Array.Copy(arrayDtSearchObjectId, i, objectId, 0, 500);
                        FullTextBatch batch = new FullTextBatch(objectId);
                        Batches.Add(batch);
                    }
                    else
                    {
                        string[] objectId = new string[remaining];
                        Array.Copy(arrayDtSearchObjectId, i, objectId, 0, remaining);
                        FullTextBatch batch = new FullTextBatch(objectId);
                        Batches.Add(batch);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the dtSearch query from the constraints in order. A field constraint on data
        /// address 12.34 with value invoice becomes "(f12_34 contains (invoice))", or "NOT (f12_34
        /// contains invoice)" for NotEqual; any other operator adds nothing. Every entry must be a
        /// FullTextFilterConstraint, because the loop casts to that type.
        /// </summary>
        private string generateDtSearchQuery(ref bool isAllFullTextSearch)
        {
            //create the multi-constraint query
            System.Text.StringBuilder query = new System.Text.StringBuilder(100);
            wvConnector priorConnector = wvConnector.AndConnector;
            string priorFormattedConnector = string.Empty;

            foreach (Meldanix.WorkView.Core.FullText.FullTextFilterConstraint constraint in _fullTextConstraintsList)
            {
                // The first constraint gets no connector. Later ones are prefixed with AND or OR
                // according to the previous constraint's ConnectorFlags, and AND is kept for any
                // other value.
                if (!string.IsNullOrEmpty(priorFormattedConnector))
                {
                    switch (priorConnector)
                    {
                        case wvConnector.AndConnector:
                            priorFormattedConnector = "AND";
                            break;
                        case wvConnector.OrConnector:
                            priorFormattedConnector = "OR";
                            break;
                    }
                }
                // A free-text constraint adds its value as it is, or prefixed with '-' for
                // NotEqual. It then marks the search as free text and ends the loop, so
                // constraints after it are left out.
                if (constraint.Type == Meldanix.WorkView.FullTextEntryConstraintType.Text)
                {
                    switch (constraint.Operator)
                    {
                        case wvOperator.Equal:
                            query.AppendFormat("{0} {1}", priorFormattedConnector, constraint.AttributeValue);
                            break;
                        case wvOperator.NotEqual:
                            query.AppendFormat("{0} -{1}", priorFormattedConnector, constraint.AttributeValue);
                            break;
                        default:
                            break;
                    }
                    isAllFullTextSearch = true;
                    break;
                }
                switch (constraint.Operator)
                {
                    case wvOperator.Equal:
                        query.AppendFormat("{0} ({1} contains ({2}))", priorFormattedConnector, string.Format("f{0}", constraint.DataAddress.Replace('.', '_')), constraint.AttributeValue);
                        break;
                    case wvOperator.NotEqual:
                        query.AppendFormat("{0} NOT ({1} contains {2})", priorFormattedConnector, string.Format("f{0}", constraint.DataAddress.Replace('.', '_')), constraint.AttributeValue);
                        break;
                    default:
                        break;
                }
                priorConnector = constraint.ConnectorFlags;
                // Any non-empty value turns on the connector lookup for the next constraint.
                priorFormattedConnector = "AND";
            }

            // Trim removes the leading space left by the first constraint's empty connector.
            return query.ToString().Trim();
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Releases the search results only when disposing is true, and only the first call does
        /// any work.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Dispose of managed objects
                    if (_results != null)
                    {
                        _results.Dispose();
                    }
                }
                // Set disposed field
                _isDisposed = true;
            }
        }

        #endregion
    }


    /// <summary>
    /// Holds one batch of object IDs and their comma-joined form, which is built once in the
    /// constructor. ["5","9"] gives "5,9", and an empty array gives an empty string.
    /// </summary>
    public class FullTextBatch
    {
        private string _commaSeperatedObjectIds;
        private string[] _objectIds;
        public FullTextBatch(string[] objectId)
        {
            _objectIds = objectId;
            _commaSeperatedObjectIds = convertArrayToCommaSeperatedObjectIds(objectId);
        }
        private string convertArrayToCommaSeperatedObjectIds(string[] objectIds)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(6000);
            for (int i = 0; i < objectIds.Length; i++)
            {
                sb.AppendFormat("{0},", objectIds[i]);
            }
            if (sb.Length > 0)
            {
                sb.Length--;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Setting this leaves ObjectIds unchanged; the two values are independent after
        /// construction.
        /// </summary>
        public string CommaSeperatedObjectIds
        {
            get { return _commaSeperatedObjectIds; }
            set { _commaSeperatedObjectIds = value; }
        }

        public string[] ObjectIds
        {
            get { return _objectIds; }
            set { _objectIds = value; }
        }
    }
}
