/*
 * Runs a class filter query that also has full-text constraints. Full-text constraints go into one
 * FullTextDynamicConstraint instead of the base constraint list. Execute first counts the database
 * rows and then combines them with the full-text hits in one of two ways. At or below a
 * configurable threshold, all rows are loaded into a map by item ID and returned in full-text hit
 * order; above it, the hits are passed to the database query in batches of 500. ExecuteForCount
 * depends on Execute, which stores the final count.
 */
using Meldanix;
using Meldanix.Common;
using Meldanix.Core.FullText;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.WorkView;
using Meldanix.WorkView.Core.Data;
using Meldanix.WorkView.Core.FullText;
using Meldanix.WorkView.FilterQuery;
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.FilterQuery
{
    class FullTextFilterQuery : ClassFilterQuery
    {
        #region Instance members
        /// <summary>
        /// Static, so one value is shared by every instance; -1 means not loaded yet, and the first
        /// query's data source decides the value used by all later ones.
        /// </summary>
        private static long _fullTextSmallDBResulCountThreshold = -1;
        /// <summary>
        /// Collects every full-text constraint added to this query and runs the full-text search in
        /// Execute.
        /// </summary>
        private FullTextDynamicConstraint _fullTextDynamicConstraint;
        /// <summary>
        /// First holds the database count, then the merged row count, or 0 when the full-text
        /// search found nothing.
        /// </summary>
        private long _fullTextResultCount;
        /// <summary>
        /// Set at the end of Execute so that ExecuteForCount triggers the query at most once.
        /// </summary>
        private bool _isFullTextFilterQueryExecuted;
        #endregion

        internal FullTextFilterQuery(IDataObjectHelperPrivate dataObjectHelper, ICreateFilterQueryProps props, ICoreAbsStrings coreAbsStrings, ILegacyWorkView legacyWorkView)
            : base(dataObjectHelper, props, coreAbsStrings, legacyWorkView)
        {
            _fullTextDynamicConstraint = new FullTextDynamicConstraint(dataObjectHelper);
        }

        #region IFilterQuery Members
        /// <summary>
        /// Full-text constraints are kept only in the dynamic constraint but are still returned to
        /// the caller; all other constraints go through the base class.
        /// </summary>
        public override IFilterConstraint AddConstraint(IFilterQueryConstraintProps props)
        {
            Guard.VerifyArgumentNotNull(props, "props");

            if (props.IsFullTextConstraint)
            {
                var ftFilterConstraint = new FullTextFilterConstraint(
                    this.DataObjectHelper,
                    this.Session.DataSourceName,
                    props.FullTextEntryConstraintType,
                    props.DottedAddress,
                    props.Operator,
                    props.Value,
                    props.Connector,
                    props.Scope);

                _fullTextDynamicConstraint.AddConstraint(ftFilterConstraint);

                return ftFilterConstraint;
            }
            else
            {
                return base.AddConstraint(props);
            }
        }

        public override void AddConstraints(IList<IFilterQueryConstraintProps> constraintPropsList)
        {
            Guard.VerifyArgumentNotNull(constraintPropsList, "constraintPropsList");
            if (constraintPropsList.Any())
            {
                // Scopes are resolved for the whole list before any constraint is built from it.
                this.ResolveConstraintsScope(constraintPropsList);

                // All of our Constraints
                Meldanix.Common.Core.CoreObjectList<IFilterConstraint> newConstraints = new Meldanix.Common.Core.CoreObjectList<IFilterConstraint>();

                // Each element is cast to FilterQueryConstraintProps, so any other implementation
                // of IFilterQueryConstraintProps throws InvalidCastException here.
                foreach (FilterQueryConstraintProps constraintProps in constraintPropsList)
                {
                    if (constraintProps.IsFullTextConstraint)
                    {
                        var ftFilterConstraint = new FullTextFilterConstraint(
                            this.DataObjectHelper,
                            this.Session.DataSourceName,
                            constraintProps.FullTextEntryConstraintType,
                            constraintProps.DottedAddress,
                            constraintProps.Operator,
                            constraintProps.Value,
                            constraintProps.Connector,
                            constraintProps.Scope);

                        _fullTextDynamicConstraint.AddConstraint(ftFilterConstraint);
                    }
                    else
                    {
                        IDottedAddress dottedAddress = this.DataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(this.Session, this.Class, constraintProps.DottedAddress);
                        FilterConstraint filterConst = this.BuildFilterConstraint(dottedAddress, constraintProps);
                        newConstraints.Add(filterConst);
                    }
                }

                // First, group all similar constraints together
                newConstraints = GroupSimilarConstraintsTogether(newConstraints);

                // Finally, add the new constraints
                base.AddConstraints(newConstraints);
            }
        }

        public override Meldanix.WorkView.IQueryResults Execute(long maxResults = -1, bool useLegacyQueryResults = false)
        {
            // Set transient sources (dranerel.filesource) before querying for object rows. If UDFilterSource is set with bogus sources we 
            // won't resolve the main table by the running query with join tables (dranerel.rmfile and dranerel.content) below.
            Meldanix.WorkView.Internal.ITransientResolver transientResolver = TransientResolverFactory.CreateTransientResolver(this.Session, this.Class, null);
            this.TransientRequiredAddresses = transientResolver.AddInTransientSources(this);
            this.OnBeforeExecuteCore();
            // From here on, a maxResults of -1 means no limit in both merge paths.
            maxResults = this.Filter.ResolveMaxResults(maxResults);

            long ftHitCount = 0;
            // This count covers only the database constraints and decides which merge path is
            // taken.
            _fullTextResultCount = base.ExecuteForCount();

            Dictionary<long, GenericDataObject> specificResultMap = null;
            GenericDataObjectList masterGObjList = new GenericDataObjectList();

            DateTime nfqftTiming = DateTime.Now;
            // Example: with the default threshold of 800, a base count of 300 takes the map path
            // and a count of 5,000 takes the batched path.
            if (_fullTextResultCount <= getSmallDBResultCountThreshold(800))
            {
                specificResultMap = this.getMapForSmallResultSet();
                _fullTextDynamicConstraint.SpecificResultsMap = specificResultMap;
            }

            // Runs after the map has been handed over, so on the small path the search sees
            // SpecificResultsMap.
            ftHitCount = _fullTextDynamicConstraint.ExecuteFullTextSearchAndApplyConstraints(this.Session, this);

            LoggingHelper.WriteToLog(3, () => { return string.Format("NewFilterQuery - Filter preview count: {1}, Full Text results count: {0} (FT results took {2}ms) ", ftHitCount, _fullTextResultCount, (DateTime.Now - nfqftTiming).Milliseconds); });

            if (ftHitCount == 0)
            {
                _fullTextResultCount = 0;
            }
            else if (specificResultMap != null)
            {
                LoggingHelper.WriteToLog(3, () => { return string.Format("NewFilterQuery - Simple merge of FT and DB hits: FT hits = {0}, DB hits = {1}", _fullTextDynamicConstraint.ResultCount, masterGObjList.Count); });
                long fullTextResCounter = 0;
                // Rows come out in full-text hit order; hits whose item ID is not in the map are
                // skipped and do not count toward maxResults.
                for (int i = 0; i < _fullTextDynamicConstraint.ResultCount; i++)
                {
                    if (_fullTextDynamicConstraint.Results.GetNthDoc(i))
                    {
                        long itemID = FullTextSearch.ItemIDFromDocName(_fullTextDynamicConstraint.Results.DocName);
                        GenericDataObject gObj = null;
                        if (specificResultMap.TryGetValue(itemID, out gObj))
                        {
                            masterGObjList.Add(gObj);
                            fullTextResCounter++;
                            // Stops once the limit is reached; with maxResults of -1 there is
                            // no limit, so all hits are kept.
                            if (maxResults != -1 && fullTextResCounter >= maxResults)
                            {
                                break;
                            }
                        }
                    }
                }

            }
            else
            {
                LoggingHelper.WriteToLog(3, () => { return string.Format("NewFilterQuery - Merging for DB hits > FT: FT hits = {0}, DB hits = {1}", _fullTextDynamicConstraint.ResultCount, masterGObjList.Count); });
                long totalRecordsFetched = 0;
                // Example: 1,200 hits give batches starting at 0, 500 and 1000. With maxResults of
                // 100, if the first batch returns 60 rows, the second asks for only 40.
                for (long currentPos = 0; currentPos < _fullTextDynamicConstraint.ResultCount; currentPos = currentPos + 500)
                {
                    _fullTextDynamicConstraint.UpdateFullTextConstraintForCurrentBatch(currentPos, 500);
                    long missingRecordsToFetch = (maxResults == -1) ? -1 : (maxResults - totalRecordsFetched);
                    GenericDataObjectList gObjList = base.ExecuteBaseQuery(missingRecordsToFetch);
                    masterGObjList.AddRange(gObjList);
                    totalRecordsFetched = totalRecordsFetched + gObjList.Count;
                    if (maxResults != -1 && totalRecordsFetched >= maxResults)
                    {
                        break;
                    }
                }
            }
            // If the limit cut the list short, the count keeps the base database count; otherwise
            // it becomes the number of merged rows, so 37 merged rows with maxResults of 100 give
            // a count of 37.
            if (maxResults == -1 || masterGObjList.Count < maxResults)
            {
                if (ftHitCount > 0)
                {
                    _fullTextResultCount = masterGObjList.Count;
                }
            }

            LoggingHelper.WriteToLog(2, () => { return string.Format("NewFilterQuery - Query ({1} in {0}ms): {2}", (DateTime.Now - nfqftTiming).Milliseconds, masterGObjList.Count, (LoggingHelper.SecuredLoggingLevel > 0 ? GenerateSQL(maxResults) : "Completed.")); });

            _isFullTextFilterQueryExecuted = true;
            IQueryResults ftResults = null;
            if (useLegacyQueryResults)
            {
                ftResults = CreateLegacyQueryResults(Session, Filter, Class, masterGObjList, this);
            }
            else
            {
                ftResults = new QueryResults(
                    DataObjectHelper,
                    Session,
                    Filter,
                    Class,
                    masterGObjList,
                    this);
            }
            ftResults.BaseClassId = BaseClassID;
            ftResults.BaseObjectId = BaseObjectID;

            // Text fields are truncated unless the filter sets DoNotTruncateTextFields.
            ftResults.TruncateTextFields = !Filter.Flags.IsFlagSet(FilterFlags.DoNotTruncateTextFields);

            // Only the first AfterDatabaseModify script on the filter runs, after the results are
            // built and before they are returned.
            var dbCallbackScript = Filter.UnityScripts.FirstOrDefault(x => x.ScriptType == UnityScriptType.AfterDatabaseModify);
            if (dbCallbackScript != null)
            {
                nfqftTiming = DateTime.Now;
                UnityScriptService.AfterExecuteFilterQuery(Session, dbCallbackScript, ftResults);
                LoggingHelper.WriteToLog(4, () => { return string.Format("NewFilterQuery - OnAfterExecuteFilter called ({0}ms) ", (DateTime.Now - nfqftTiming).Milliseconds); });
            }

            return ftResults;
        }

        /// <summary>
        /// The first call runs the whole query, including the full-text search; later calls return
        /// the stored count without querying again.
        /// </summary>
        public override long ExecuteForCount()
        {
            if (!_isFullTextFilterQueryExecuted)
            {
                this.Execute();
            }
            return _fullTextResultCount;
        }

        /// <summary>
        /// The value read on the first call, with defaultCount passed to the provider as the
        /// default, is kept in the static field for all later calls.
        /// </summary>
        private long getSmallDBResultCountThreshold(long defaultCount)
        {
            if (_fullTextSmallDBResulCountThreshold == -1)
            {
                _fullTextSmallDBResulCountThreshold = DataObjectHelper.ProviderAccess.SystemPropertyProvider.GetSystemProperty(Session.DataSourceName, (string)"FullTextSmallDBResultsThreshold", defaultCount);
            }

            return _fullTextSmallDBResulCountThreshold;
        }

        /// <summary>
        /// Keys each base-query row by its "_1" column, which the merge compares with item IDs
        /// taken from full-text document names; a duplicate key makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        private Dictionary<long, GenericDataObject> getMapForSmallResultSet()
        {
            GenericDataObjectList dbSelectGObjList = this.ExecuteBaseQuery();
            Dictionary<long, GenericDataObject> specificResultMap = new Dictionary<long, GenericDataObject>();
            foreach (GenericDataObject gObj in dbSelectGObjList)
            {
                long itemCacheKey = Convert.ToInt64(gObj["_1"]);
                specificResultMap.Add(itemCacheKey, gObj);
            }

            return specificResultMap;
        }

        #endregion
    }
}
