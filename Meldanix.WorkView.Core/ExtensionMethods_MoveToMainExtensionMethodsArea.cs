/*
 * Compares a DateTime with a string that is parsed as a date, and logs the string when it cannot
 * be parsed.
 */
using System;
using System.Runtime.CompilerServices;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

// ReSharper disable once CheckNamespace - public class
namespace Meldanix.WorkView.Core
{
   public static class ExtensionMethods_MoveToMainExtensionMethodsArea
   {
      public static double CompareToWithTimeStampCheck(this DateTime dt, string value)
      {
         var compareDateTime = default(DateTime);
         if (!DateTime.TryParse(value, out compareDateTime))
         {
            ErrorViewerWriter.Write(-1, String.Format("The specified value to compare could not converted to a DateTime ({0})", value), LogLevel.Error);
         }
         // A value with a nonzero time compares full timestamps, while a midnight or date-only
         // value compares only dt's date. An unparsable value stays default(DateTime), so the
         // result is usually positive.
         return compareDateTime.TimeOfDay.TotalSeconds > 0 ? DateTime.Compare(dt, compareDateTime) : DateTime.Compare(dt.Date, compareDateTime);
      }
   }
}
