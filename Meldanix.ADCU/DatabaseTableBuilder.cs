using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.Database;

namespace Meldanix.ADCU
{
#pragma warning disable CA1716 // Identifiers should not match keywords

    /// <summary>
    /// Used to add tables to a specified database.
    /// </summary>
    public sealed class DatabaseTableBuilder
#pragma warning restore CA1716 // Identifiers should not match keywords
    {
        internal DatabaseTableBuilder()
        {
            Tables = new List<DataObject>();
        }

        internal List<DataObject> Tables { get; }

        /// <summary>
        /// Adds a table to the database.
        /// </summary>
        /// <param name="dataObject">Table to add to the database.</param>
        public DatabaseTableBuilder AddTable(DataObject dataObject)
        {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            Tables.Add(dataObject);
            return this;
        }

        /// <summary>
        /// Adds a range of DataObjects to the database.
        /// </summary>
        /// <param name="dataObjects">Range of tables to add to the database.</param>
        public DatabaseTableBuilder AddTableRange(IEnumerable<DataObject> dataObjects)
        {
            Guard.VerifyArgumentNotNull(dataObjects, nameof(dataObjects));
            Tables.AddRange(dataObjects);
            return this;
        }

        internal void Build(DatabaseBuilder builder)
        {
            Guard.VerifyArgumentNotNull(builder, nameof(builder));
            // Tables are passed in insertion order; duplicates are not filtered.
            builder.AddTableRange(Tables);
        }
    }
}
