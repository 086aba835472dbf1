/*
 * Wraps one persisted rmconstraintset row: a named, class-bound group of constraints. The row
 * exposes its columns and reaches the class and the ordered constraint list through providers
 * obtained from the injected IDataObjectHelper. It can evaluate its constraints against a single
 * WorkView object through the truth-table evaluator. It can also turn them into an equivalent
 * filter query built through the filter query service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    internal class ConstraintSet : BasicDataObjectContainer<rmconstraintset>, IConstraintSet, Meldanix.ICoreObjectIndexedById
    {
        public string DataSourceName { get; private set; }

        [DatabaseColumn("constraintsetid")]
        public Int64 ID
        {
            get
            {
                return this.DataObject.constraintsetid;
            }
        }

        [DatabaseColumn("rmname")]
        public String Name
        {
            get
            {
                return this.DataObject.rmname;
            }
        }

        [DatabaseColumn("classid")]
        public Int64 ClassID
        {
            get
            {
                return this.DataObject.classid;
            }
        }

        [DatabaseColumn("rmdescription")]
        public String Description
        {
            get
            {
                return this.DataObject.rmdescription;
            }
        }

        [DatabaseColumn("bgrouplikeconstraints")]
        public Boolean GroupLikeConstraints
        {
            get
            {
                // The stored column is numeric, and any non-zero value reads as true.
                return this.DataObject.bgrouplikeconstraints != 0;
            }
        }

        [DatabaseColumn("flags")]
        public FilterFlags Flags
        {
            get
            {
                return (FilterFlags) this.DataObject.flags;
            }
        }

        /// <summary>
        /// Not cached: each access asks ClassProvider again, so repeated use within one method
        /// costs repeated lookups.
        /// </summary>
        public IClass Class
        {
            get
            {
                return ClassProvider.FromID(DataSourceName, this.ClassID);
            }
        }

        /// <summary>
        /// Fetched from ConstraintProvider on every access; CreateSimulatedFilterQuery reads it
        /// once per call.
        /// </summary>
        public Meldanix.ICoreObjectList<IConstraint> Constraints
        {
            get { return ConstraintProvider.GetConstraintsForSet(DataSourceName, ID); }
        }

        public ConstraintSet(string dataSourceName, rmconstraintset dataObject, IDataObjectHelper dataObjectHelper)
            : base(dataObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
            DataSourceName = dataSourceName;
            _dataObjectHelper = dataObjectHelper;
        }

        public TruthTableResult EvaluateConstraintsForObject(ISession session, IObject wvObject, IMacroStringManager macroMgr)
        {
            Guard.VerifyArgumentNotNull(macroMgr, nameof(macroMgr));
            // The list is cast to IEnumerable<ITruthTableConstraint> and copied, which relies on
            // the provider's items being usable as truth-table constraints, as Constraint is. The
            // copy is handed to the evaluator together with the session and macro manager.
            return AdvancedTruthTableEvaulator.EvaluateConstraintsForObject(session, wvObject, ((IEnumerable<ITruthTableConstraint>)this.Constraints).ToList(), macroMgr);
        }

        /// <summary>
        /// Builds a filter query on the set's class with a fixed view attribute and one query
        /// constraint per stored constraint. The query constraints carry each stored constraint's
        /// address, operator, value, connector and grouping, in the order the provider returns
        /// them.
        /// </summary>
        public IFilterQuery CreateSimulatedFilterQuery(ISession session)
        {
            FilterQuery.CreateClassFilterQueryProps createClassFilterQueryProps = new FilterQuery.CreateClassFilterQueryProps(session, this.Class);
            IFilterQuery filterQuery = FilterQueryService.CreateFilterQuery(createClassFilterQueryProps);
            filterQuery.AddViewAttribute("1", "1", true);

            IFilterConstraint filterConstraint = null;
            foreach (IConstraint constraint in Constraints)
            {
                FilterQuery.FilterQueryConstraintProps props = new FilterQuery.FilterQueryConstraintProps(constraint.DataAddress, constraint.Operator, constraint.AttributeValue, constraint.ConnectorFlags, constraint.GroupingFlags);
                // Only the last added constraint is kept, because only it needs the connector
                // fix-up below.
                filterConstraint = filterQuery.AddConstraint(props);
            }

            // With no constraints, filterConstraint stays null, the null-conditional comparison is
            // false and nothing changes. Otherwise a trailing constraint with no connector is
            // given AndConnector.
            if (filterConstraint?.ConnectorFlags == wvConnector.None)
            {
                filterConstraint.ConnectorFlags = wvConnector.AndConnector;
            }
            
            return filterQuery;
        }

        private IFilterQueryService FilterQueryService
        {
            get { return DataObjectHelper.ServiceAccess.FilterQueryService; }
        }

        private IDataObjectHelper DataObjectHelper
        {
            get { return _dataObjectHelper; }
        }

        private IProviderAccess ProviderAccess
        {
            get { return DataObjectHelper.ProviderAccess; }
        }

        private IConstraintProvider ConstraintProvider
        {
            get { return ProviderAccess.ConstraintProvider; }
        }

        private IClassProvider ClassProvider
        {
            get
            {
                return ProviderAccess.ClassProvider;
            }
        }

        private readonly IDataObjectHelper _dataObjectHelper;
    }
}
