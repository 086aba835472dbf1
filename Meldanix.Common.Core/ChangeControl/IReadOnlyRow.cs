using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// One exported or importable table row as change control reads it: its table, its GUID in the
    /// package, whether it is the base row of its item (and else the base row's GUID), its column
    /// values (looked up by column name without regard to case) and its extra properties.
    /// </summary>
    public interface IReadOnlyRow {
        string TableName { get; }

        Guid ObjectGuid { get; }

        bool IsBaseObject { get; }

        Guid BaseGuid { get; }

        /// <summary>The names of the row's columns.</summary>
        IEnumerable<string> Columns { get; }

        int NumberColumns { get; }

        IEnumerable<ColumnValue> ColumnValues { get; }

        IEnumerable<KeyValuePair<string, string>> Properties { get; }

        IEnumerable<ConditionalReference> ConditionalReferences { get; }

        /// <summary>The GUIDs of the package rows this row is conditionally linked to.</summary>
        IEnumerable<Guid> ConditionalLinks { get; }

        /// <summary>The column's value; a column the row does not have is refused.</summary>
        object this[string columnName] { get; }

        bool ContainsColumn(string columnName);

        bool TryGetValue(string columnName, out object value);

        string GetColumnAsString(string columnName);

        long GetColumnAsLong(string columnName);
    }
}
