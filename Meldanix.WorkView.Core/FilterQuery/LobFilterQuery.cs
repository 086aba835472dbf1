/*
 * Answers filter queries through a line-of-business data manager instead of generated SQL. Each
 * call asks the injected factory for a manager for the session and class, runs
 * OnBeforeExecuteCore, then hands the manager the filter and the current constraints. Execute
 * turns the manager's rows, one dictionary per row keyed by column, into legacy or current query
 * results. ExecuteForCount asks the manager for a count on its own and never runs Execute.
 */
using Meldanix.WorkView;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.XmlDataMapping;
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;

namespace Meldanix.WorkView.Core.FilterQuery
{
    /// <summary>
    /// Filter query served by a line-of-business data manager instead of SQL; both results and
    /// count come from that manager.
    /// </summary>
    class LobFilterQuery : ClassFilterQuery
    {
        #region Instance Members
        private ILobDataManagerFactory _lobDataManagerFactory;

        #endregion

        #region Constructor

        /// <summary>
        /// The three constructors differ only in which props type reaches the base constructor. The
        /// factory is stored unchecked, so a null factory surfaces only at the first Execute or
        /// ExecuteForCount call.
        /// </summary>
        public LobFilterQuery(IDataObjectHelperPrivate dataObjectHelper, CreateFilterQueryProps props, ILobDataManagerFactory factory, ICoreAbsStrings coreAbsStrings, ILegacyWorkView legacyWorkView)
            : base(dataObjectHelper, props, coreAbsStrings, legacyWorkView)
        {
            _lobDataManagerFactory = factory;
        }

        public LobFilterQuery(IDataObjectHelperPrivate dataObjectHelper, CreateFilterDataSetFilterQueryProps props, ILobDataManagerFactory factory, ICoreAbsStrings coreAbsStrings, ILegacyWorkView legacyWorkView)
            : base(dataObjectHelper, props, coreAbsStrings, legacyWorkView)
        {
            _lobDataManagerFactory = factory;
        }

        public LobFilterQuery(IDataObjectHelperPrivate dataObjectHelper, CreateClassFilterQueryProps props, ILobDataManagerFactory factory, ICoreAbsStrings coreAbsStrings, ILegacyWorkView legacyWorkView)
            : base(dataObjectHelper, props, coreAbsStrings, legacyWorkView)
        {
            _lobDataManagerFactory = factory;
        }

        #endregion
        #region IFilterQuery Members
        public override Meldanix.WorkView.IQueryResults Execute(long maxResults = -1, bool useLegacyQueryResults = false)
        {
            DateTime nfqlobTiming = DateTime.Now;
            Meldanix.WorkView.IQueryResults lobResults = null;
            // The filter resolves the limit first, and the resolved value is then passed to the
            // manager unchanged.
            maxResults = this.Filter.ResolveMaxResults(maxResults);

            IList<Dictionary<string, object>> allColumns = this.GetResultsFromLOBBroker(maxResults);

            LoggingHelper.WriteToLog(2, () => { return string.Format("NewFilterQuery - LOB results count: {0} (generation took {1}ms)", allColumns.Count, (DateTime.Now - nfqlobTiming).Milliseconds); });

            if (useLegacyQueryResults)
            {
                lobResults = CreateLegacyQueryResults(Session, Filter, Class, allColumns, this);
            }
            else
            {
                lobResults = new QueryResults(
                    DataObjectHelper,
                    Session,
                    Filter,
                    Class,
                    allColumns,
                    this);
            }
            // Unlike the full-text query, no base class or object ids, text truncation flag or
            // after-database script are applied to these results.
            return lobResults;
        }

        public override long ExecuteForCount()
        {
            return this.GetCountFromLOBBroker();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Fires the XML LOB broker to get requested LOB results
        /// </summary>
        private IList<Dictionary<string, object>> GetResultsFromLOBBroker(long maxResults)
        {
            // Runs the pre-execute hook before the manager reads the constraints.
            this.OnBeforeExecuteCore();
            // The factory is asked again on every call; no manager is kept on this instance.
            IList<Dictionary<string, object>> results = _lobDataManagerFactory.GetLobDataManager(this.Session, this.Class).GetFilterData(this.Filter, this.Constraints, maxResults);

            return results;
        }

        private long GetCountFromLOBBroker()
        {
            // The hook also runs on the count path, so a caller that counts and then executes runs
            // it twice.
            this.OnBeforeExecuteCore();
            return _lobDataManagerFactory.GetLobDataManager(this.Session, this.Class).GetFilterObjectCount(this.Filter, this.Constraints);
        }
        #endregion
    }
}
