/*
 * Holds a date range as a range-type value plus two long parameters, and hands the date arithmetic
 * and localized wording to an injected IRelativeDateTimeService. Only the "b", "e" and "type"
 * members are serialized, so after deserialization the four service fields stay null until
 * OnDeserialized resolves them. Until then GetDates, GetRange and the localized methods cannot
 * run. GetRange and GetDatesLocalizedString both read from GetDates, which turns a single returned
 * date into a start and end-of-day pair. ConvertToString writes the three values, and parsing goes
 * through the provider, which returns a new instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Providers.RelativeDateTimeProviders;
using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;
using Meldanix.ReportingDashboards.Shared.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.ReportingDashboards.Shared.Core.RelativeDateTimes
{
	[DataContract]
	public class RangeRelativeDateTime : IRangeRelativeDateTime, IRelativeDateTime, ISerializedDataObject
	{
		/// <summary>
		/// Matches the ':' literal that ConvertToString joins with.
		/// </summary>
		public const char SEP_CHAR = ':';

		public const char OLD_SEP_CHAR = '%';

		/// <summary>
		/// Range types that GetSupportedRanges leaves out and for which ToLocalizedLogString adds
		/// no line of concrete dates.
		/// </summary>
		private static readonly List<RelativeDateTimeRange> _exceptions = new List<RelativeDateTimeRange>
		{
			RelativeDateTimeRange.DoubleInputRangeDynamic,
			RelativeDateTimeRange.SingleInputRangeDynamic,
			RelativeDateTimeRange.SingleInputRangeStatic
		};

		/// <summary>
		/// These short names are the keys in the serialized data, so renaming them stops previously
		/// stored values from loading.
		/// </summary>
		[DataMember(Name = "b")]
		private long _beginRange;

		[DataMember(Name = "e")]
		private long _endRange;

		[DataMember(Name = "type")]
		private RelativeDateTimeRange _relativeRangeType;

		private ICoreAbsStrings _coreAbsStrings;

		private IRelativeDateTimeService _relativeDateTimeService;

		private IRangeRelativeDateTimeProvider _rangeRelativeDateTimeProvider;

		private ICultureInfoService _cultureInfoService;

		public long BeginRange
		{
			get
			{
				return _beginRange;
			}
			private set
			{
				_beginRange = value;
			}
		}

		public long EndRange
		{
			get
			{
				return _endRange;
			}
			private set
			{
				_endRange = value;
			}
		}

		public RelativeDateTimeRange RelativeRangeType
		{
			get
			{
				return _relativeRangeType;
			}
			private set
			{
				_relativeRangeType = value;
			}
		}

		/// <summary>
		/// Stores the two dates as tick counts and fixes the type to UserProvidedRange, so the
		/// range survives serialization as plain longs.
		/// </summary>
		public RangeRelativeDateTime(DateTime date1, DateTime date2, ICultureInfoService cultureInfoService, ICoreAbsStrings coreAbsStrings, IRangeRelativeDateTimeProvider provider, IRelativeDateTimeService service)
			: this(cultureInfoService, coreAbsStrings, provider, service, RelativeDateTimeRange.UserProvidedRange, date1.Ticks, date2.Ticks)
		{
		}

		/// <summary>
		/// param2 defaults to 0 for callers that pass only one parameter.
		/// </summary>
		public RangeRelativeDateTime(ICultureInfoService cultureInfoService, ICoreAbsStrings coreAbsStrings, IRangeRelativeDateTimeProvider provider, IRelativeDateTimeService service, RelativeDateTimeRange dateRangeType, long param1, long param2 = 0L)
		{
			Guard.VerifyArgumentNotNull(coreAbsStrings, "coreAbsStrings", null, new object[0]);
			Guard.VerifyArgumentNotNull(provider, "provider", null, new object[0]);
			Guard.VerifyArgumentNotNull(service, "service", null, new object[0]);
			Guard.VerifyArgumentNotNull(cultureInfoService, "cultureInfoService", null, new object[0]);
			_coreAbsStrings = coreAbsStrings;
			_rangeRelativeDateTimeProvider = provider;
			_relativeDateTimeService = service;
			_cultureInfoService = cultureInfoService;
			RelativeRangeType = dateRangeType;
			BeginRange = param1;
			EndRange = param2;
		}

		/// <summary>
		/// Copies the type and both parameters into a new instance bound to other services; Equals
		/// ignores services, so the copy compares equal to this one.
		/// </summary>
		public IRangeRelativeDateTime CloneWithNewServices(ICultureInfoService cultureInfoService, ICoreAbsStrings coreAbsStrings, IRangeRelativeDateTimeProvider provider, IRelativeDateTimeService service)
		{
			return new RangeRelativeDateTime(cultureInfoService, coreAbsStrings, provider, service, RelativeRangeType, BeginRange, EndRange);
		}

		/// <summary>
		/// Takes only the first two dates from GetDates and ignores the rest. If there is only one
		/// date, it is returned as both ends. An empty sequence makes dateTime.Value throw
		/// InvalidOperationException.
		/// </summary>
		public Tuple<DateTime, DateTime> GetRange()
		{
			DateTime? dateTime = null;
			DateTime? dateTime2 = null;
			foreach (DateTime date in GetDates())
			{
				if (!dateTime.HasValue)
				{
					dateTime = date;
					continue;
				}
				dateTime2 = date;
				break;
			}
			return new Tuple<DateTime, DateTime>(dateTime.Value, dateTime2.HasValue ? dateTime2.Value : dateTime.Value);
		}

		public IEnumerable<RelativeDateTimeRange> GetSupportedRanges()
		{
			// Every value the enum helper returns, except the three listed in _exceptions.
			return Enum<RelativeDateTimeRange>.GetValues().Except(_exceptions);
		}

		/// <summary>
		/// A deferred iterator, so the service is called again on every enumeration. The service
		/// result is copied into a list so its count is known. A single date d is expanded to d
		/// followed by EndOfDayHelper(d), so a one-day result still spans a start and an end.
		/// </summary>
		public IEnumerable<DateTime> GetDates()
		{
			List<DateTime> dates = new List<DateTime>(_relativeDateTimeService.GetDates(this, BeginRange, EndRange));
			if (dates.Count == 1)
			{
				yield return dates[0];
				yield return _relativeDateTimeService.EndOfDayHelper(dates[0]);
				yield break;
			}
			foreach (DateTime item in dates)
			{
				yield return item;
			}
		}

		public string ToLocalizedLogString()
		{
			// Named relative ranges get a second line listing the dates they resolve to; each
			// AppendLine leaves a trailing newline.
			if (RelativeRangeType != RelativeDateTimeRange.UserProvidedRange && !_exceptions.Contains(RelativeRangeType))
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.AppendLine(ToLocalizedString());
				stringBuilder.AppendLine(GetDatesLocalizedString());
				return stringBuilder.ToString();
			}
			return ToLocalizedString();
		}

		public string ToLocalizedString()
		{
			return _relativeDateTimeService.GetLocalizedString(this, _coreAbsStrings);
		}

		public string ConvertToString()
		{
			// Produces "type:begin:end" with the enum's numeric value. For example, a type value
			// of 3 with parameters 10 and 0 gives "3:10:0".
			return string.Join(':'.ToString(), (long)RelativeRangeType, BeginRange, EndRange);
		}

		/// <summary>
		/// The parsed result comes from the provider and is a separate object, not this instance;
		/// relativeDate is null on failure.
		/// </summary>
		public bool TryConvertFromString(string value, out IRelativeDateTime relativeDate)
		{
			if (_rangeRelativeDateTimeProvider.TryConvertFromString(value, out var convertRange))
			{
				relativeDate = convertRange;
				return true;
			}
			relativeDate = null;
			return false;
		}

		public IRelativeDateTime ConvertFromString(string value)
		{
			if (_rangeRelativeDateTimeProvider.TryConvertFromString(value, out var convertRange))
			{
				return convertRange;
			}
			return null;
		}

		public IEnumerable<long> GetParameters()
		{
			yield return BeginRange;
			yield return EndRange;
		}

		/// <summary>
		/// An empty list gives "". If all dates are equal, one date is shown: short-date "d" when
		/// it falls at midnight, otherwise general "G". Otherwise every date is joined with " - ",
		/// using "d" only when all are at midnight. For example, [5 Jan 00:00, 5 Jan 23:59:59] uses
		/// "G" for both.
		/// </summary>
		public string GetDatesLocalizedString()
		{
			List<DateTime> dateTimeValues = new List<DateTime>(GetDates());
			if (dateTimeValues.Count == 0)
			{
				return string.Empty;
			}
			if (dateTimeValues.All((DateTime dv) => dv == dateTimeValues[0]))
			{
				if (dateTimeValues[0].TimeOfDay.Ticks == 0L)
				{
					return dateTimeValues[0].ToString("d", _cultureInfoService.CurrentCulture);
				}
				return dateTimeValues[0].ToString("G", _cultureInfoService.CurrentCulture);
			}
			if (dateTimeValues.All((DateTime dv) => dv.TimeOfDay.Ticks == 0L))
			{
				return string.Join(" - ", dateTimeValues.Select((DateTime dv) => dv.ToString("d", _cultureInfoService.CurrentCulture)));
			}
			return string.Join(" - ", dateTimeValues.Select((DateTime dv) => dv.ToString("G", _cultureInfoService.CurrentCulture)));
		}

		/// <summary>
		/// Combines the same three fields that Equals compares, so equal instances hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return (((unchecked(37 * 21) + _relativeRangeType.GetHashCode()) * 21 + _beginRange.GetHashCode()) * 21) + _endRange.GetHashCode();
		}

		/// <summary>
		/// Compares only the type and the two parameters; the injected services play no part.
		/// </summary>
		public override bool Equals(object obj)
		{
			RangeRelativeDateTime rangeRelativeDateTime = obj as RangeRelativeDateTime;
			if (rangeRelativeDateTime != null && rangeRelativeDateTime._relativeRangeType == _relativeRangeType && rangeRelativeDateTime._beginRange == _beginRange)
			{
				return rangeRelativeDateTime._endRange == _endRange;
			}
			return false;
		}

		public override string ToString()
		{
			return $"{_relativeRangeType} ({_beginRange}, {_endRange})";
		}

		/// <summary>
		/// GetRequiredService throws if any of the four services is not registered, which leaves
		/// the object without some of its services.
		/// </summary>
		public void OnDeserialized(IServiceProvider serviceProvider)
		{
			_coreAbsStrings = serviceProvider.GetRequiredService<ICoreAbsStrings>();
			_relativeDateTimeService = serviceProvider.GetRequiredService<IRelativeDateTimeService>();
			_rangeRelativeDateTimeProvider = serviceProvider.GetRequiredService<IRangeRelativeDateTimeProvider>();
			_cultureInfoService = serviceProvider.GetRequiredService<ICultureInfoService>();
		}
	}
}
