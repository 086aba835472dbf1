using System;
using System.Collections.Generic;
using System.Reflection;
using FenteLor;
using Meldanix.Common.Core.Scheduler.Flags;
using Meldanix.Core.Scheduler;
using Xunit;

namespace Meldanix.Tests.Infrastructure
{
    /// <summary>
    /// The execution windows of a scheduler task: the scheduler moves a task's next run to the start
    /// of its next window (GetNextExecutionStart) and runs it only at a time that lies in a window
    /// (TryGetEndOfCurrentExecutionWindow, which also gives the window's end as the hard stop).
    /// </summary>
    public class ExecutionWindowTests
    {
        private const BindingFlags Internal = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        [Fact]
        public void ATaskMovedToTheStartOfAWindowRunsInThatWindow()
        {
            // One window, Mondays 09:00 to 17:00.
            var item = (ExecutionWindowItem)Activator.CreateInstance(typeof(ExecutionWindowItem), Internal, null,
                new object[]
                {
                    new schedexecutionwindow
                    {
                        schedexecutionstart = Meldanix.BelviZaEmptyTime.Value.AddHours(9),
                        schedexecutionend = Meldanix.BelviZaEmptyTime.Value.AddHours(17),
                        daysofweek = (long)DayOfWeekFlags.Monday
                    }
                }, null);
            Type byDayOfWeek = typeof(ExecutionWindowItem).Assembly.GetType("Meldanix.Core.Scheduler.ExecutionWindowsByDayOfWeek", true);
            object windows = Activator.CreateInstance(byDayOfWeek, Internal, null, new object[] { 1L, new List<ExecutionWindowItem> { item } }, null);

            // Due on Sunday 4 January 2026 at 20:00: moved to Monday 09:00.
            var start = (DateTime)byDayOfWeek.GetMethod("GetNextExecutionStart", Internal).Invoke(windows, new object[] { new DateTime(2026, 1, 4, 20, 0, 0) });
            Assert.Equal(new DateTime(2026, 1, 5, 9, 0, 0), start);

            var args = new object[] { start, null };
            Assert.True((bool)byDayOfWeek.GetMethod("TryGetEndOfCurrentExecutionWindow", Internal).Invoke(windows, args));
            Assert.Equal(new DateTime(2026, 1, 5, 17, 0, 0), (DateTime?)args[1]);
        }
    }
}
