/*
 * Deletes timers through the base helper DeleteTimer, which also receives the scheduler
 * administration object, either on its own context or on one bound to a caller's transaction.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.ExternalDependencies;
using System.Data.Common;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    internal class TimerDataAccess : DataAccessBase, ITimerDataAccess
    {
        private readonly string _dataSourceName;

        public TimerDataAccess( string dataSourceName )
        {
            _dataSourceName = dataSourceName;
        }

        public void Delete( IUnitySchedulerAdministration admin, long id )
        {
            DatabaseContext ctx = new DatabaseContext( _dataSourceName );

            DeleteTimer( ctx, admin, id );
        }

        /// <summary>
        /// The context is bound to the transaction before DeleteTimer runs, which keeps the row
        /// delete inside the caller's unit of work.
        /// </summary>
        public void Delete( DbTransaction transaction, IUnitySchedulerAdministration admin, long id )
        {
            DatabaseContext ctx = new DatabaseContext( _dataSourceName );

            ctx.UseTransaction( transaction );

            DeleteTimer( ctx, admin, id );
        }
    }
}
