/*
 * Loads all subfilters and all subfilter constraints for a data source through static queries,
 * wrapping each returned row in a SubFilter or SubFilterConstraint bound to that data source and
 * the data object helper. The Outlook task pane path inner-joins rmsubfilter with rmotpsubsection
 * rows whose SUBSECTIONTYPE is 1 and whose KEYID equals SUBFILTERID.
 * GetOutlookTaskPaneSubFiltersADO returns those joined rows unchanged, and
 * GetOutlookTaskPaneSubFilters wraps their subfilter part. Insert, update and delete are passed
 * straight to the injected IDBCommandDataAccess. The query objects are built once per instance and
 * reused on every call, while each read opens a new database context.
 */
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
    /// <summary>
    /// SubFilter Data DataAccess Object implementation for the Core Object Model
    /// </summary>
    internal class SubFilterDataAccess : DataAccessBase,
        ISubFilterConstraintDataAccess, ISubFilterDataAccess
    {
        #region Static Queries
        /// <summary>
        /// All SubFilters for a given datasource
        /// </summary>
        private IQuery _getAllSubFilters = Select
            .Columns(rmsubfilter.Columns.All)
            .From<rmsubfilter>()
            .OrderAscendingBy
            .Column(rmsubfilter.Columns.SUBFILTERNAME)
            .EndQuery;

        /// <summary>
        /// all SubFilterConstraints for a given datasource
        /// </summary>
        private IQuery _getAllSubFilterConstraints = Select
            .Columns(rmsubfilterconstraint.Columns.All)
            .From<rmsubfilterconstraint>()
            .OrderAscendingBy
            .Column(rmsubfilterconstraint.Columns.SUBFILTERID)
            .EndQuery;

        /// <summary>
        /// See SubFilterDataAccess.GetOutlookTaskPaneSubFiltersADO
        /// </summary>
        private IQuery _subFilterAndSubSection = Select
            .Columns(rmsubfilter.Columns.All, rmotpsubsection.Columns.All)
            .From<rmsubfilter>()
            .InnerJoin<rmotpsubsection>()
            .On.Column(rmotpsubsection.Columns.SUBSECTIONTYPE).Equals
            .ConstantValue(1L)
            .And.Column(rmotpsubsection.Columns.KEYID).Equals
            .Column(rmsubfilter.Columns.SUBFILTERID)
            .OrderAscendingBy.Column(rmotpsubsection.Columns.SECTIONID)
            .OrderAscendingBy.Column(rmotpsubsection.Columns.SEQUENCEID)
            .EndQuery;
        #endregion

        /// <summary>
        /// Passed into every SubFilter and SubFilterConstraint created here.
        /// </summary>
        private IDataObjectHelper _dataObjectHelper;
        /// <summary>
        /// Carries out every insert, update and delete this class exposes.
        /// </summary>
        private IDBCommandDataAccess _dbCommandDataAccess;

        #region Construction
        /// <summary>
        /// Both dependencies are checked for null before being stored.
        /// </summary>
        public SubFilterDataAccess(IDataObjectHelper dataObjectHelper, IDBCommandDataAccess dbCommandDataAccess)
        {
            Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
            Guard.VerifyArgumentNotNull(dbCommandDataAccess, "dbCommandDataAccess");
            _dataObjectHelper = dataObjectHelper;
            _dbCommandDataAccess = dbCommandDataAccess;
        }

        #endregion

        #region public Methods
        /// <summary>
        /// Gets all subfilters from the datasource
        /// </summary>
        public ICoreObjectList<ISubFilter> GetSubFilters(string dataSourceName)
        {
            // A null, empty or whitespace name is rejected before any context is created.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            var context = GetNewDatabaseContext(dataSourceName);
            var list = new CoreObjectList<ISubFilter>();
            // Rows arrive in ascending SUBFILTERNAME order, and the list keeps that order.
            foreach (var aggregateDataObject in context.Execute(_getAllSubFilters))
            {
                list.Add(new SubFilter(dataSourceName,
                    aggregateDataObject.GetDataObject<rmsubfilter>(), _dataObjectHelper));
            }
            return list;
        }
        /// <summary>
        /// gets all subfilter constraints from the datasource
        /// </summary>
        public ICoreObjectList<ISubFilterConstraint> GetSubFilterConstraints(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            var context = GetNewDatabaseContext(dataSourceName);
            var list = new CoreObjectList<ISubFilterConstraint>();
            // Ordering by SUBFILTERID keeps the constraints of one subfilter next to each other in
            // the list.
            foreach (var aggregateDataObject in context.Execute(_getAllSubFilterConstraints))
            {
                list.Add(new SubFilterConstraint(dataSourceName,
                    aggregateDataObject.GetDataObject<rmsubfilterconstraint>(), _dataObjectHelper));
            }
            return list;
        }

        /// <summary>
        /// See SubFilterDataAccess.GetOutlookTaskPaneSubFilters
        /// </summary>
        public IEnumerable<AggregateDataObject> GetOutlookTaskPaneSubFiltersADO(string dataSourceName)
        {
            var context = GetNewDatabaseContext(dataSourceName);
            // Each row holds both the subfilter columns and the matching subsection columns,
            // ordered by SECTIONID and then SEQUENCEID.
            return context.Execute(_subFilterAndSubSection);
        }

        /// <summary>
        /// Fetches outlook task pane SubFilters from a datasource
        /// </summary>
        public ICoreObjectList<ISubFilter> GetOutlookTaskPaneSubFilters(string dataSourceName)
        {
            var list = new CoreObjectList<ISubFilter>();
            // Only the rmsubfilter part of each joined row is kept. Because of the inner join, a
            // subfilter linked from several subsections is added once per link, and one with no
            // type-1 subsection is left out.
            foreach (var aggregateDataObject in GetOutlookTaskPaneSubFiltersADO(dataSourceName))
            {
                list.Add(new SubFilter(dataSourceName,
                    aggregateDataObject.GetDataObject<rmsubfilter>(), _dataObjectHelper));
            }
            return list;
        }

        /// <summary>
        /// Insert a subfilter
        /// </summary>
        public void InsertSubFilter(ISubFilter iSubFilter)
        {
            // This class adds no checks of its own; every write is delegated as is.
            _dbCommandDataAccess.Insert(iSubFilter);
        }
        /// <summary>
        /// Update a subfilter
        /// </summary>
        public void UpdateSubFilter(ISubFilter iSubFilter)
        {
            _dbCommandDataAccess.Update(iSubFilter);
        }
        /// <summary>
        /// delete a subfilter
        /// </summary>
        public void DeleteSubFilter(ISubFilter iSubFilter)
        {
            _dbCommandDataAccess.Delete(iSubFilter);
        }

        /// <summary>
        /// Insert a subfilterconstraint
        /// </summary>
        public void InsertSubFilterConstraint(ISubFilterConstraint iSubFilterConstraint)
        {
            _dbCommandDataAccess.Insert(iSubFilterConstraint);
        }
        /// <summary>
        /// update a subfilter constraint
        /// </summary>
        public void UpdateSubFilterConstraint(ISubFilterConstraint iSubFilterConstraint)
        {
            _dbCommandDataAccess.Update(iSubFilterConstraint);
        }
        /// <summary>
        /// delete a subfilter constraint
        /// </summary>
        public void DeleteSubFilterConstraint(ISubFilterConstraint iSubFilterConstraint)
        {
            _dbCommandDataAccess.Delete(iSubFilterConstraint);
        }
        #endregion
    }
}
