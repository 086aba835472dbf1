/*
 * Pairs a main table's definition with the name of its backup table, and only hands out an
 * instance once the database confirms the tables exist. The CreateObject factories build
 * column-less TableDefinitions for the backup name and ask the context's SchemaServices whether
 * the tables exist. When one is absent they return null rather than throwing. The private
 * constructor then refuses names known to TableDefinitionManager. When the main definition has
 * columns, it also checks that the backup's name contains the main table's name and that its
 * columns line up by position. The suppressed obsolete warning lets the obsolete overloads call
 * one another.
 */
#pragma warning disable CS0618 // Type or member is obsolete
using Meldanix.Data.DataProvider.DatabaseManagement;
using System;
using System.Linq;
namespace Meldanix.Data.DatabaseTableFactory
{
    public sealed class DroppableDataObject
    {
        /// <summary>
        /// The definition the backup belongs to; for the schema-and-name factory it is the backup's
        /// own column-less definition.
        /// </summary>
        private TableDefinition _mainDataObject;
        /// <summary>
        /// Bare table name of the backup; its schema is always taken from _mainDataObject.
        /// </summary>
        private string _backupDataObject;

        /// <summary>
        /// Only reached through the factories, which have already confirmed the backup table
        /// exists; this adds the name rules and the structural check.
        /// </summary>
        private DroppableDataObject(DatabaseContext context, TableDefinition mainTableDef, string backupTableName)
        {
            Guard.VerifyArgumentNotNull(context, "dataSourceName");
            Guard.VerifyArgumentNotNull(mainTableDef);
            Guard.StringIsNotNullOrEmpty(backupTableName, nameof(backupTableName));
            // A name that TableDefinitionManager knows as a defined table is refused as a backup,
            // even when that table exists in the database.
            if (TableDefinitionManager.DoesTableDefinitionExist(backupTableName))
            {
                throw new ArgumentException("The table \"" + backupTableName + "\" is not a backup table");
            }
            // Both fields must be set before validateBackupTable runs, since the check reads them
            // rather than its arguments.
            _backupDataObject = backupTableName;
            _mainDataObject = mainTableDef;

            // this check is to see if we have an actual DataContext
            if (mainTableDef.Columns.Length != 0 && !validateBackupTable(context))
            {
                // Reached only when the main definition has columns that differ by position from
                // the backup's; a definition with no columns skips the check entirely.
                throw new System.Exception("Backup table does not match Table Definition");
            }
        }

        /// <summary>
        /// Opens schema services on the context and delegates, so the comparison itself can be run
        /// against any SchemaServices.
        /// </summary>
        private bool validateBackupTable(DatabaseContext context)
        {
            return ValidateBackupTableStructureProviders(context.CreateSchemaServices());
        }

