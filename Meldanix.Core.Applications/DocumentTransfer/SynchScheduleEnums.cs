/*
 * Defines schedule day flags and a helper that tells whether a stored day mask includes a given
 * DayOfWeek. The helper maps the DayOfWeek to its single ExecDay bit and tests that bit with
 * FlagUtility.IsFlagSet. SynchScheduleTypes lists the kinds of schedule.
 */
using System;
using Meldanix.Common;
using Meldanix.Types.Emit;

namespace Meldanix.Core.Applications.DocumentTransfer
{
    public class SynchScheduleEnums
    {
        /// <summary>
        /// One bit per day, so days combine by OR; for example Monday | Friday is 0x22.
        /// </summary>
        [Flags]
        public enum ExecDay : long
        {
            Sunday = 0x0000001,
            Monday = 0x0000002,
            Tuesday = 0x0000004,
            Wednesday = 0x0000008,
            Thursday = 0x0000010,
            Friday = 0x0000020,
            Saturday = 0x0000040
        }

        /// <summary>
        /// No explicit values are given, so BrokerUpdate is 0, SiteSpecific 1 and PackageSpecific
        /// 2.
        /// </summary>
        public enum SynchScheduleTypes : long
        {
            BrokerUpdate ,
            SiteSpecific,
            PackageSpecific
        }

        /// <summary>
        /// execDay is a raw mask cast to ExecDay; with 0x22, Friday returns true and Sunday returns
        /// false.
        /// </summary>
        public static bool ExecDayContainsDayOfWeek(long execDay, DayOfWeek dayOfWeek)
        {
            bool found = false;

            switch (dayOfWeek)
            {
                case DayOfWeek.Monday:
                    found = FlagUtility.IsFlagSet((ExecDay)execDay, ExecDay.Monday);
                    break;
                case DayOfWeek.Tuesday:
                    found = FlagUtility.IsFlagSet((ExecDay)execDay, ExecDay.Tuesday);
                    break;
                case DayOfWeek.Wednesday:
                    found = FlagUtility.IsFlagSet((ExecDay)execDay, ExecDay.Wednesday);
                    break;
                case DayOfWeek.Thursday:
                    found = FlagUtility.IsFlagSet((ExecDay)execDay, ExecDay.Thursday);
                    break;
                case DayOfWeek.Friday:
                    found = FlagUtility.IsFlagSet((ExecDay)execDay, ExecDay.Friday);
                    break;
                case DayOfWeek.Saturday:
                    found = FlagUtility.IsFlagSet((ExecDay)execDay, ExecDay.Saturday);
                    break;
                case DayOfWeek.Sunday:
                    found = FlagUtility.IsFlagSet((ExecDay)execDay, ExecDay.Sunday);
                    break;
                // A DayOfWeek outside the seven named values leaves found false.
                default:
                    break;
            }

            return found;
        }
    }
}
