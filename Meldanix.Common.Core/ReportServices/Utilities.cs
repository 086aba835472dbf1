using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Providers.RelativeDateTimeProviders;
using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.ReportingDashboards.Enumerations;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions.Meldanix.Keywords;
using KeywordDataType = Meldanix.Keywords.KeywordDataType;

namespace Meldanix.Common.Core.ReportServices {
    /// <summary>Helpers the report query engines share.</summary>
    public static class Utilities {
        /// <summary>The settings every reader of a report configuration's XML uses.</summary>
        public static System.Xml.XmlReaderSettings GetDefaultXmlReaderSettings() {
            return new System.Xml.XmlReaderSettings {
                DtdProcessing = System.Xml.DtdProcessing.Prohibit,
                XmlResolver = null
            };
        }

        /// <summary>
        /// The settings every writer of report configuration or result XML uses: UTF-8, and no
        /// character check, so values holding characters invalid in XML are still written.
        /// </summary>
        public static System.Xml.XmlWriterSettings GetDefaultXmlWriterSettings() {
            return new System.Xml.XmlWriterSettings {
                Encoding = System.Text.Encoding.UTF8,
                CheckCharacters = false
            };
        }

        /// <summary>The last second of the date's day, for a date range whose end is a whole day.</summary>
        public static DateTime EndOfDayHelper(DateTime date) {
            return date.Date.AddDays(1).AddSeconds(-1);
        }

        /// <summary>
        /// Sets the value of the row's column with the given ID when the row has that column.
        /// Returns false, and leaves the row as it is, when it has no such column.
        /// </summary>
        public static bool TrySetColumnValue(this IRDDataRow row, string columnId, object value) {
            if (row == null || row.Columns == null || columnId == null || !row.Columns.Contains(columnId)) {
                return false;
            }
            row[columnId] = value;
            return true;
        }

        /// <summary>Typed form of <see cref="TrySetColumnValue(IRDDataRow, string, object)"/>.</summary>
        public static bool TrySetColumnValue<T>(this IRDDataRow row, string columnId, T value) {
            return TrySetColumnValue(row, columnId, (object)value);
        }

        /// <summary>The text shown for an access level.</summary>
        public static string AccessLevelString(ItemAccessLevel accessLevel) {
            return accessLevel.ToString();
        }

