namespace Meldanix.ReportingDashboards.Shared.Core.Services
{
	using System;
	using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
	using Meldanix.ReportingDashboards.Shared.Enumerations;
	using Meldanix.ReportingDashboards.Shared.Providers.RelativeDateTimeProviders;
	using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;
	using Meldanix.ReportingDashboards.Shared.Services;
	using Meldanix.Common;
	using Meldanix.ReportingDashboards.Shared.Core.Providers.RelativeDateTimeProviders;

	public class InputDataTypeService : IInputDataTypeService
	{
		private ICoreAbsStrings _coreAbsStrings;
		private IRelativeDateTimeService _relativeDateTimeService;
		private ICultureInfoService _cultureInfoService;

		public InputDataTypeService(
			ICoreAbsStrings coreAbsStrings,
			IRelativeDateTimeService relativeDateTimeService,
			ICultureInfoService cultureInfoService)
		{
			Guard.VerifyArgumentNotNull(coreAbsStrings, "coreAbsStrings");
			Guard.VerifyArgumentNotNull(relativeDateTimeService, "relativeDateTimeService");
			Guard.VerifyArgumentNotNull(cultureInfoService, "cultureInfoService");

			_coreAbsStrings = coreAbsStrings;
			_relativeDateTimeService = relativeDateTimeService;
			_cultureInfoService = cultureInfoService;
		}

		/// <summary>
		/// Gets an appropriate value for a given input data type that
		/// corresponds to all values (i.e. no filtering)
		/// </summary>
		/// <returns>An appropriate value to signify "all values" for
		/// the input data type</returns>
		public Object GetValueThatMeansAllValues(InputDataType dataType)
		{
			switch (dataType)
			{
				case InputDataType.Currency:
					// These sentinels stand for no filtering, so a real value equal to one of them
					// is read as all values.
					return decimal.MinusOne;

				case InputDataType.Date:        // deliberate case fall through
				case InputDataType.Time:
					// Date and Time share one fixed sentinel date.
					return new DateTime(1964, 1, 1, 0, 0, 0, 0);

				case InputDataType.DateRange:   // deliberate case fall through
				case InputDataType.DateTimeRange:
					// A range of None with zero offsets is the all-values marker for both range
					// types.
					return ((IRangeRelativeDateTimeProvider)new RangeRelativeDateTimeProvider(_relativeDateTimeService, _cultureInfoService, _coreAbsStrings)).CreateRangeRelativeDateTime(RelativeDateTimeRange.None, 0, 0);

				case InputDataType.FloatingPoint:
					return -1d;

				case InputDataType.Integer:
					return -1L;

				case InputDataType.String:
					return string.Empty;

				default:
					// Types not listed have no all-values sentinel and return null.
					return null;
			}
		}

		/// <summary>
		/// Maps the following RS type names to our input data types:
		///  OB RS type name             RS type ID    Our InputDataType enum
		///  ---------------             ----------    ----------------------
		///  Numeric                        50           Integer
		///  Float                          51           FloatingPoint
		///  Currency                       52           Currency
		///  Date                           61           Date
		///  Time                           62           Time
		///  DateRange                      63           DateRange
		///  DateTimeRange                  64           DateTimeRange
		///  StaticSLS                      24           <unsupported, will redirect to default of String>
		///  Alphanumeric                   25,          String {default}
		///  AlphanumericSingle             54,          String
		///  Default                        For any type name not listed above
		///  </summary>
		/// <param name="rsDataType">The data type as string returned from RS endpoint "GetDatasetRuntimeParameters".</param>
		/// <returns>The corresponding InputDataType value opposite.</returns>
		public InputDataType ConvertReportServicesDataType(string rsDataType)
		{
			// Matching is exact and case-sensitive; null or a differently cased name goes to
			// String.
			switch (rsDataType)
			{
				// The table's Numeric maps to both Numeric9 and Numeric20 here.
				case "Numeric9":          // deliberate case fall through
				case "Numeric20":
					return InputDataType.Integer;

				case "Float":
					return InputDataType.FloatingPoint;

				case "Currency":
					return InputDataType.Currency;

				case "Date":              // deliberate case fall through
				case "EndDate":
					return InputDataType.Date;

				case "Time":              // deliberate case fall through
				// DateTime maps to Time, not to a date type.
				case "DateTime":
					return InputDataType.Time;

				case "DateRange":
					return InputDataType.DateRange;

				case "DateTimeRange":
					return InputDataType.DateTimeRange;

				// Deliberate case fall through
				//  for types not initially supported, but will redirect to the default
				case "Alphanumeric":
				case "AlphanumericSingle":
				case "StaticSLS":
				case "Default":

				// Deliberate case fall through
				//  for unknown types given by RS, and we don't know what to set it as.
				default:
					// Unknown names fall back to String rather than failing, so new service types
					// still get a text input.
					return InputDataType.String;
			}
		}
	}
}
