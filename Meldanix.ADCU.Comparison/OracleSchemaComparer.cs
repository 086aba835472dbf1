/*
 * Oracle variant of SchemaComparer that supplies the Oracle column and index wrappers and the
 * index-equality rule used by CheckIndexes. Every wrapper it creates shares the DatabaseProperties
 * passed to the constructor.
 */
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Tables.Comparers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ADCU.Comparison {

    internal class OracleSchemaComparer : SchemaComparer {

        DatabaseProperties _properties;

        internal OracleSchemaComparer(DatabaseProperties properties) {
            _properties = properties;
        }

        internal override Column GetColumn(ColumnDefinition columnDefinition) {
            return new OracleColumn(columnDefinition, _properties);
        }

        internal override Index GetIndex(IndexDefinition indexDefinition) {
            // Select is deferred, so the index's Columns creates fresh OracleColumn objects each
            // time it is enumerated.
            return new OracleIndex(indexDefinition, indexDefinition.Columns.Select(s => { return new OracleColumn(s, _properties); }));
        }

        /// <summary>
        /// Indexes count as equal when their identity name and type options match and their columns
        /// agree on name and index sort direction.
        /// </summary>
        internal override IEqualityComparer<IndexDefinition> GetIndexComparer() {
            return IndexDefinition.GetComparer(new IndexDefinitionComparerOptions() {
                IndexDefinitionOptions = IndexDefinitionOption.IdName | IndexDefinitionOption.IdTypes,
                ColumnDefinitionOptions = ColumnDefinitionOption.IdIndexSortDirection | ColumnDefinitionOption.IdName
            });
        }

    }

}
