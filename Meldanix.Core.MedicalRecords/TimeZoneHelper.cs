using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Core.Healthcare;
using Meldanix.Localization;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Provides helper methods for working with time zones.
    /// </summary>
    [SuppressMessage("ExportCandidate", "ExpCan0007:Interface member publicly scoped", Justification = "This overload is used by several teams outside of core")]
    [SuppressMessage("ExportCandidate", "ExpCan0007:Interface member publicly scoped", Justification = "This overload is used by several teams outside of core")]
    public static class TimeZoneHelper
    {
        #region Private Fields

        /// <summary>
        /// Display masks are shown to users as a placeholder for unsigned notes. The matching
        /// format strings use 24-hour HH, so a signed time such as 14:05 prints as 14:05 and not
        /// 02:05.
        /// </summary>
        private static string US_DATE_DISPLAY = "MM/DD/YYYY hh:mm";
        private static string US_DATE_FORMAT = "MM/dd/yyyy HH:mm";
        private static string CANADA_DATE_DISPLAY = "DD/MM/YYYY hh:mm";
        private static string CANADA_DATE_FORMAT = "dd/MM/yyyy HH:mm";

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets a string representing what the signature date should look like for an unsigned note.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <returns>A date format.</returns>
        public static string GetUnsignedSignatureDate(string dataSourceName)
        {
            // The locale setting is looked up per data source on every call.
            string dateFormat = string.Empty;

            if (useCanadianLocale(dataSourceName))
            {
                dateFormat = CANADA_DATE_DISPLAY;
            }
            else
            {
                dateFormat = US_DATE_DISPLAY;
            }

            return dateFormat;
        }

        /// <summary>
        /// Gets a string representing what the signature date should look like for an unsigned note.
        /// </summary>
        /// <param name="session">The Session object.</param>
        /// <returns>A date format.</returns>
        public static string GetUnsignedSignatureDate(Session session)
        {
            return GetUnsignedSignatureDate(session.DataSourceName);
        }

        /// <summary>
        /// Gets a string representing a signature date with its time zone.
        /// </summary>
        /// <param name="session">The Session object.</param>
        /// <param name="signDate">The datetime object.</param>
        /// <returns>A date string.</returns>
        public static string GetSignedSignatureDate(Session session, DateTime signDate)
        {
            string dateString = string.Empty;

            if (useCanadianLocale(session.DataSourceName))
            {
                dateString = signDate.ToString(CANADA_DATE_FORMAT);
            }
            else
            {
                dateString = signDate.ToString(US_DATE_FORMAT);
            }

            // For example, 03/07/2024 14:05 signed on US Eastern gives "03/07/2024 14:05" followed
            // by the localized Eastern label.
            return string.Format("{0} {1}", dateString, getTimeZoneAbbreviation());
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the time zone abbreviation string.
        /// </summary>
        /// <returns>A time abbreviation string.</returns>
        private static string getTimeZoneAbbreviation()
        {
            string timeZone = string.Empty;

            // Only whole hours of the current offset are kept, so a half-hour zone such as -3:30
            // becomes -3.
            long offset = DateTimeOffset.Now.Offset.Hours;
            // Removes the daylight hour so the offset matches the standard offset. For example,
            // Pacific summer -7 becomes -8.
            if (TimeZoneInfo.Local.IsDaylightSavingTime(DateTimeOffset.Now))
            {
                offset--;
            }

            // Shifts the standard offset so Alaska (-9) maps to 0 through Atlantic (-4) at 5. Any
            // other offset falls through to a numeric UTC label.
            switch (offset - (-9))
            {
                case 0:
                    timeZone = Strings.GetString("STR_RC_ALASKA_TIME_ZONE_ABBREVIATION");
                    break;
                case 1:
                    timeZone = Strings.GetString("STR_RC_PACIFIC_TIME_ZONE_ABBREVIATION");
                    break;
                case 2:
                    timeZone = Strings.GetString("STR_RC_MOUNTAIN_TIME_ZONE_ABBREVIATION");
                    break;
                case 3:
                    timeZone = Strings.GetString("STR_RC_CENTRAL_TIME_ZONE_ABBREVIATION");
                    break;
                case 4:
                    timeZone = Strings.GetString("STR_RC_EASTERN_TIME_ZONE_ABBREVIATION");
                    break;
                case 5:
                    timeZone = Strings.GetString("STR_RC_ATLANTIC_TIME_ZONE_ABBREVIATION");
                    break;
                default:
                    // The fallback uses the base (standard) offset, not the current one, so
                    // daylight saving does not change the label.
                    TimeZoneInfo tz = TimeZoneInfo.Local;
                    long hoursOffsetFromUTC = tz.BaseUtcOffset.Hours;
                    long minutesOffsetFromUTC = tz.BaseUtcOffset.Minutes;
                    string prefix = "+";
                    // Both parts are negated together, so -3:30 is written as "-03:30" rather than
                    // "-03:-30".
                    if (hoursOffsetFromUTC < 0 || minutesOffsetFromUTC < 0)
                    {
                        prefix = "-";
                        hoursOffsetFromUTC = -hoursOffsetFromUTC;
                        minutesOffsetFromUTC = -minutesOffsetFromUTC;
                    }

                    // A zero offset prints just the UTC label, with no sign or digits.
                    if (tz.BaseUtcOffset.Equals(new TimeSpan()))
                    {
                        timeZone = string.Format("({0})", Strings.GetString("STR_RC_UTC_TIME_ZONE_ABBREVIATION"));
                    }
                    else
                    {
                        // Example: a +5:30 zone gives "(" + UTC label + "+05:30)".
                        timeZone = string.Format("({0}{1}{2}:{3})",
                            Strings.GetString("STR_RC_UTC_TIME_ZONE_ABBREVIATION"),
                            prefix,
                            hoursOffsetFromUTC.ToString("D2"),
                            minutesOffsetFromUTC.ToString("D2"));
                    }

                    break;
            }

            return timeZone;
        }

        /// <summary>
        /// Determines if the Canadian date format should be used.
        /// </summary>
        /// <param name="datasource">The name of the data source.</param>
        /// <returns>True if the Canadian date locale is configured; false otherwise.</returns>
        private static bool useCanadianLocale(string datasource)
        {
            var settings = MedicalSystemSettings.GetMedicalSystemSettings(datasource);
            return settings.UseCanadianDateLocale;
        }

        #endregion
    }
}
