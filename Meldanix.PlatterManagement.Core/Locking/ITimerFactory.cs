/*
 * Declares creating timers, returned as IDisposable, from a callback, state, due time and period.
 */
using System;
using System.Threading;

namespace Meldanix.PlatterManagement.Core.Locking
{
    internal interface ITimerFactory
    {
        IDisposable CreateTimer(TimerCallback callback, object state, int dueTime, int period);
    }
}
