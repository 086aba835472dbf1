/*
 * Event data wrapping one workflow event, set in the constructor and returned unchanged by
 * WorkflowEvent.
 */
using System;

namespace Meldanix.Configuration.Repository.Events
{
    using Meldanix.Configuration.Repository.Items;

    public class WorkflowEventEventArgs : EventArgs
    {
        #region Instance Fields

        private WFEvent _wfEvent;

        #endregion

        public WorkflowEventEventArgs(WFEvent wfevent)
        {
            _wfEvent = wfevent;
        }

        public WFEvent WorkflowEvent
        {
            get
            {
                return _wfEvent;
            }
        }
    }
}