        /// <summary>The text shown for an enumeration value such as an item flag.</summary>
        public static string LocalizedString(Enum value) {
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>
        /// The caching option held in a data provider's flags: the code under
        /// DataProviderFlags.HKFLAG_MASK that UtilityMethods.SetCachingOption writes. The full mask
        /// (written for Global and Default) reads as Global; any other code as Default.
        /// </summary>
        public static DataProviderCachingOption GetDataProviderCachingOption(long flags) {
            switch (flags & (long)DataProviderFlags.HKFLAG_MASK) {
                case 11L:
                    return DataProviderCachingOption.Executable;
                case 7L:
                    return DataProviderCachingOption.Procedure;
                case 13L:
                    return DataProviderCachingOption.RefreshOnTimer;
                case 14L:
                    return DataProviderCachingOption.RefreshAlways;
                case (long)DataProviderFlags.HKFLAG_MASK:
                    return DataProviderCachingOption.Global;
                default:
                    return DataProviderCachingOption.Default;
            }
        }

        /// <summary>
        /// The logical operator held in a rptdataproviderxcols row's flags (the LogicOperator_ bits
        /// of DataProviderxColFlags). A row with none of those bits reads as Equal.
        /// </summary>
        public static LogicalOperator GetLogicalOperator(long flags) {
            var bits = (DataProviderxColFlags)flags;
            if (bits.HasFlag(DataProviderxColFlags.LogicOperator_NotEqualTo)) return LogicalOperator.NotEqualTo;
            if (bits.HasFlag(DataProviderxColFlags.LogicOperator_LessThan)) return LogicalOperator.LessThan;
            if (bits.HasFlag(DataProviderxColFlags.LogicOperator_LessThanOrEqualTo)) return LogicalOperator.LessThanOrEqual;
            if (bits.HasFlag(DataProviderxColFlags.LogicOperator_GreaterThan)) return LogicalOperator.GreaterThan;
            if (bits.HasFlag(DataProviderxColFlags.LogicOperator_GreaterThanOrEqualTo)) return LogicalOperator.GreaterThanOrEqual;
            if (bits.HasFlag(DataProviderxColFlags.LogicOperator_In)) return LogicalOperator.In;
            if (bits.HasFlag(DataProviderxColFlags.LogicOperator_NotIn)) return LogicalOperator.NotIn;
            if (bits.HasFlag(DataProviderxColFlags.LogicOperator_Contains)) return LogicalOperator.Contains;
            if (bits.HasFlag(DataProviderxColFlags.LogicOperator_BeginsWith)) return LogicalOperator.BeginsWith;
            if (bits.HasFlag(DataProviderxColFlags.LogicOperator_EndsWith)) return LogicalOperator.EndsWith;
            return LogicalOperator.Equal;
        }

        /// <summary>
        /// The flags with their logical operator bits replaced by the bit of the given operator; the
        /// other bits (the binary operator among them) stay. An operator with no bit clears them.
        /// </summary>
        public static long SetLogicalOperator(long flags, LogicalOperator value) {
            flags &= ~(long)DataProviderxColFlags.ResetLogicOperator;
            switch (value) {
                case LogicalOperator.Equal:
                    return flags | (long)DataProviderxColFlags.LogicOperator_EqualTo;
                case LogicalOperator.NotEqualTo:
                case LogicalOperator.NotEqual:
                    return flags | (long)DataProviderxColFlags.LogicOperator_NotEqualTo;
                case LogicalOperator.LessThan:
                    return flags | (long)DataProviderxColFlags.LogicOperator_LessThan;
                case LogicalOperator.LessThanEquals:
                case LogicalOperator.LessThanOrEqual:
                    return flags | (long)DataProviderxColFlags.LogicOperator_LessThanOrEqualTo;
                case LogicalOperator.GreaterThan:
                    return flags | (long)DataProviderxColFlags.LogicOperator_GreaterThan;
                case LogicalOperator.GreaterThanEquals:
                case LogicalOperator.GreaterThanOrEqual:
                    return flags | (long)DataProviderxColFlags.LogicOperator_GreaterThanOrEqualTo;
                case LogicalOperator.In:
                    return flags | (long)DataProviderxColFlags.LogicOperator_In;
                case LogicalOperator.NotIn:
                    return flags | (long)DataProviderxColFlags.LogicOperator_NotIn;
                case LogicalOperator.Contains:
                    return flags | (long)DataProviderxColFlags.LogicOperator_Contains;
                case LogicalOperator.BeginsWith:
                    return flags | (long)DataProviderxColFlags.LogicOperator_BeginsWith;
                case LogicalOperator.EndsWith:
                    return flags | (long)DataProviderxColFlags.LogicOperator_EndsWith;
                default:
                    return flags;
            }
        }

        /// <summary>
        /// The binary operator held in a rptdataproviderxcols row's flags: Or when its bit is set,
        /// else And.
        /// </summary>
        public static BinaryOperator GetBinaryOperator(long flags) {
            return ((DataProviderxColFlags)flags).HasFlag(DataProviderxColFlags.BinaryOperator_Or)
                ? BinaryOperator.Or
                : BinaryOperator.And;
        }

        /// <summary>
        /// The flags with their binary operator bits replaced by the bit of the given operator; the
        /// other bits (the logical operator among them) stay.
        /// </summary>
        public static long SetBinaryOperator(long flags, BinaryOperator value) {
            flags &= ~(long)DataProviderxColFlags.ResetBinaryOperator;
            return flags | (long)(value == BinaryOperator.Or
                ? DataProviderxColFlags.BinaryOperator_Or
                : DataProviderxColFlags.BinaryOperator_And);
        }
            /// <summary>The DevExpress version named by the text a client sends (the enum value's name, in any case).</summary>
        public static DevExpressVersion FromString(string value) {
            return (DevExpressVersion)Enum.Parse(typeof(DevExpressVersion), value.Trim(), true);
        }

        /// <summary>
        /// The name itself when it is not in use; else the name with " (2)", " (3)", ... (or the
        /// given suffix format, {0} standing for the number) added, the name cut so that the result
        /// keeps within maxLength characters.
        /// </summary>
        public static string GenerateUniqueName(string name, Func<string, bool> isNameInUse, int maxLength, string suffixFormat = null) {
            name = name ?? string.Empty;
            if (name.Length > maxLength) name = name.Substring(0, maxLength);
            if (!isNameInUse(name)) return name;
            string format = suffixFormat ?? " ({0})";
            for (int n = 2; ; n++) {
                string suffix = string.Format(CultureInfo.InvariantCulture, format, n);
                if (suffix.Length >= maxLength) throw new InvalidOperationException("No unique name fits in " + maxLength + " characters.");
                string baseName = name.Length + suffix.Length > maxLength ? name.Substring(0, maxLength - suffix.Length) : name;
                string candidate = baseName + suffix;
                if (!isNameInUse(candidate)) return candidate;
            }
        }

        /// <summary>
        /// The classes of the assembly that implement the interface. When some of the assembly's
        /// types cannot be loaded, the ones that did load are searched and the exception is handed out.
        /// </summary>
        public static IEnumerable<Type> GetInterfaceImpls(Assembly assembly, Type interfaceType, out ReflectionTypeLoadException typeLoadException) {
            typeLoadException = null;
            Type[] types;
            try {
                types = assembly.GetTypes();
            } catch (ReflectionTypeLoadException e) {
                typeLoadException = e;
                types = e.Types.Where(t => t != null).ToArray();
            }
            return types.Where(t => t.IsClass && interfaceType.IsAssignableFrom(t)).ToList();
        }

        /// <summary>
        /// The text an input value of the data type is stored as (a data provider column's alias):
        /// numbers and dates in the invariant culture, relative dates in their "type:param" form.
        /// A null value is stored as null.
        /// </summary>
        public static string ConvertValueToString(this InputDataType dataType, object value) {
            if (value == null) return null;
            if (value is IRelativeDateTime) return ((IRelativeDateTime)value).ConvertToString();
            if (value is DateTime) return ((DateTime)value).ToString("s", CultureInfo.InvariantCulture);
            IFormattable formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }

        /// <summary>True when the text, as written by ConvertValueToString, reads back as a value of the data type.</summary>
        public static bool IsStringValidValue(this InputDataType dataType, string value) {
            object converted;
            return TryConvertStringToValue(dataType, value, out converted);
        }

        /// <summary>The value of the data type that the text (as written by ConvertValueToString) stands for.</summary>
        public static object ConvertStringToValue(this InputDataType dataType, string value) {
            object converted;
            if (!TryConvertStringToValue(dataType, value, out converted))
                throw new FormatException(string.Format(CultureInfo.InvariantCulture, "'{0}' is not a valid {1} value.", value, dataType));
            return converted;
        }

        private static bool TryConvertStringToValue(InputDataType dataType, string value, out object converted) {
            converted = null;
            if (value == null) return false;
            switch (dataType) {
                case InputDataType.Boolean: {
                    bool b;
                    if (!bool.TryParse(value, out b)) return false;
                    converted = b;
                    return true;
                }
                case InputDataType.Currency:
                case InputDataType.Decimal: {
                    decimal d;
                    if (!decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out d)) return false;
                    converted = d;
                    return true;
                }
                case InputDataType.Integer:
                case InputDataType.IntegerLookup: {
                    long l;
                    if (!long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return false;
                    converted = l;
                    return true;
                }
                case InputDataType.FloatingPoint: {
                    double f;
                    if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return false;
                    converted = f;
                    return true;
                }
                case InputDataType.Time:
                case InputDataType.DateWithTime:
                case InputDataType.DateWithoutTime:
                case InputDataType.DateWithoutTime_SpecificDayAsStart:
                case InputDataType.DateWithoutTime_SpecificDayAsEnd: {
                    DateTime dt;
                    if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)) {
                        converted = dt;
                        return true;
                    }
                    ISingleRelativeDateTime single;
                    if (!ReportingDashboardsProvider.GetRequiredService<ISingleRelativeDateTimeProvider>().TryConvertFromString(value, out single)) return false;
                    converted = single;
                    return true;
                }
                case InputDataType.DateRange:
                case InputDataType.DateTimeRange:
                case InputDataType.TimeRange:
                case InputDataType.RelativeDateRange:
                case InputDataType.RelativeDateTimeRange: {
                    IRangeRelativeDateTime range;
                    if (!ReportingDashboardsProvider.GetRequiredService<IRangeRelativeDateTimeProvider>().TryConvertFromString(value, out range)) return false;
                    converted = range;
                    return true;
                }
                default:
                    converted = value;
                    return true;
            }
        }
        /// <summary>
        /// The input data type a keyword of the data type is asked for as. Dates and date-times are
        /// asked for as ranges where the field supports them (as entity fields are); numbers of either
        /// size as numbers; any other kind as text.
        /// </summary>
        public static InputDataType GetInputDataType(this KeywordDataType type, bool supportsRange) {
            switch (type) {
                case KeywordDataType.Currency:
                case KeywordDataType.SpecificCurrency:
                    return InputDataType.Currency;
                case KeywordDataType.Float:
                    return InputDataType.FloatingPoint;
                case KeywordDataType.SmallNumeric:
                case KeywordDataType.LargeNumeric:
                    return InputDataType.Number;
                case KeywordDataType.Date:
                    return supportsRange ? InputDataType.DateRange : InputDataType.Date;
                case KeywordDataType.DateTime:
                    return supportsRange ? InputDataType.DateTimeRange : InputDataType.DateTime;
                default:
                    return InputDataType.String;
            }
        }