        /// <summary>
        /// Returns false when there is no main definition or it has no columns, throws when the
        /// name or existence test fails, and otherwise compares column names position by position.
        /// </summary>
        internal Boolean ValidateBackupTableStructureProviders(SchemaServices schemaServices)
        {
            if (_mainDataObject != null)
            {
                // Ordinal substring test: main ORDERS with backup ORDERS_BAK passes, while ORD_BAK
                // throws.
                if (_backupDataObject.Contains(_mainDataObject.TableName) == false)
                {
                    throw new ArgumentException("The backup table name provided does not match base table");
                }
                // Name-and-schema-only definition used as a lookup key; the backup is looked for
                // in the main table's schema.
                var backupTableDefinition = new TableDefinition(_backupDataObject, new ColumnDefinition[0], new IndexDefinition[0], DbSpace.None,  schemaName: _mainDataObject.SchemaName);
                if (!schemaServices.DoesTableExist(backupTableDefinition))
                {
                    throw new ArgumentException("The backup table named " + _backupDataObject + " does not exist in the database.");
                }
                if (_mainDataObject.Columns.Length != 0) // this check is to see if we have an actual DataContext
                {
                    // Names are compared in the order GetColumnNamesFromTable returns them, so a
                    // backup with the same names in a different order fails.
                    var colNames = schemaServices.GetColumnNamesFromTable(backupTableDefinition.SchemaName, backupTableDefinition.TableName).ToList();
                    // Only the shorter list is walked: backup ID, NAME, EXTRA against main Id,
                    // Name compares two pairs, both match ignoring case, and the result is true;
                    // an empty column list from the database also yields true.
                    for (int i = 0; i < colNames.Count && i < _mainDataObject.Columns.Length; i++)
                    {
                        if (!colNames[i].Equals(_mainDataObject.Columns[i].ColumnName, StringComparison.OrdinalIgnoreCase))
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        [Obsolete("Use CreateObject(DatabaseContext, TableDefinition, string)")]
        public static DroppableDataObject CreateObject(string dataSourceName, TableDefinition mainTableDef, string backupTableName)
        {
            // Wraps the data source name in a new DatabaseContext and forwards.
            return CreateObject(new DatabaseContext(dataSourceName), mainTableDef, backupTableName);
        }

        /// <summary>
        /// Both tables are looked up in mainTableDef's schema; a missing table yields null, not an
        /// exception.
        /// </summary>
        public static DroppableDataObject CreateObject(DatabaseContext dbContext, TableDefinition mainTableDef, string backupTableName)
        {
            Guard.VerifyArgumentNotNull(dbContext, nameof(dbContext));
            Guard.VerifyArgumentNotNull(mainTableDef, nameof(mainTableDef));

            var backupTabledefinition = new TableDefinition(backupTableName, new ColumnDefinition[0], new IndexDefinition[0], DbSpace.None,schemaName: mainTableDef.SchemaName);
            var schemaServices = dbContext.CreateSchemaServices();
            // Null comes back if either the backup or the main table is absent.
            if (!schemaServices.DoesTableExist(backupTabledefinition)
                || !schemaServices.DoesTableExist(mainTableDef))
            {
                return null;
            }
            // The constructor may still throw when the names or columns disagree.
            return new DroppableDataObject(dbContext, mainTableDef, backupTableName);
        }

        [Obsolete("Use CreateObject(DatabaseContext, string)")]
        public static DroppableDataObject CreateObject(string dataSourceName, string backupTableName)
        {
            return CreateObject(new DatabaseContext(dataSourceName), backupTableName);
        }

        // this signiture isn't ambiguous because of the object context, but it is becasue the object name can interpreted as TableDefinition
#pragma warning disable RCS1163
        [Obsolete("Use CreateObject(DatabaseContext, string, string)")]
        public static DroppableDataObject CreateObject(DatabaseContext dbContext, string backupTableName)
#pragma warning restore RCS1163
        {
            // The schema is fixed to "dranerel" for this overload.
            return CreateObject(dbContext, "dranerel", backupTableName);
        }

        /// <summary>
        /// Uses one column-less definition for both roles, so MainTable and BackupTable name the
        /// same table and the structural check never runs. For example, (ctx, "S", "T_BAK") yields
        /// a MainTable of T_BAK in schema S.
        /// </summary>
        public static DroppableDataObject CreateObject(DatabaseContext dbContext, string schemaName, string backupTableName)
        {
            Guard.VerifyArgumentNotNull(dbContext, nameof(dbContext));
            DroppableDataObject ddo = null;
            var backupTabledefinition = new TableDefinition(backupTableName, new ColumnDefinition[0], new IndexDefinition[0], DbSpace.None, schemaName: schemaName);
            if (dbContext.CreateSchemaServices().DoesTableExist(backupTabledefinition))
            {
                ddo = new DroppableDataObject(dbContext, backupTabledefinition, backupTableName);
            }
            // Null when the backup table is not found in the given schema.
            return ddo;
        }

        /// <summary>
        /// Internal accessors expose the pair to the rest of the assembly; nothing in this class
        /// changes either field after construction.
        /// </summary>
        internal TableDefinition MainTable
        {
            get
            {
                return _mainDataObject;
            }
        }
        
        internal string BackupTable
        {
            get
            {
                return _backupDataObject;
            }
        }
    }
}
#pragma warning restore CS0618 // Type or member is obsolete
