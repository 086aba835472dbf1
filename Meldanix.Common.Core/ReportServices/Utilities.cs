using System;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.ReportingDashboards.Enumerations;
using Meldanix.ReportingDashboards.Shared.Enumerations;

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
    }
}
