/*
 * Translates between four type vocabularies through plain switch statements: report data type
 * codes, input data types, keyword data types and CLR Types. The mappings are not symmetric:
 * keyword Currency becomes Decimal, while Fractional, float and double become Currency, which
 * GetType backs with double. Fallbacks differ by method: some return Text, the InputDataType
 * overload returns Empty, and the Type-based methods throw.
 */
using System;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions.Meldanix.Keywords;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Services;

namespace Meldanix.ReportingDashboards.Shared.Core.Services
{
	public class ReportDataTypeCodeService : IReportDataTypeCodeService
	{
		/// <summary>
		/// Empty, DateWithoutTimeEndOfDay and any other unlisted code fall back to Text.
		/// </summary>
		public InputDataType GetInputDataTypeCode(ReportDataTypeCode type)
		{
			switch (type)
			{
			case ReportDataTypeCode.Text:
				return InputDataType.Text;
			case ReportDataTypeCode.Boolean:
				return InputDataType.Boolean;
			case ReportDataTypeCode.Currency:
				return InputDataType.Currency;
			case ReportDataTypeCode.Decimal:
				return InputDataType.Decimal;
			case ReportDataTypeCode.Integer:
				return InputDataType.Integer;
			case ReportDataTypeCode.DateWithoutTime:
				return InputDataType.DateWithoutTime;
			case ReportDataTypeCode.DateWithTime:
				return InputDataType.DateWithTime;
			default:
				return InputDataType.Text;
			}
		}

		/// <summary>
		/// NumericLarge becomes Integer unless currencyForLargeNumeric is set, in which case it
		/// becomes Decimal; unlisted keyword types become Text.
		/// </summary>
		public ReportDataTypeCode GetReportDataTypeCode(CoreAbsKeywordDataType type, bool currencyForLargeNumeric = false)
		{
			switch (type)
			{
			case CoreAbsKeywordDataType.Alphanumeric:
			case CoreAbsKeywordDataType.AlphanumericSingleTable:
			case CoreAbsKeywordDataType.AlphanumericCaseSensitive:
			case CoreAbsKeywordDataType.AlphanumericCaseSensitiveSingleTable:
				return ReportDataTypeCode.Text;
			case CoreAbsKeywordDataType.Currency:
			case CoreAbsKeywordDataType.CurrencyLarge:
				return ReportDataTypeCode.Decimal;
			case CoreAbsKeywordDataType.Date:
				return ReportDataTypeCode.DateWithoutTime;
			case CoreAbsKeywordDataType.time:
				return ReportDataTypeCode.DateWithTime;
			case CoreAbsKeywordDataType.Fractional:
				return ReportDataTypeCode.Currency;
			case CoreAbsKeywordDataType.NumericStandard:
				return ReportDataTypeCode.Integer;
			case CoreAbsKeywordDataType.NumericLarge:
				if (!currencyForLargeNumeric)
				{
					return ReportDataTypeCode.Integer;
				}
				return ReportDataTypeCode.Decimal;
			default:
				return ReportDataTypeCode.Text;
			}
		}

		/// <summary>
		/// The SpecificDayAsStart variant maps to DateWithoutTime but SpecificDayAsEnd maps to
		/// DateWithTime. Unlisted inputs give Empty, which RDColumnService.GuardVerifyTypeCode
		/// rejects.
		/// </summary>
		public ReportDataTypeCode GetReportDataTypeCode(InputDataType type)
		{
			switch (type)
			{
			case InputDataType.Text:
				return ReportDataTypeCode.Text;
			case InputDataType.Boolean:
				return ReportDataTypeCode.Boolean;
			case InputDataType.Decimal:
				return ReportDataTypeCode.Decimal;
			case InputDataType.Currency:
				return ReportDataTypeCode.Currency;
			case InputDataType.Integer:
				return ReportDataTypeCode.Integer;
			case InputDataType.DateWithoutTime:
			case InputDataType.DateWithoutTime_SpecificDayAsStart:
				return ReportDataTypeCode.DateWithoutTime;
			case InputDataType.DateWithTime:
			case InputDataType.DateWithoutTime_SpecificDayAsEnd:
				return ReportDataTypeCode.DateWithTime;
			default:
				return ReportDataTypeCode.Empty;
			}
		}

		/// <summary>
		/// Type.GetTypeCode returns Empty for null and the underlying code for enums, so an
		/// int-based enum maps to Integer. Byte maps to Boolean. Char, SByte, Object (including
		/// Nullable types) and other codes throw ArgumentException.
		/// </summary>
		public ReportDataTypeCode GetReportDataTypeCode(Type type)
		{
			switch (Type.GetTypeCode(type))
			{
			case TypeCode.Boolean:
			case TypeCode.Byte:
				return ReportDataTypeCode.Boolean;
			case TypeCode.Decimal:
				return ReportDataTypeCode.Decimal;
			case TypeCode.DateTime:
				return ReportDataTypeCode.DateWithTime;
			case TypeCode.Int16:
			case TypeCode.UInt16:
			case TypeCode.Int32:
			case TypeCode.UInt32:
			case TypeCode.Int64:
			case TypeCode.UInt64:
				return ReportDataTypeCode.Integer;
			case TypeCode.Single:
			case TypeCode.Double:
				return ReportDataTypeCode.Currency;
			case TypeCode.Empty:
			case TypeCode.DBNull:
			case TypeCode.String:
				return ReportDataTypeCode.Text;
			default:
				throw new ArgumentException();
			}
		}

		/// <summary>
		/// Integer is backed by long and Currency by double. All three date codes share DateTime.
		/// Empty gives null, and any other value throws.
		/// </summary>
		public Type GetType(ReportDataTypeCode type)
		{
			switch (type)
			{
			case ReportDataTypeCode.Empty:
				return null;
			case ReportDataTypeCode.Text:
				return typeof(string);
			case ReportDataTypeCode.Boolean:
				return typeof(bool);
			case ReportDataTypeCode.Decimal:
				return typeof(decimal);
			case ReportDataTypeCode.Integer:
				return typeof(long);
			case ReportDataTypeCode.DateWithoutTime:
			case ReportDataTypeCode.DateWithTime:
			case ReportDataTypeCode.DateWithoutTimeEndOfDay:
				return typeof(DateTime);
			case ReportDataTypeCode.Currency:
				return typeof(double);
			default:
				throw new ArgumentException("Unknown data type code");
			}
		}
	}
}
