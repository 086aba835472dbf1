using Meldanix.Data;
using Meldanix.Data.DynamicQuery;

namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
    /// <summary>
    /// A system table is a table that is not defined in the System Tables or Physical Tables. These are tables in the underlying database that are not physical tables
    /// </summary>
    internal class SystemTable : Table
    {
        string _tableName;
        public SystemTable(string tableName, TableDefinition tableDefinition)
        {
            _tableName = tableName;
            _tabledefinition = tableDefinition.Clone();
        }
    }
}
