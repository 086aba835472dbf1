/*
 * Deletes a life cycle through the inherited DeleteLifeCycle helper, either in a fresh database
 * context or inside a transaction the caller already holds. Both Delete overloads build the
 * context the same way and differ only in whether it is bound to that transaction. A private check
 * tests whether a life cycle number is still referenced by rows in three link tables.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.ExternalDependencies;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    internal class LifeCycleDataAccess : DataAccessBase, ILifeCycleDataAccess
    {
        private readonly string _dataSourceName;

        public LifeCycleDataAccess(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        public DeleteLifeCycleDataAccesResult Delete(IUnitySchedulerAdministration schedulerAdmin, long id, long userId)
        {
            // The context is not bound to any transaction, so the deletion runs under whatever the
            // helper itself does with this context.
            DatabaseContext ctx = new DatabaseContext(_dataSourceName);

            return this.DeleteLifeCycle(ctx, schedulerAdmin, id, userId);
        }

        public DeleteLifeCycleDataAccesResult Delete(System.Data.Common.DbTransaction transaction, IUnitySchedulerAdministration schedulerAdmin, long id, long userId)
        {
            DatabaseContext ctx = new DatabaseContext(_dataSourceName);
            // Binding to the caller's transaction makes the deletion commit or roll back together
            // with the caller's other work on that transaction.
            ctx.UseTransaction(transaction);

            return this.DeleteLifeCycle(ctx, schedulerAdmin, id, userId);
        }

        /// <summary>
        /// Runs the three reference checks in order and returns true at the first non-zero count,
        /// so the later queries run only when the earlier tables hold no reference.
        /// </summary>
        private bool IsInUse(DatabaseContext ctx, long id)
        {
            if (ctx.ExecuteCount(_isInUse_ItemLC_Query, id) > 0) { return true; }
            if (ctx.ExecuteCount(_isInUse_WorkItemLC_Query, id) > 0) { return true; }
            if (ctx.ExecuteCount(_isInUse_WorkItemLCUnavail_Query, id) > 0) { return true; }

            return false;
        }

        /// <summary>
        /// Built once and shared by all instances; the single Value placeholder takes the life
        /// cycle id, and MAXROWCOUNT(1) limits the match because only the existence of a reference
        /// matters.
        /// </summary>
        private static readonly IQuery _isInUse_ItemLC_Query = Select.From<itemlc>().Where.MAXROWCOUNT(1).And.Column(itemlc.Columns.LCNUM).Equals.Value.EndQuery;
        private static readonly IQuery _isInUse_WorkItemLC_Query = Select.From<workitemlc>().Where.MAXROWCOUNT(1).And.Column(workitemlc.Columns.LCNUM).Equals.Value.EndQuery;
        private static readonly IQuery _isInUse_WorkItemLCUnavail_Query = Select.From<workitemlcunavail>().Where.MAXROWCOUNT(1).And.Column(workitemlcunavail.Columns.LCNUM).Equals.Value.EndQuery;
    }
}
