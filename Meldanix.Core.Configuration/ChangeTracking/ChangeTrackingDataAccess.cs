/*
 * Reads one column of one row from the table behind a given data object type, and returns it as
 * text. It uses a single database context created from the data source name passed to the
 * constructor. The row is found by matching the table's max-num key column, taken from its table
 * tags, against the id. The generic overload only supplies the type.
 */
using Meldanix.ChangeControl.Shared.Tags;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using System;
using System.Linq;

namespace Meldanix.Core.Configuration.ChangeTracking
{
    internal class ChangeTrackingDataAccess
    {
        private readonly DatabaseContext _context;

        public ChangeTrackingDataAccess(string dataSourceName)
        {
            this._context = new DatabaseContext(dataSourceName);
        }

        /// <summary>
        /// The type's Name is used to create an empty data object and to look up table tags. That
        /// object serves both as the query's source and as the template for reading each result
        /// row.
        /// </summary>
        public string GetSingleValue(Type dataObjectType, long id, string column)
        {
            DynamicQuery query = new DynamicQuery();
            DataObject dataObjectInstance = TableDefinitionManager.CreateDataObject(dataObjectType.Name);
            query.Add(Select.From(dataObjectInstance).End);
            string idColumnName = TableTagManager.GetTableTags(dataObjectType.Name).GetMaxNumKeyColumn().Name;
            // FirstOrDefault yields null when none of the object's database columns matches the
            // key column name.
            Where where = Where.Column(dataObjectInstance.DatabaseColumns.Where(col => col.Name.EqualsIgnoreCultureIgnoreCase(idColumnName)).FirstOrDefault()).Equals.Value.End;
            where.AddParameters(id);
            query.Add(where);
            var compiledQuery = query.Compile();
            // Both Single calls require exactly one result row and exactly one column matching the
            // requested name; zero or several throw. The column match ignores case, so "Name" and
            // "NAME" select the same value.
            return _context.Execute(compiledQuery).Select(r => r.GetDataObject(dataObjectInstance))
                .Single().ColumnValues.Where(c => c.ColumnName.Equals(column, StringComparison.OrdinalIgnoreCase))
                .Single().Value.ToString();
        }

        /// <summary>
        /// The new() constraint is not used here; the call forwards typeof(T) to the non-generic
        /// overload.
        /// </summary>
        public string GetSingleValue<T>(long id, string column) where T : DataObject, new()
        {
            return GetSingleValue(typeof(T), id, column);
        }
    }
}
