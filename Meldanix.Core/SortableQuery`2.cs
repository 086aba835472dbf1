using Meldanix.Common.Core.Keywords;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Types;

namespace Meldanix.Core
{
    /// <summary>
    /// Base class for a type of query that partitions results into a
    /// <see cref="DataObjectResults{TDataObject}"/> collection,
    /// supports equality, inequality, disjunction/conjunction operators, and result ordering.
    /// </summary>
    /// <typeparam name="TqueryState">An implementation of <see cref="QueryState"/>.</typeparam>
    /// <typeparam name="Tresults">An implementation of <see cref="DataObjectResults{T}"/></typeparam>
    public abstract class SortableQuery<TqueryState, Tresults> : SortableQuery
        where TqueryState : QueryState, new()
        where Tresults : DataObjectResultsSkeleton
    {
        /// <summary>
        /// Initializes a new instance of the SortableQuery class.
        /// </summary>
        protected SortableQuery(Session session) : base(session, new TqueryState()) { }

        #region ISortableQuery Members

        /// <summary>
        /// Executes the current query and returns a <see cref="DataObjectResults{TDataObject}"/> object.
        /// </summary>
        /// <returns>Query results.</returns>
        public abstract Tresults Execute();

        /// <summary>
        /// Executes the current query and returns a <see cref="DataObjectResults{TDataObject}"/> object.  This overload
        /// will allow for a specific concrete type of results collection to be returned.
        /// </summary>
        /// <returns>Results of the concrete type of <typeparam name="TcustomResults">results type</typeparam></returns>
        public abstract TcustomResults Execute<TcustomResults>() where TcustomResults : Tresults, new();
        #endregion ISortableQuery Members

        /// <summary>
        /// Gets the state of this query.
        /// </summary>
        public TqueryState State
        {
            // The base state is always a TqueryState created by the constructor, so this cast does
            // not return null unless the base state is replaced.
            get { return base.State as TqueryState; }
        }
    }
}
