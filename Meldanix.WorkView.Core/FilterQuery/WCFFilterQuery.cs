/*
 * Runs a filter query for a class whose data come from a WCF data manager, taken from the injected
 * factory for the session and class on each call. Execute fetches rows for the filter, constraints
 * and resolved limit, then wraps them in new or legacy query results. ExecuteForCount asks the
 * manager for a count instead. Both paths call OnBeforeExecuteCore first, inside the private
 * helpers.
 */
using System.Collections.Generic;
using Meldanix.WorkView.XmlDataMapping;
using System;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;

namespace Meldanix.WorkView.Core.FilterQuery
{
    internal class WCFFilterQuery : ClassFilterQuery
    {
        #region Fields

        /// <summary>
        /// Supplies a data manager per session and class for each fetch; every constructor sets it
        /// once.
        /// </summary>
        private readonly IWcfDataManagerFactory _wcfDataManagerFactory;

        #endregion

        #region Constructor
        public WCFFilterQuery(IDataObjectHelperPrivate dataObjectHelper, ICreateFilterQueryProps props, IWcfDataManagerFactory wcfDataManagerFactory, ICoreAbsStrings coreAbsStrings, ILegacyWorkView legacyWorkView)
            : base(dataObjectHelper, props, coreAbsStrings, legacyWorkView)
        {
            _wcfDataManagerFactory = wcfDataManagerFactory;
        }

        public WCFFilterQuery(IDataObjectHelperPrivate dataObjectHelper, ICreateFilterDataSetFilterQueryProps props, IWcfDataManagerFactory wcfDataManagerFactory, ICoreAbsStrings coreAbsStrings, ILegacyWorkView legacyWorkView)
            : base(dataObjectHelper, props, coreAbsStrings, legacyWorkView)
        {
            _wcfDataManagerFactory = wcfDataManagerFactory;
        }

        public WCFFilterQuery(IDataObjectHelperPrivate dataObjectHelper, ICreateClassFilterQueryProps props, IWcfDataManagerFactory wcfDataManagerFactory, ICoreAbsStrings coreAbsStrings, ILegacyWorkView legacyWorkView)
            : base(dataObjectHelper, props, coreAbsStrings, legacyWorkView)
        {
            _wcfDataManagerFactory = wcfDataManagerFactory;
        }

        #endregion

        /// <summary>
        /// maxResults is resolved through the filter and then passed to the manager. The logged
        /// time uses TimeSpan.Milliseconds, the 0 to 999 part, so a 1.25 second fetch shows 250.
        /// </summary>
        public override IQueryResults Execute(long maxResults = -1, bool useLegacyQueryResults = false)
        {
            DateTime start = DateTime.Now;
            IQueryResults queryResults = null;
            maxResults = this.Filter.ResolveMaxResults(maxResults);
            IList<Dictionary<string, object>> masterColumnsList = this.GetResultsFromWCFService(maxResults);
            LoggingHelper.WriteToLog(2, () => string.Format("NewFilterQuery - WCF results count: {0} (generation took {1}ms)", masterColumnsList.Count, (DateTime.Now - start).Milliseconds));

            // The flag only chooses the legacy result form; both forms receive the same rows and
            // this query.
            if (useLegacyQueryResults)
            {

                queryResults = CreateLegacyQueryResults(this.Session,
                this.Filter,
                this.Class,
                masterColumnsList, this);
            }
            else
            {
                queryResults = new QueryResults(
                    this.DataObjectHelper,
                    this.Session,
                    this.Filter,
                    this.Class,
                    masterColumnsList, this);
            }
            return queryResults;
        }

        public override long ExecuteForCount()
        {
            return this.GetCountFromWCFService();
        }

        /// <summary>
        /// OnBeforeExecuteCore runs before Constraints is read and sent along with the filter and
        /// limit.
        /// </summary>
        private IList<Dictionary<string, object>> GetResultsFromWCFService(long maxResults)
        {
            OnBeforeExecuteCore();
            IList<Dictionary<string, object>> masterColumnsList = _wcfDataManagerFactory.GetWcfDataManager(this.Session, this.Class)
                    .GetFilterData(this.Filter, Constraints, maxResults);
            return masterColumnsList;
        }

        /// <summary>
        /// Gets a new manager from the factory and returns its object count for the filter and
        /// constraints, with no row limit passed.
        /// </summary>
        private long GetCountFromWCFService()
        {
            OnBeforeExecuteCore();
            return _wcfDataManagerFactory.GetWcfDataManager(this.Session, this.Class).GetFilterObjectCount(this.Filter, Constraints);
        }
    }
}
