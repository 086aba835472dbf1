/*
 * Acts on business calendars that are passed in: every member takes an IBusinessCalendar as its
 * first argument, so one implementation serves any calendar. The get_ methods stand in for the
 * calendar's ID, name and work-period flag. Range queries take a start and end DateTime and return
 * either elapsed business time or a day count, and single-date members test a date or find the
 * business-day end before it.
 */
using System;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.BusinessCalendars
{
   internal interface ICoreAbsBusinessCalendar
   {
      long get_ID(IBusinessCalendar businessCalendar);

      string get_Name(IBusinessCalendar businessCalendar);

      bool get_HasWorkPeriods(IBusinessCalendar businessCalendar);

      TimeSpan ElapsedBusinessTime(
           IBusinessCalendar businessCalendar,
           DateTime startdatetime,
           DateTime enddatetime);

      TimeSpan ElapsedBusinessTimeRespectingCalendar(
           IBusinessCalendar businessCalendar,
           DateTime startdatetime,
           DateTime enddatetime);

      DateTime GetEndOfBusinessDayBefore(
           IBusinessCalendar businessCalendar,
           DateTime date);

      /// <summary>
      /// Returns a whole-day count as an int, unlike the elapsed methods above, which return a
      /// TimeSpan.
      /// </summary>
      int GetNonBusinessDaysCount(
           IBusinessCalendar businessCalendar,
           DateTime startdatetime,
           DateTime enddatetime);

      bool IsBusinessDay(IBusinessCalendar businessCalendar, DateTime date);
   }
}
