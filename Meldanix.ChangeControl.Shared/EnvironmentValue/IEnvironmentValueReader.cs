using System.Collections.Generic;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Data;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue
{
    /// <summary>
    /// Provides read access to the rows that environment values are taken from.
    /// </summary>
    public interface IEnvironmentValueReader
    {
        /// <summary>
        /// Returns every row of the named table; the overloads below narrow the rows by one column
        /// value, given as text or as a number.
        /// </summary>
        IEnumerable<DatabaseRow> GetRowsFromTable(string tableName);

        IEnumerable<DatabaseRow> GetRowsFromTable(string tableName, DatabaseColumn columnName, string value);

        IEnumerable<DatabaseRow> GetRowsFromTable(string tableName, DatabaseColumn columnName, long value);
    }
}
