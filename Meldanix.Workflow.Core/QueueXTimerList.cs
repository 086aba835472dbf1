/*
 * Holds queue-to-timer links and turns the links of one queue into the scheduler timers they name.
 */
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Data;

namespace Meldanix.Workflow.Core
{
    internal sealed class QueueXTimerList : DataObjectList<QueueXTimer>
    {
        /// <summary>
        /// Filters the links by the queue's ID and looks up each timer ID in the supplied list,
        /// keeping link order. A link whose timer is absent is skipped with an Information trace
        /// message, so the result can be shorter than the link count. With no links the result is
        /// empty, not null. A timer linked twice appears twice.
        /// </summary>
        public ICoreObjectList<ISchedulerTimer> GetSchedulerTimersForQueue(Meldanix.ISession session, IQueue queue, ICoreObjectList<ISchedulerTimer> allSchedulerTimers)
        {
            Meldanix.Workflow.Shared.Guard.DoNotVerify(session);
            Meldanix.Workflow.Shared.Guard.DoNotVerify(queue);
            Meldanix.Workflow.Shared.Guard.DoNotVerify(allSchedulerTimers);

            var result = new CoreObjectList<ISchedulerTimer>();
            var xtimersForQueue = this.Where(o => o.QueueID == queue.ID);
            if (xtimersForQueue != null && xtimersForQueue.HasItems<QueueXTimer>())
            {
                foreach (var queueXtimer in xtimersForQueue)
                {
                    var schedulerTimer = allSchedulerTimers.Find(queueXtimer.TimerID);
                    if (schedulerTimer == null)
                        WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Information, "Unable to find scheduler timer having ID {0} for queue ID {1}", queueXtimer.TimerID, queue.ID);
                    else
                        result.Add(schedulerTimer);
                }
            }
            return result;
        }
    }
}