        /// <summary>The reporting side's name of a keyword data type; the alphanumeric kinds and any other kind are alphanumeric.</summary>
        public static CoreAbsKeywordDataType ToCoreAbsKeywordDataType(this KeywordDataType type) {
            switch (type) {
                case KeywordDataType.AlphaNumericSingleTable:
                case KeywordDataType.AlphaNumericSingleTableCSInsensitiveSearch:
                    return CoreAbsKeywordDataType.AlphanumericSingleTable;
                case KeywordDataType.AlphaNumericCaseSensitive:
                    return CoreAbsKeywordDataType.AlphanumericCaseSensitive;
                case KeywordDataType.AlphaNumericCaseSensitiveSingleTable:
                    return CoreAbsKeywordDataType.AlphanumericCaseSensitiveSingleTable;
                case KeywordDataType.Currency:
                    return CoreAbsKeywordDataType.Currency;
                case KeywordDataType.SpecificCurrency:
                    return CoreAbsKeywordDataType.CurrencyLarge;
                case KeywordDataType.Date:
                    return CoreAbsKeywordDataType.Date;
                case KeywordDataType.DateTime:
                    return CoreAbsKeywordDataType.time;
                case KeywordDataType.Float:
                    return CoreAbsKeywordDataType.Fractional;
                case KeywordDataType.SmallNumeric:
                    return CoreAbsKeywordDataType.NumericStandard;
                case KeywordDataType.LargeNumeric:
                    return CoreAbsKeywordDataType.NumericLarge;
                default:
                    return CoreAbsKeywordDataType.Alphanumeric;
            }
        }

