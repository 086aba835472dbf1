/*
 * Event data pairing the timer that fired with the session it fired under; both are set once in
 * the constructor and only read afterwards.
 */
using Meldanix.Workflow.Shared;
using System;

namespace Meldanix.Workflow.Core.Timers
{
    internal class TimerFiredEventArgs : EventArgs
    {
        Timer _timer;
        Meldanix.Core.Session _session;

        public TimerFiredEventArgs(Meldanix.Core.Session session, Timer timer)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(timer);

            _session = session;
            _timer = timer;
        }

        public Timer Timer
        {
            get { return _timer; }
        }

        public Meldanix.Core.Session Session
        {
            get { return _session; }
        }
    }
}
