/*
 * Adapts a scheduler context to the scheduler data-access interface. A factory builds the adapter
 * either from a database context, wrapped in a scheduler context, or from a ready-made context.
 * The adapter forwards each query to that context, and for the ad hoc lookups it keeps only rows
 * whose flags carry the Adhoc bit.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Scheduler.Flags;
using Meldanix.Core.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Core.Infrastructure;

namespace Meldanix.Core.DataAccessAdapter
{
    public class UnitySchedulerDataAccessAdapterFactory : IUnitySchedulerDataAccessFactory
    {
        /// <summary>
        /// Creates IUnitySchedulerDataAccess
        /// </summary>
        public IUnitySchedulerDataAccess Create(Meldanix.Data.DatabaseContext dbcontext)
        {
            return Create(UnitySchedulerContext.Create(dbcontext));
        }

        /// <summary>
        /// Creates IUnitySchedulerDataAccess
        /// </summary>
        public IUnitySchedulerDataAccess Create(IUnitySchedulerContext context)
        {
            return new UnitySchedulerDataAccessAdapter(context);
        }
    }

    internal class UnitySchedulerDataAccessAdapter : IUnitySchedulerDataAccess
    {
        private IUnitySchedulerContext _context;

        internal UnitySchedulerDataAccessAdapter(IUnitySchedulerContext context)
        {
            _context = context;
        }

        public IReadOnlyList<long> GetAdhocSchedulesAssignedToTask(long taskId)
        {
            List<long> schedules = new List<long>();
            var results = _context.GetAdhocSchedulesAssignedToTask(taskId);
            foreach (AggregateDataObject ado in results)
            {
                var schedule = ado.GetDataObject<schedulerschedule>();
                // Rows returned for the task are filtered again here, so a schedule without the
                // Adhoc flag is skipped. The list can therefore be shorter than the query result,
                // and it is empty when nothing matches.
                if (schedule.flags.IsFlagSet(ScheduleFlags.Adhoc))
                {
                    schedules.Add(schedule.schedulenum);
                }
            }
            return schedules;
        }

        public bool TryGetAdhocExeuctionWindowIdForTask(long taskId, out long execWndId)
        {
            var results = _context.TryGetAdhocExeuctionWindowIdForTask(taskId);
            if (results != null)
            {
                var schedexecwind = results.GetDataObject<schedexecwindtemplate>();
                if (schedexecwind != null && schedexecwind.flags.IsFlagSet(ExecutionWindowFlags.Adhoc))
                {
                    execWndId = schedexecwind.execwindtemplnum;
                    return true;
                }
            }
            // A null result, a row with no execution window object, or a window lacking the Adhoc
            // flag all end here, returning false with the out value set to 0.
            execWndId = 0;
            return false;
        }

        public long GetActiveSchedulerServicesCount(System.TimeSpan interval)
        {
            return _context.GetActiveSchedulerServicesCount(interval);
        }
    }
}
