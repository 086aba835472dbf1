/*
 * Represents one link between a queue and a scheduler timer, backed by a row holding the state
 * number as the queue ID and the timer number.
 */
using Meldanix.Data.Legacy;
using Meldanix.Common.Core;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using FenteLor;

namespace Meldanix.Workflow.Core
{
    internal sealed class QueueXTimer : DataObjectContainer<lcstatextimer>
    {
        /// <summary>
        /// Builds the full link list for a data source. Each pair from the scheduler data access
        /// becomes a new row object, with Item1 as the queue ID and Item2 as the timer ID, added in
        /// the order returned.
        /// </summary>
        public static QueueXTimerList GetAllQueueXTimers(string datasourcename)
        {
            Guard.DoNotVerify(datasourcename);
            var schedulerDataAccess = ServiceProvider.GetRequiredService<ISchedulerDataAccess>();
            var queueXtimerList = new QueueXTimerList();
            foreach (var queueTimerPair in schedulerDataAccess.GetAllQueueXTimers(datasourcename))
            {
                var lcx = new lcstatextimer()
                {
                    statenum = queueTimerPair.Item1,
                    timernum = queueTimerPair.Item2
                };
                queueXtimerList.Add(new QueueXTimer(lcx));
            }

            return queueXtimerList;
        }

        public QueueXTimer()
        {
        }

        internal QueueXTimer(lcstatextimer lcx)
        {
            Guard.DoNotVerify(lcx);
            dataObject = lcx;
        }

        public long TimerID => this.dataObject.timernum;

        public long QueueID => this.dataObject.statenum;
    }
}
