/*
 * Read-only view of one row that links a lifecycle to a queue. It exposes the lifecycle number,
 * the queue number from the statenum column, a position and a sequence value. LifeCycle.GetQueues
 * reads QueueID from links of this interface type to find each queue.
 */
using Schema = FenteLor;
using Meldanix.Core;
using FenteLor;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Providers;

using Meldanix.Common.Core;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Internal;

using Meldanix.Workflow.Core.Events;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Core
{
    internal class LifeCycleXQueue : WFCoreDataObjectContainer<Schema.lcxstate>, ILifeCycleXQueue
    {
        public LifeCycleXQueue(string dataSourceName, Schema.lcxstate dbLcXState)
            : base(dataSourceName, dbLcXState)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(dbLcXState, nameof(dbLcXState));
        }

        #region ILifeCycleXQueue Members

        public long LifeCycleID
        {
            get { return dataObject.lcnum; }
        }

        /// <summary>
        /// Queue IDs are stored in statenum, just as LifeCycle resolves its initial queue from
        /// initialstatenum.
        /// </summary>
        public long QueueID
        {
            get { return dataObject.statenum; }
        }

        public long XPosition
        {
            get { return dataObject.xpos; }
        }

        public long YPosition
        {
            get { return dataObject.ypos; }
        }

        public long Sequence
        {
            get { return dataObject.seqnum; }
        }

        #endregion
    }
}
