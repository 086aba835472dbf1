using System;
using System.Globalization;
using System.Threading;
using Meldanix.Controls.Web.Calendar;
using Xunit;

namespace Meldanix.Tests.Web
{
    /// <summary>106's calendar month as the client receives it.</summary>
    public class LocalizedCalendarTests
    {
        [Fact]
        public void TheGridStartsInTheWeekOfTheFirstOfTheMonth()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                string json = new LocalizedCalendar().Json;

                // en-US weeks start on Sunday, so the cells before the 1st are its day of the week.
                int daysBefore = (int)new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).DayOfWeek;
                Assert.Contains("\"visible_days\":" + daysBefore, json);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
