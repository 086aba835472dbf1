using System;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Common.Core.ReportServices {
    /// <summary>Helpers the report query engines share.</summary>
    public static class Utilities {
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
    }
}
