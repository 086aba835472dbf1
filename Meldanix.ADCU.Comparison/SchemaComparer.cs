/*
 * Compares table definitions taken from schema data objects against table definitions read from
 * the database. The result is a SchemaDifferences that records missing tables and, per table,
 * differing, missing and extra indexes and columns. Compare drives the work: it calls CheckTable
 * for each table found by name, and CheckTable calls CheckIndexes and CheckColumns. A subclass
 * provides the index comparer and the Column and Index wrappers stored in the differences. The
 * column comparer and the two tolerance rules isText and isDecimalOrNumeric are shared by all
 * subclasses.
 */
using Meldanix.Data;
using Meldanix.Data.Database;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ADCU.Comparison {

    internal abstract class SchemaComparer {

        internal abstract IEqualityComparer<IndexDefinition> GetIndexComparer();

        internal abstract Column GetColumn(ColumnDefinition columnDefinition);

        internal abstract Index GetIndex(IndexDefinition indexDefinition);

        /// <summary>
        /// Tables are matched by name, ignoring case. SingleOrDefault throws if more than one
        /// database table matches a schema table's name.
        /// </summary>
        internal SchemaDifferences Compare(IEnumerable<DataObject> schemaDataObjects,
            IEnumerable<TableDefinition> dbtableDefinitions, DatabaseBuilder databaseBuilder) {
            Guard.VerifyArgumentNotNull(schemaDataObjects, nameof(schemaDataObjects));
            Guard.VerifyArgumentNotNull(dbtableDefinitions, nameof(dbtableDefinitions));

            SchemaDifferences schemaDifferences = new SchemaDifferences(databaseBuilder);
            foreach (DataObject dataObject in schemaDataObjects) {
                TableDefinition schemaTableDef = TableDefinitionManager.GetTableDefinition(dataObject, false);
                TableDefinition matchingTable = dbtableDefinitions.SingleOrDefault(
                    s => s.TableName.Equals(schemaTableDef.TableName, System.StringComparison.OrdinalIgnoreCase)
                );
                // A TableDifferences is built for every table but is kept only when a matched
                // table has differences. Matched tables with no differences are not recorded at
                // all.
                TableDifferences tableDifferences = new TableDifferences(new Table(dataObject, schemaTableDef));
                if (matchingTable != null && !CheckTable(schemaTableDef, matchingTable, tableDifferences)) {
                    schemaDifferences.AddTableDifferences(tableDifferences);
                } else if (matchingTable == null) {
                    schemaDifferences.AddMissingTables(new Table(dataObject, schemaTableDef));
                }
                matchingTable = null;
            }
            return schemaDifferences;
        }

        internal bool CheckTable(TableDefinition schemaTable, TableDefinition dbTable, TableDifferences tableDifferences) {
            Guard.VerifyArgumentNotNull(schemaTable, nameof(schemaTable));
            Guard.VerifyArgumentNotNull(dbTable, nameof(dbTable));
            Guard.VerifyArgumentNotNull(tableDifferences, nameof(tableDifferences));

            // Both checks are stored in locals before being combined, so index and column
            // differences are both collected even when the first check already failed.
            bool indexCheckResult = CheckIndexes(tableDifferences, schemaTable.Indexes, dbTable.Indexes);
            bool columnCheckResult = CheckColumns(tableDifferences, schemaTable.Columns, dbTable.Columns);

            return indexCheckResult && columnCheckResult;
        }

        /// <summary>
        /// Returns true only when every schema index exists under the same name, ignoring case, and
        /// is equal by GetIndexComparer, and the database has no extra indexes. Each mismatch is
        /// recorded in tableDifferences.
        /// </summary>
        internal bool CheckIndexes(TableDifferences tableDifferences, IndexDefinition[] schemaIndexDefinitions, IndexDefinition[] dBIndexDefinitions) {
            Guard.VerifyArgumentNotNull(tableDifferences, nameof(tableDifferences));
            Guard.VerifyArgumentNotNull(schemaIndexDefinitions, nameof(schemaIndexDefinitions));
            Guard.VerifyArgumentNotNull(dBIndexDefinitions, nameof(dBIndexDefinitions));

            bool result = true;

            var indexComparer = GetIndexComparer();

            // Collects the database indexes that were matched by name, so the remaining ones can
            // be reported as extra afterwards.
            List<IndexDefinition> checkedSchemaIndexes = new List<IndexDefinition>(dBIndexDefinitions.Length);
            foreach (IndexDefinition schemaIndex in schemaIndexDefinitions) {
                var dBIndex = dBIndexDefinitions.SingleOrDefault(
                    s => s.IndexName.Equals(schemaIndex.IndexName, System.StringComparison.OrdinalIgnoreCase)
                );
                if (dBIndex != null) {
                    if (!indexComparer.Equals(schemaIndex, dBIndex)) {
                        // The schema index becomes the valid side and the database index the
                        // invalid side. IndexDifferences later drops the invalid index and adds
                        // the valid one.
                        tableDifferences.AddIndexDifferences(new IndexDifferences(GetIndex(schemaIndex), GetIndex(dBIndex)));
                        result = false;
                    }
                    checkedSchemaIndexes.Add(dBIndex);
                    dBIndex = null;
                } else {
                    tableDifferences.AddMissingIndex(GetIndex(schemaIndex));
                    result = false;
                }
            }

            // This pass is skipped when every database index was matched. For example, with schema
            // {A, B} and database {A, C}, A matches, B is missing, the count is 1 against 2, and C
            // is reported as extra.
            if (checkedSchemaIndexes.Count != dBIndexDefinitions.Length) {
                foreach (IndexDefinition unknownIndex in dBIndexDefinitions.Except(checkedSchemaIndexes, indexComparer)) {
                    tableDifferences.AddExtraIndex(GetIndex(unknownIndex));
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Works like CheckIndexes but for columns, using getColumnComparer. It also skips
        /// reporting a mismatch that isText or isDecimalOrNumeric accepts.
        /// </summary>
        internal bool CheckColumns(TableDifferences tableDifferences, ColumnDefinition[] schemaColumnDefinition, ColumnDefinition[] dBColumnDefinition) {
            Guard.VerifyArgumentNotNull(tableDifferences, nameof(tableDifferences));
            Guard.VerifyArgumentNotNull(schemaColumnDefinition, nameof(schemaColumnDefinition));
            Guard.VerifyArgumentNotNull(dBColumnDefinition, nameof(dBColumnDefinition));

            bool result = true;

            var columnComparer = getColumnComparer();

            List<ColumnDefinition> checkedSchemaColumns = new List<ColumnDefinition>(dBColumnDefinition.Length);
            foreach (ColumnDefinition schemaColumn in schemaColumnDefinition) {
                var dBColumn = dBColumnDefinition.SingleOrDefault(
                    s => s.ColumnName.Equals(schemaColumn.ColumnName, System.StringComparison.OrdinalIgnoreCase)
                );
                if (dBColumn != null) {
                    // A difference is recorded only when the comparer finds the columns unequal
                    // and neither tolerance rule accepts the pair.
                    if (!columnComparer.Equals(schemaColumn, dBColumn) &&
                        !isText(schemaColumn, dBColumn) && !isDecimalOrNumeric(schemaColumn, dBColumn)) {
                        tableDifferences.AddColumnDifferences(new ColumnDifferences(GetColumn(schemaColumn), GetColumn(dBColumn)));
                        result = false;
                    }
                    checkedSchemaColumns.Add(dBColumn);
                    dBColumn = null;
                } else {
                    tableDifferences.AddMissingColumns(GetColumn(schemaColumn));
                    result = false;
                }
            }

            // Database columns left over after name matching are reported as extra, in the same
            // way as the index pass.
            if (checkedSchemaColumns.Count != dBColumnDefinition.Length) {
                foreach (ColumnDefinition unknownColumn in dBColumnDefinition.Except(checkedSchemaColumns, columnComparer)) {
                    tableDifferences.AddExtraColumns(GetColumn(unknownColumn));
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true only when both columns are String and both lengths are 64000 or more, the
        /// range OracleColumn renders as a large object. For example, lengths 100000 and 64000
        /// pass, while 100000 and 4000 do not.
        /// </summary>
        private bool isText(ColumnDefinition schemaColumn, ColumnDefinition dbColumn) {
            if (schemaColumn.DataType == DataType.String && dbColumn.DataType == DataType.String) {
                // If both schemaColumn and dbColumn are considered Clob, we don't need to alter dbColumn
                return schemaColumn.ColumnLength >= 64000 && !(dbColumn.ColumnLength < 64000);
            } else {
                return false;
            }
        }

        /// <summary>
        /// Treats Decimal and Numeric as interchangeable when precision and scale both match. For
        /// example, Decimal(10,2) against Numeric(10,2) returns true, while Decimal(10,2) against
        /// Numeric(10,3) returns false.
        /// </summary>
        private bool isDecimalOrNumeric(ColumnDefinition schemaColumn, ColumnDefinition dbColumn) {
            if (schemaColumn.DataType == DataType.Decimal || schemaColumn.DataType == DataType.Numeric) {
                if (dbColumn.DataType == DataType.Decimal || dbColumn.DataType == DataType.Numeric) {
                    if (schemaColumn.Precision == dbColumn.Precision) {
                        if (schemaColumn.Scale == dbColumn.Scale) {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Columns are compared on name, data type, precision, scale and the identity flag.
        /// </summary>
        private IEqualityComparer<ColumnDefinition> getColumnComparer() {
            return ColumnDefinition.GetComparer(
                ColumnDefinitionOption.IdName |
                ColumnDefinitionOption.IdDataType |
                ColumnDefinitionOption.IdPrecision |
                ColumnDefinitionOption.IdScale |
                ColumnDefinitionOption.IdIdentity
            );
        }
    }

}
