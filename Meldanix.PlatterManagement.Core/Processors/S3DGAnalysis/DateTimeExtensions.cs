/*
 * Truncates a DateTime to day or second boundaries and formats it as a day string; used to build
 * chunk windows whose ends are stored as whole seconds.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.PlatterManagement.Core.Processors.S3DGAnalysis
{
  [ExcludeFromCodeCoverage]
  static class DateTimeExtensions
  {
    public static DateTime StartOfDay(this DateTime @this)
    {
      return new DateTime(@this.Year, @this.Month, @this.Day, 0, 0, 0, 0);
    }
    public static DateTime EndOfDay(this DateTime @this)
    {
      // Ends at 23:59:59.999, so a time with ticks past that millisecond, such as 23:59:59.9995,
      // falls after it.
      return new DateTime(@this.Year, @this.Month, @this.Day, 23, 59, 59, 999);
    }
    public static DateTime StartOfNextDay(this DateTime @this)
    {
      return @this.StartOfDay().AddDays(1);
    }
    public static DateTime StartOfSecond(this DateTime @this)
    {
      return new DateTime(@this.Year, @this.Month, @this.Day,
        @this.Hour, @this.Minute, @this.Second, 0);
    }
    public static DateTime StartOfNextSecond(this DateTime @this)
    {
      // For example, 10:15:30.400 becomes 10:15:31.000, and a time already on a whole second still
      // moves up by one second.
      return @this.StartOfSecond().AddSeconds(1);
    }
    public static DateTime EndOfSecond(this DateTime @this)
    {
      return new DateTime(@this.Year, @this.Month, @this.Day,
        @this.Hour, @this.Minute, @this.Second, 999);
    }
    public static string ToDayString(this DateTime @this)
    {
      return @this.ToString("yyyy-MM-dd");
    }
  }
}
