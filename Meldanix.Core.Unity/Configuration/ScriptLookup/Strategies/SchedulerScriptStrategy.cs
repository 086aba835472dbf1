/*
 * Lists each scheduler task that uses the given script as a flat Scheduler location with the
 * task's number and name. The task query is virtual and runs only once the result is enumerated.
 */
using System.Collections.Generic;
using Meldanix.Core.Unity.Data;
using FenteLor;
using Meldanix.Unity.Common;
using Meldanix.Unity.Common.ScriptLookup;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class SchedulerScriptStrategy : ScriptLookupStrategy
    {
        public SchedulerScriptStrategy(Session session) : base(session) { }

        public override IEnumerable<ScriptLocation> GetScriptLocations(long scriptID)
        {
            IEnumerable<schedulertask> schedulerTasks = GetSchedulerTasks(scriptID);
            foreach (schedulertask schedulerTask in schedulerTasks)
            {
                // One location per task, with no parent and no deduplication.
                var location = new ScriptLocation(LocationType.Scheduler, schedulerTask.schedtasknum, schedulerTask.schedtaskname);

                yield return location;
            }
        }

        protected virtual IEnumerable<schedulertask> GetSchedulerTasks(long scriptID)
        {
            var da = new ScriptLookupDataAccess(Session.DataSourceName);
            return da.GetSchedulerTasksUsingScript(scriptID);
        }
    }
}
