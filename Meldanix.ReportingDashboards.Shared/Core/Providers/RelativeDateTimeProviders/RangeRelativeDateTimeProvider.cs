using System;
using System.Linq;

using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.Core.RelativeDateTimes;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Providers.RelativeDateTimeProviders;
using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;
using Meldanix.ReportingDashboards.Shared.Services;

namespace Meldanix.ReportingDashboards.Shared.Core.Providers.RelativeDateTimeProviders
{
    /// <summary>
    /// A factory and parser for range relative datetimes; it passes itself to each instance it
    /// creates as that instance's provider.
    /// </summary>
    public class RangeRelativeDateTimeProvider : IRangeRelativeDateTimeProvider
    {
        private IRelativeDateTimeService _relativeDateTimeService;
        private ICoreAbsStrings _coreAbsStrings;
        private ICultureInfoService _cultureInfoService;

        /// <summary>
        /// Constructs an object given a relative datetime service
        /// </summary>
        /// <param name="service">The relative datetime service to use</param>
        public RangeRelativeDateTimeProvider(IRelativeDateTimeService service, ICultureInfoService cultureInfoService, ICoreAbsStrings coreAbsStrings)
        {
            Guard.VerifyArgumentNotNull(service, "service");
            Guard.VerifyArgumentNotNull(cultureInfoService, "cultureInfoService");
            Guard.VerifyArgumentNotNull(coreAbsStrings, "coreAbsStrings");

            _relativeDateTimeService = service;
            _coreAbsStrings = coreAbsStrings;
            _cultureInfoService = cultureInfoService;
        }

        /// <summary>
        /// Attempt to recreate a relative datetime from a string variable
        /// </summary>
        /// <param name="value">The string to convert from</param>
        /// <param name="relativeDate">The relative date output. Only valid if successful (returned value is true)</param>
        /// <returns>True if successful, False otherwise</returns>
        public bool TryConvertFromString(string value, out IRangeRelativeDateTime relativeDate)
        {
            relativeDate = null;
            // A null or empty string fails at once, before the service is called.
            if (String.IsNullOrEmpty(value))
            {
                return false;
            }

            string[] strings = _relativeDateTimeService.GetStringComponentsAndType(value, out RelativeDateTimeRange rangeType);
            // A range string has to split into exactly three parts, the type followed by two
            // parameters.
            if ((strings == null) || strings.Count() != 3)
            {
                return false;
            }

            // Convert.ToInt64 throws on non-numeric text, so a badly formed parameter raises an
            // exception here and the method does not return false.
            relativeDate = new RangeRelativeDateTime(_cultureInfoService, _coreAbsStrings, this, _relativeDateTimeService, rangeType, Convert.ToInt64(strings[1]), Convert.ToInt64(strings[2]));
            return true;
        }

        /// <summary>
        /// Create a relative datetime range, anchored on the given supplied datetimes
        /// </summary>
        /// <param name="date1">A datetime used as the anchor</param>
        /// <param name="date2">A datetime used as the anchor</param>
        /// <returns>The new relative datetime range</returns>
        public IRangeRelativeDateTime CreateRangeRelativeDateTime(DateTime date1, DateTime date2)
        {
            return new RangeRelativeDateTime(date1, date2, _cultureInfoService, _coreAbsStrings, this, _relativeDateTimeService);
        }

        /// <summary>
        /// Create a relative datetime range, given a range type and
        /// some durations/increments
        /// </summary>
        /// <param name="relativeDateTimeRange">The range type to create</param>
        /// <param name="date1">The interval of years, months, or days to increment or decrement</param>
        /// <param name="date2">The interval of years or months</param>
        /// <returns>A new range relative datetime</returns>
        public IRangeRelativeDateTime CreateRangeRelativeDateTime(RelativeDateTimeRange relativeDateTimeRange, long date1, long date2 = 0)
        {
            return new RangeRelativeDateTime(_cultureInfoService, _coreAbsStrings, this, _relativeDateTimeService, relativeDateTimeRange, date1, date2);
        }

        /// <summary>
        /// Refreshes the RangeRelativeDateTime's reference to IRelativeDateTimeService
        /// </summary>
        /// <param name="rangeRelativeDateTime">The RangeRelativeDateTime whose IRelativeDateTimeService will be replaced</param>
        /// <returns>A cloned RangeRelativeDateTime</returns>
        public IRangeRelativeDateTime RefreshRangeRelativeDateTimeServices(IRangeRelativeDateTime rangeRelativeDateTime)
        {
            // The range is cloned with this provider's current services, and the instance passed
            // in is not changed.
            return rangeRelativeDateTime.CloneWithNewServices(_cultureInfoService, _coreAbsStrings, this, _relativeDateTimeService);
        }
    }
}
