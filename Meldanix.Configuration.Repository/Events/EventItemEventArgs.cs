/*
 * Event data wrapping a single workflow event, set in the constructor and exposed through the
 * read-only WorkflowEvent property.
 */
using System;

namespace Meldanix.Configuration.Repository.Events
{
    using Meldanix.Configuration.Repository.Items;

    public class EventItemEventArgs : EventArgs
    {
        private WFEvent _wfEvent;

        public EventItemEventArgs(WFEvent wfevent)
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
