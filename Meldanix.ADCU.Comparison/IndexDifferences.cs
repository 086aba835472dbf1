/*
 * Holds a pair of same-named indexes that differ, the schema's as ValidIndex and the database's as
 * InvalidIndex, and turns the pair into a drop and a re-add on a DatabaseBuilder.
 */
using Meldanix.Data;
using Meldanix.Data.Database;
using System;

namespace Meldanix.ADCU.Comparison {

    /// <summary>
    /// Definition of an index with differences from the comparison.
    /// </summary>
    public class IndexDifferences {

        internal IndexDifferences(Index validIndex, Index invalidIndex) {
            Guard.VerifyArgumentNotNull(validIndex, nameof(validIndex));
            Guard.VerifyArgumentNotNull(invalidIndex, nameof(invalidIndex));

            ValidIndex = validIndex;
            InvalidIndex = invalidIndex;
        }

        public Index InvalidIndex { get; }

        public Index ValidIndex { get; }

        internal void SetDatabaseBuilder(DataObject dataObject, DatabaseBuilder databaseBuilder) {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            Guard.VerifyArgumentNotNull(databaseBuilder, nameof(databaseBuilder));

            // The drop is queued before the add because SchemaComparer pairs indexes by name, so
            // the generated script must remove the database's index before it creates the schema's
            // index under that name.
            databaseBuilder.DropIndexFromTable(dataObject, InvalidIndex.IndexDefinition);
            databaseBuilder.AddIndexToTable(dataObject, ValidIndex.IndexDefinition);
        }

    }

}
