/*
 * Calls the static MoveToLastBusinessDay through reflection, once with a Monday morning and once
 * with a Sunday. Both are expected to land on the Friday before at midnight, so the time of day is
 * dropped.
 */
using System;
using System.Reflection;
using Meldanix.WorkView;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// The days that the date macros of filters and reports step back to.
    /// </summary>
    public class RelativeDateTests
    {
        private static readonly MethodInfo LastBusinessDay = typeof(ISecurityResolver).Assembly
            .GetType("Meldanix.WorkView.Core.WorkViewUtility").GetMethod("MoveToLastBusinessDay");

        [Fact]
        public void TheLastBusinessDayBeforeAMondayOrASundayIsTheFriday()
        {
            Assert.Equal(new DateTime(2024, 5, 31), LastBusinessDay.Invoke(null, new object[] { new DateTime(2024, 6, 3, 9, 30, 0) }));
            Assert.Equal(new DateTime(2024, 5, 31), LastBusinessDay.Invoke(null, new object[] { new DateTime(2024, 6, 2) }));
        }
    }
}
