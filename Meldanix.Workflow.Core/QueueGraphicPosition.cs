/*
 * Gives read-only access to a stored position row: the life cycle number, the state number read as
 * the queue ID, and the X, Y and Z-order values.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Workflow.Core
{
    internal class QueueGraphicPosition : DataObjectContainer<lcxstate>
    {
        public QueueGraphicPosition()
        {
        }

        internal QueueGraphicPosition(lcxstate dataObject) => base.dataObject = dataObject;

        public long LifeCycleID => base.dataObject.lcnum;

        public long QueueID => base.dataObject.statenum;

        public long X => base.dataObject.xpos;

        public long Y => base.dataObject.ypos;

        public long ZIndex => base.dataObject.zindex;
    }
}
