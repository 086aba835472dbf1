/*
 * Wraps System.Threading.Timer behind ITimerFactory; due time and period are in milliseconds, and
 * disposing the result stops the timer.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace Meldanix.PlatterManagement.Core.Locking
{
    [ExcludeFromCodeCoverage] // nothing better to test real timer factory
    internal class TimerFactory : ITimerFactory
    {
        public IDisposable CreateTimer(TimerCallback callback, object state, int dueTime, int period)
        {
            return new Timer(callback, state, dueTime, period);
        }
    }
}
