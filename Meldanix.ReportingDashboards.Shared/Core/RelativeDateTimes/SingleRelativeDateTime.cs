namespace Meldanix.ReportingDashboards.Shared.Core.RelativeDateTimes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;

    using Meldanix.Common;
    using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
    using Meldanix.ReportingDashboards.Shared.Providers.RelativeDateTimeProviders;
    using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;
    using Meldanix.ReportingDashboards.Shared.Services;
    using Microsoft.Extensions.DependencyInjection;


    /// <summary>
    /// Object to hold a relative datetime. A relative datetime is a range type and one
    /// or two parameters that may be used to calculate the currect absolute datetime(s)
    /// </summary>
    [DataContract]
    public class SingleRelativeDateTime : ISingleRelativeDateTime
    {
        /// <summary>
        /// The set of available range types to relative datetimes
        /// </summary>
        private static HashSet<RelativeDateTimeRange> _availableTypes = new HashSet<RelativeDateTimeRange>
        {
            RelativeDateTimeRange.Today,
            RelativeDateTimeRange.Yesterday,
            RelativeDateTimeRange.Tomorrow,
            RelativeDateTimeRange.Ago,
            RelativeDateTimeRange.FromNow,
            RelativeDateTimeRange.ThisWeek,
            RelativeDateTimeRange.ThisMonth,
            RelativeDateTimeRange.ThisYear,
            RelativeDateTimeRange.YearsAgo,
            RelativeDateTimeRange.YearsFromNow,
            RelativeDateTimeRange.Year,
            RelativeDateTimeRange.NextWeek,
            RelativeDateTimeRange.LastWeek,
            RelativeDateTimeRange.NextMonth,
            RelativeDateTimeRange.LastMonth
        };

        /// <summary>
        /// Only the range type and the parameter are serialized, and the four service references
        /// below are not, so a deserialized instance holds null services until OnDeserialized is
        /// called.
        /// </summary>
        [DataMember(Name = "type")] private RelativeDateTimeRange _relativeRangeType;
        /// <summary>
        /// For the DateTime constructor this holds the DateTime ticks with the type Today; for the
        /// other types it holds the single range argument.
        /// </summary>
        [DataMember(Name = "param")] private long _parameter;
        private ICoreAbsStrings _coreAbsStrings;
        private IRelativeDateTimeService _relativeDateTimeService;
        private ISingleRelativeDateTimeProvider _singleRelativeDateTimeProvider;
        private ICultureInfoService _cultureInfoService;

        /// <summary>
        /// Constructs a relative datetime object based off of
        /// an absolute datetime
        /// </summary>
        /// <param name="dateTime">A datetime to encapsulate</param>
        /// <param name="cultureInfoService"></param>
        /// <param name="coreAbsStrings"></param>
        /// <param name="provider"></param>
        /// <param name="service"></param>
        public SingleRelativeDateTime(DateTime dateTime, ICultureInfoService cultureInfoService, ICoreAbsStrings coreAbsStrings,
            ISingleRelativeDateTimeProvider provider, IRelativeDateTimeService service)
            : this(RelativeDateTimeRange.Today, cultureInfoService, coreAbsStrings, provider, service, dateTime.Ticks)
        {
        }

        /// <summary>
        /// Constructs a relative datetime object based off of a
        /// range type and a parameter. Depending on the range type,
        /// an additional parameter may be necessary
        /// </summary>
        /// <param name="dateRangeType">The type of range</param>
        /// <param name="cultureInfoService"></param>
        /// <param name="param">The parameter for calculating the date. This
        /// is the lower parameter in the case of a pair of range types</param>
        /// <param name="coreAbsStrings"></param>
        /// <param name="provider"></param>
        /// <param name="service"></param>
        public SingleRelativeDateTime(RelativeDateTimeRange dateRangeType, ICultureInfoService cultureInfoService,
            ICoreAbsStrings coreAbsStrings, ISingleRelativeDateTimeProvider provider, IRelativeDateTimeService service,
            long param = 0)
        {
            // The services are checked before RelativeRangeType is set because the setter reads
            // _coreAbsStrings to build its error message.
            Guard.VerifyArgumentNotNull(coreAbsStrings, "coreAbsStrings");
            Guard.VerifyArgumentNotNull(provider, "provider");
            Guard.VerifyArgumentNotNull(service, "service");
            Guard.VerifyArgumentNotNull(cultureInfoService, "cultureInfoService");

            _coreAbsStrings = coreAbsStrings;
            _singleRelativeDateTimeProvider = provider;
            _relativeDateTimeService = service;
            _cultureInfoService = cultureInfoService;
            // This goes through the setter so that a type outside _availableTypes throws
            // ArgumentOutOfRangeException during construction.
            RelativeRangeType = dateRangeType;
            _parameter = param;
        }

        /// <summary>
        /// Copies instance, including deep copies of objects held.
        /// Used for sharing relative datetimes between a dashboard and its
        /// customizations without causing any undesirable changes to the original
        /// </summary>
        /// <param name="cultureInfoService"></param>
        /// <param name="coreAbsStrings"></param>
        /// <param name="provider"></param>
        /// <param name="service"></param>
        /// <returns>The copy with proper references</returns>
        public ISingleRelativeDateTime CloneWithNewServices(ICultureInfoService cultureInfoService,
            ICoreAbsStrings coreAbsStrings, ISingleRelativeDateTimeProvider provider, IRelativeDateTimeService service)
        {
            // Only the type and the parameter are copied over; the new instance holds the services
            // passed in and none of this instance's.
            return new SingleRelativeDateTime(RelativeRangeType, cultureInfoService, coreAbsStrings, provider, service,
                _parameter);
        }

        /// <summary>
        /// Gets or sets the range type of the relative datetime
        /// </summary>
        public RelativeDateTimeRange RelativeRangeType
        {
            get { return _relativeRangeType; }
            private set
            {
                // The private setter is the only path that checks the type, and deserialization
                // writes _relativeRangeType directly, so a stored type is never checked here.
                if (!_availableTypes.Contains(value))
                {
                    throw new ArgumentOutOfRangeException("value",
                        _coreAbsStrings.GetString("STR_RS_INVALID_RELATIVE_DATE_TYPE"));
                }

                _relativeRangeType = value;
            }
        }

        /// <summary>
        /// Attempts to convert a string to an object of this type
        /// </summary>
        /// <param name="value">The string to convert from</param>
        /// <returns>An instance if successful. Null if failed</returns>
        public IRelativeDateTime ConvertFromString(string value)
        {
            ISingleRelativeDateTime relativeDateTime;

            // The provider's own TryConvertFromString does the parsing, so this instance's type
            // and parameter have no effect on the result.
            if (_singleRelativeDateTimeProvider.TryConvertFromString(value, out relativeDateTime))
            {
                return relativeDateTime;
            }

            return null;
        }

        /// <summary>
        /// Converts the object to a string
        /// </summary>
        /// <returns>A string</returns>
        public string ConvertToString()
        {
            // The type is written as its numeric value followed by the parameter, for example
            // "5:3" for type value 5 and parameter 3, which is the "type:param" form the providers
            // parse back.
            return string.Join(":", new object[] { (long)_relativeRangeType, _parameter });
        }

        /// <summary>
        /// Gets the dates corresponding to this object
        /// </summary>
        /// <returns>The dates</returns>
        public IEnumerable<DateTime> GetDates()
        {
            // The parameter is passed as a one-element array so the service can take the same call
            // shape as a range type that has two parameters.
            return _relativeDateTimeService.GetDates(this, new[] { _parameter });
        }

        /// <summary>
        /// Gets the object's corresponding parameters
        /// </summary>
        /// <returns>An array of 64 bit integer parameters</returns>
        public IEnumerable<long> GetParameters()
        {
            yield return _parameter;
        }

        /// <summary>
        /// Gets the supported range types given the object's data type
        /// </summary>
        /// <returns>An array of range types</returns>
        public IEnumerable<RelativeDateTimeRange> GetSupportedRanges()
        {
            // This returns the shared static set itself, so a caller that casts it back and
            // changes it would change validation for every instance.
            return _availableTypes;
        }

        /// <summary>
        /// Converts the object to a localized string
        /// </summary>
        /// <returns>The localized string</returns>
        public string ToLocalizedLogString()
        {
            // Every type in _availableTypes except Today appends the computed date to the
            // description; Today falls to the default branch and gives the description only.
            switch (_relativeRangeType)
            {
                case RelativeDateTimeRange.Yesterday:
                case RelativeDateTimeRange.Tomorrow:
                case RelativeDateTimeRange.ThisYear:
                case RelativeDateTimeRange.ThisMonth:
                case RelativeDateTimeRange.Year:
                case RelativeDateTimeRange.Ago:
                case RelativeDateTimeRange.FromNow:
                case RelativeDateTimeRange.YearsAgo:
                case RelativeDateTimeRange.YearsFromNow:
                case RelativeDateTimeRange.ThisWeek:
                case RelativeDateTimeRange.NextWeek:
                case RelativeDateTimeRange.LastWeek:
                case RelativeDateTimeRange.NextMonth:
                case RelativeDateTimeRange.LastMonth:
                    var stringBuilder = new System.Text.StringBuilder();
                    stringBuilder.AppendLine(this.ToLocalizedString());
                    stringBuilder.AppendLine(this.GetDatesLocalizedString());
                    return stringBuilder.ToString();
                default:
                    return ToLocalizedString();
            }
        }

        /// <summary>
        /// Converts the object to a localized string
        /// </summary>
        /// <returns>The localized string</returns>
        public string ToLocalizedString()
        {
            return _relativeDateTimeService.GetLocalizedString(this, _coreAbsStrings);
        }

        /// <summary>
        /// Attempt to recreate a relative datetime from a string variable
        /// </summary>
        /// <param name="value">The string to convert from</param>
        /// <param name="relativeDate">The relative date output.
        /// Only valid if successful (returned value is true)</param>
        /// <returns>True if successful, False otherwise</returns>
        public bool TryConvertFromString(string value, out IRelativeDateTime relativeDate)
        {
            ISingleRelativeDateTime singleRelativeDate;
            if (_singleRelativeDateTimeProvider.TryConvertFromString(value, out singleRelativeDate))
            {
                relativeDate = singleRelativeDate;
                return true;
            }

            relativeDate = null;
            return false;
        }

        /// <summary>
        /// Returns the localized string for the dates
        /// </summary>
        /// <returns></returns>
        public string GetDatesLocalizedString()
        {
            // When the service returns no dates, FirstOrDefault gives DateTime.MinValue, which has
            // zero time of day and so is formatted as a short date.
            DateTime dateTime = GetDates().FirstOrDefault();
            // A date whose time is exactly midnight is shown with the short date pattern "d", and
            // any other time with the general date and time pattern "G".
            if (dateTime.TimeOfDay.Ticks == 0)
            {
                return dateTime.ToString(@"d", _cultureInfoService.CurrentCulture);
            }

            return dateTime.ToString(@"G", _cultureInfoService.CurrentCulture);
        }

        /// <summary>
        /// produce a hashcode for this SingleRelativeDateTime,
        /// based on its important values
        /// </summary>
        /// <returns>A hashcode</returns>
        public override int GetHashCode()
        {
            // The hash uses the same two fields as Equals, so equal instances hash alike whatever
            // services they hold.
            int code = 37 * 21 + _relativeRangeType.GetHashCode();
            code = code * 21 + _parameter.GetHashCode();
            return code;
        }

        /// <summary>
        /// compares this SingleRelativeDateTime with another for equality
        /// </summary>
        /// <param name="obj">A <see cref="SingleRelativeDateTime"/> to compare to</param>
        /// <returns>Equality</returns>
        public override bool Equals(object obj)
        {
            // standard equals validation
            SingleRelativeDateTime singleRelativeDateTime = obj as SingleRelativeDateTime;
            // Services are ignored, so a clone made with CloneWithNewServices equals its source; a
            // derived-type instance can also compare equal to a base instance.
            return ((singleRelativeDateTime != null) &&
                    (singleRelativeDateTime._relativeRangeType == _relativeRangeType) &&
                    (singleRelativeDateTime._parameter == _parameter));
        }

        /// <summary>
        /// a custom string representation
        /// </summary>
        /// <returns>The string</returns>
        public override string ToString()
        {
            return $"{_relativeRangeType} ({_parameter})";
        }

        /// <summary>
        /// This must be called after data contract deserialization; until then every method that
        /// uses a service would dereference null. GetRequiredService throws if a service is not
        /// registered.
        /// </summary>
        public void OnDeserialized(IServiceProvider serviceProvider)
        {
            _coreAbsStrings = serviceProvider.GetRequiredService<ICoreAbsStrings>();
            _relativeDateTimeService = serviceProvider.GetRequiredService<IRelativeDateTimeService>();
            _singleRelativeDateTimeProvider = serviceProvider.GetRequiredService<ISingleRelativeDateTimeProvider>();
            _cultureInfoService = serviceProvider.GetRequiredService<ICultureInfoService>();
        }
    }
}
