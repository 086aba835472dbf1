using System;
using Meldanix.Core;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Workflow.WorkItemQuery.TableInfo;
using QueueQueryElementStrategy = Meldanix.Workflow.WorkItemQuery.IQueueQueryStrategy;

namespace Meldanix.Workflow.Core.WorkItemQuery.QueryElements
{
    /// <summary>
    /// Restricts the results to work items whose entry time in the queue is strictly earlier than
    /// the given time. It adds no table of its own and relies on another element to supply the main
    /// table alias.
    /// </summary>
    internal class TimeInQueueQueryElement : CustomQueryElementBase, IEquatable<TimeInQueueQueryElement>
    {
        private readonly DateTime _beforeEntryTime;
        public TimeInQueueQueryElement(QueueQueryElementStrategy strategy, DateTime beforeEntryTime)
        {
            Guard.VerifyArgumentNotNull(strategy, nameof(strategy));
            QueueQueryStrategy = strategy;
            _beforeEntryTime = beforeEntryTime;
        }

        protected QueueQueryElementStrategy QueueQueryStrategy { get; }
        protected WorkflowMainTableInfo MainTableInfo => QueueQueryStrategy.MainTableInfo;

        protected string ArrivalTimeColumnName => MainTableInfo.EntryDateTimeColumnName;


        public override object Clone()
        {
            // A shallow copy is enough because the only state is the strategy reference and the
            // DateTime value.
            return MemberwiseClone();
        }
        public override string Alias { get { return MainTableInfo.TableAlias; } }

        public override string TableName { get { return MainTableInfo.TableName; } }

        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);

            // Returns false, so nothing is added to the FROM clause. The alias used in the WHERE
            // clause must already come from another element.
            return false;
        }

        /// <summary>
        /// Called when the query object needs the recipe that must be used for the WHERE clause.
        /// </summary>
        /// <param name="queryState">The <see cref="QueryGeneratorState"/> object to use when
        /// building the SQL statement.</param>
        /// <param name="desc">The QueryClauseDescription indicating which data set is being
        /// used to build the clauses.</param>
        /// <returns>True if we added code to the WHERE clause.  Otherwise, False.</returns>
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);

            // The comparison is strict, so an item that entered exactly at _beforeEntryTime is
            // excluded.
            queryState.Builder.AppendFormat("{0}.{1} < ?",
                Alias, ArrivalTimeColumnName);

            queryState.AddParameter(DataType.DateTime, _beforeEntryTime);
            return true;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// <see cref="M:System.Object.GetHashCode"/>.
        /// </summary>
        /// <returns>
        /// A hash code for the current object.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            // Consistent with Equals, which compares only the cutoff time.
            return _beforeEntryTime.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current 
        /// <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        /// <filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            Guard.DoNotVerify(obj);

            return obj is TimeInQueueQueryElement && Equals((TimeInQueueQueryElement)obj);
        }

        public bool Equals(TimeInQueueQueryElement other)
        {
            Guard.DoNotVerify(other);

            return _beforeEntryTime == other._beforeEntryTime;
        }
    }
}
