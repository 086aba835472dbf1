using System;
using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Providers.RelativeDateTimeProviders;
using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.ReportingDashboards.Shared.Core.RelativeDateTimes;
using System.Linq;
using Meldanix.ReportingDashboards.Shared;

namespace Meldanix.ReportingDashboards.Shared.Core.Providers.RelativeDateTimeProviders
{
    /// <summary>
    /// A provider for creating <see cref="ISingleRelativeDateTime"/>s
    /// </summary>
    public class SingleRelativeDateTimeProvider : ISingleRelativeDateTimeProvider
    {
        private IRelativeDateTimeService _relativeDateTimeService;
        private ICoreAbsStrings _coreAbsStrings;
        private ICultureInfoService _cultureInfoService;

        /// <summary>
        /// Constructor for <see cref="SingleRelativeDateTimeProvider"/>
        /// </summary>
        /// <param name="service">A required service provider for SingleRelativeDateTime</param>
        /// <param name="cultureInfoService">A required cultural info service for SingleRelativeDateTime</param>
        /// <param name="coreAbsStrings">A required string service provider for SingleRelativeDateTime</param>
        public SingleRelativeDateTimeProvider(IRelativeDateTimeService service,
            ICultureInfoService cultureInfoService,
            ICoreAbsStrings coreAbsStrings)
        {
            // All three services are checked before any is stored, so a failed check leaves no
            // half-built provider.
            Guard.VerifyArgumentNotNull(service, nameof(service));
            Guard.VerifyArgumentNotNull(cultureInfoService, nameof(cultureInfoService));
            Guard.VerifyArgumentNotNull(coreAbsStrings, nameof(coreAbsStrings));

            _relativeDateTimeService = service;
            _coreAbsStrings = coreAbsStrings;
            _cultureInfoService = cultureInfoService;
        }

        /// <summary>
        /// Converts a given input string to a <see cref="ISingleRelativeDateTime"/>
        /// </summary>
        /// <param name="value">The input string to be transformed</param>
        /// <param name="relativeDate">The resulting relative date object</param>
        /// <returns>If false, the provided string could not be converted to a <see cref="ISingleRelativeDateTime"/></returns>
        public bool TryConvertFromString(string value, out ISingleRelativeDateTime relativeDate)
        {
            RelativeDateTimeRange range;
            relativeDate = null;
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            // The range is set only by this call; on the absolute-date path it is ignored and This
            // is used instead.
            string[] relDate = _relativeDateTimeService.GetStringComponentsAndType(value, out range);
            // Since we did not recognize the string as being a relative time, instead try to parse the input as
            // a DateTime value
            if (relDate == null || relDate.Count() == 1)
            {
                // TryParse uses the current thread culture, so the same text can parse differently
                // per culture.
                if (DateTime.TryParse(value, out DateTime dt) == false)
                {
                    return false;
                }
                
                // An absolute date is stored as This plus its ticks, so the date itself rides in
                // the tick value.
                relativeDate = new SingleRelativeDateTime(RelativeDateTimeRange.This, _cultureInfoService,
                    _coreAbsStrings, this, _relativeDateTimeService, dt.Ticks);
            }
            else
            {
                // Only a two-part result is usable; the second part is read as the numeric offset.
                if (relDate.Count() != 2)
                {
                    return false;
                }

                // Convert.ToInt64 throws FormatException or OverflowException on a non-numeric or
                // too-large part instead of returning false.
                relativeDate = new SingleRelativeDateTime(range, _cultureInfoService, _coreAbsStrings, this,
                    _relativeDateTimeService, Convert.ToInt64(relDate[1]));
            }
            return true;
        }

        /// <summary>
        /// Create a <see cref="ISingleRelativeDateTime"/> with a given Date-Time and <see cref="RelativeDateTimeRange"/>
        /// </summary>
        /// <param name="relativeDateTimeRange">A valid <see cref="RelativeDateTimeRange"/> object</param>
        /// <param name="date">Ticks in date time</param>
        /// <returns>A new instance of an <see cref="ISingleRelativeDateTime"/> with the provided date-time and range setting</returns>
        public ISingleRelativeDateTime CreateSingleRelativeDateTime(RelativeDateTimeRange relativeDateTimeRange,
            long date = 0)
        {
            // A date of zero is the default for ranges that carry no explicit offset.
            return new SingleRelativeDateTime(relativeDateTimeRange, _cultureInfoService, _coreAbsStrings,
                this, _relativeDateTimeService, date);
        }

        /// <summary>
        /// Create a <see cref="ISingleRelativeDateTime"/> with a given <see cref="DateTime"/>
        /// </summary>
        /// <param name="dateTime">A valid <see cref="DateTime"/> object</param>
        /// <returns>A new instance of an <see cref="ISingleRelativeDateTime"/> with the provided date-time</returns>
        public ISingleRelativeDateTime CreateSingleRelativeDateTime(DateTime dateTime)
        {
            return new SingleRelativeDateTime(dateTime, _cultureInfoService, _coreAbsStrings, this,
                _relativeDateTimeService);
        }

        /// <summary>
        /// Refresh the services provided for <see cref="ISingleRelativeDateTime"/> given an existing object instance.
        /// This method is to be used when deserialization is used
        /// </summary>
        /// <param name="singleRelativeDateTime">An existing <see cref="ISingleRelativeDateTime"/> to be updated</param>
        /// <returns>An updated <see cref="ISingleRelativeDateTime"/> with valid services for use</returns>
        public ISingleRelativeDateTime RefreshSingleRelativeDateTimeServices(
            ISingleRelativeDateTime singleRelativeDateTime)
        {
            // Services are not kept across deserialization, so the clone gets this provider's live
            // services; a null argument throws here.
            return (singleRelativeDateTime.CloneWithNewServices(_cultureInfoService, _coreAbsStrings, this,
                _relativeDateTimeService));
        }
    }
}