        /// <summary>The report data type of a keyword data type's column (see <see cref="IReportDataTypeCodeService.GetReportDataTypeCode(CoreAbsKeywordDataType, bool)"/>).</summary>
        public static ReportDataTypeCode GetReportDataTypeCode(this IReportDataTypeCodeService service, KeywordDataType type, bool currencyForLargeNumeric = false) {
            return service.GetReportDataTypeCode(type.ToCoreAbsKeywordDataType(), currencyForLargeNumeric);
        }
        /// <summary>An input parameter as a response sends it (the form the InputParameter(Element) constructor reads).</summary>
        public static Meldanix.Types.Element ToElement(this Meldanix.ReportingDashboards.Shared.Interfaces.IInputParameter parameter) {
            var element = new Meldanix.Types.Element("inputparameter");
            element["id"] = parameter.ID;
            var withProvider = parameter as InputParameter;
            if (withProvider != null) {
                element["dataproviderid"] = withProvider.DataProviderID;
            }
            element["datatype"] = (long)parameter.DataType;
            element["logicaloperator"] = (long)parameter.LogicalOperator;
            element["binaryoperator"] = (long)parameter.BinaryOperator;
            element["ordernumber"] = (long)parameter.OrderNumber;
            element["value"] = parameter.DataType.ConvertValueToString(parameter.Value);
            return element;
        }
        /// <summary>
        /// The value a restricted select list's "All" entry carries: the empty value of the data
        /// type (empty text, zero, the empty date), the placeholder a parameter with no value is
        /// bound with.
        /// </summary>
        public static object GetValueThatMeansAllValues(InputDataType dataType) {
            switch (dataType) {
                case InputDataType.Boolean:
                    return false;
                case InputDataType.Currency:
                case InputDataType.Decimal:
                case InputDataType.FloatingPoint:
                    return decimal.Zero;
                case InputDataType.Integer:
                case InputDataType.IntegerLookup:
                    return 0L;
                case InputDataType.Time:
                case InputDataType.DateWithTime:
                case InputDataType.DateWithoutTime:
                    return global::Meldanix.BelviZaEmptyTime.Value;
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// A values domain as a response sends it: one value element per entry, with its label and its
        /// value as the text of the data type.
        /// </summary>
        public static Meldanix.Types.ElementList ConvertToElementList(IEnumerable<Meldanix.ReportingDashboards.Shared.Structs.LabeledValue> values, InputDataType dataType) {
            var list = new Meldanix.Types.ElementList("values");
            foreach (var labeledValue in values) {
                var element = new Meldanix.Types.Element("value");
                element["label"] = labeledValue.Label;
                element["value"] = dataType.ConvertValueToString(labeledValue.Value);
                list.AddFast(element);
            }
            return list;
        }
        /// <summary>A data provider's display column as a response sends it: its table row's element.</summary>
        public static Meldanix.Types.Element ToElement(this Meldanix.ReportingDashboards.Shared.Interfaces.IDataProviderDisplayColumn column) {
            return global::Meldanix.DataObjectUtils.ToElement(column.GetDataBaseObject());
        }
    }
}
