using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.DataProvider.DatabaseOperation;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// Turns one data object into compiled insert queries. Columns come from the object's column
    /// lookup when it supplies one, otherwise from mapping its fields.
    /// </summary>
    internal class InsertQuery
    {
        #region Private Fields

        private readonly DataObject _dataObject;

        #endregion // Private Fields

        #region Constructor

        internal InsertQuery(DataObject dataObject)
        {
            _dataObject = dataObject;
        }

        #endregion //Constructor

        #region Internal Methods

        internal CompiledQuery CompileInsert(
            IdentityProvider identityProvider,
            InsertQueryBuilder builder,
            bool overrideMaxnumkeys,
            string dataSourceName)
        {
            builder.SetTable(_dataObject.GetTableDefinition());

            List<DatabaseColumnValue> databaseColumnValues = null;
            Dictionary<string, DatabaseColumn> columnLookup = _dataObject.GetDatabaseColumnLookUp();
            // In the lookup path, identity columns are dropped, but SetIdentity is not called and
            // no maxnum key is assigned.
            if (columnLookup != null)
            {
                databaseColumnValues = new List<DatabaseColumnValue>();

                foreach (var pair in columnLookup)
                {
                    // Ignore identity columns
                    if (!identityProvider.IsIdentityColumn(pair.Value))
                    {
                        databaseColumnValues.Add(
                            DatabaseColumnValue.Create(pair.Value));
                    }
                }
            }
            else
            {
                // The first pass only finds the identity column. The second pass, below, collects
                // the values.
                IdentityColumnMapper identityColumnMapper = new IdentityColumnMapper(identityProvider);
                _dataObject.MapDataObject(identityColumnMapper);
                DatabaseColumn identityColumn = identityColumnMapper.GetIdentityColumn();

                // Need to call SetMaxnumKey if an identity column wasn't found
                // and we're not overriding maxnums
                if (identityColumn == null && !overrideMaxnumkeys)
                {
                    // This must run before the value mapping below, so the key it assigns is among
                    // the collected values.
                    _dataObject.SetMaxnumKey(dataSourceName);
                }
                else if (identityColumn != null)
                {
                    builder.SetIdentity(identityColumn);
                }

                // Passing the identity name, or null, keeps the identity column out of the value
                // list.
                InsertDatabaseValueMapper insertDatabaseValueMapper =
                    new InsertDatabaseValueMapper(identityColumn?.Name);
                _dataObject.MapDataObject(insertDatabaseValueMapper);

                databaseColumnValues = insertDatabaseValueMapper.GetValues();
            }

            // The same list supplies both the column names and the values, so their order always
            // matches.
            builder.SetColumns(databaseColumnValues);
            builder.AddValues(databaseColumnValues);

            return builder.Build();
        }

        /// <summary>
        /// The table, and the choice between lookup and mapping, come from this instance's data
        /// object, not from the items being inserted.
        /// </summary>
        internal IEnumerable<CompiledQuery> CompileBulkInsert(
            IEnumerable<DataObject> dataObjectsToInsert,
            IdentityProvider identityProvider,
            InsertQueryBuilder builder,
            bool overrideMaxnumkeys,
            string dataSourceName)
        {
            builder.SetTable(_dataObject.GetTableDefinition());

            Dictionary<string, DatabaseColumn> columnLookup = _dataObject.GetDatabaseColumnLookUp();
            if (columnLookup != null)
            {
                return buildBulkInsertFromDatabaseColumns(dataObjectsToInsert, identityProvider, builder);
            }
            else
            {
                return buildBulkInsert(
                    dataObjectsToInsert,
                    identityProvider,
                    builder,
                    overrideMaxnumkeys,
                    dataSourceName);
            }
        }

        #endregion // Internal Methods

        #region Private Methods

        /// <summary>
        /// The identity column is found once, from this instance's data object, and applied to
        /// every item. Items are expected to have the same columns.
        /// </summary>
        private IEnumerable<CompiledQuery> buildBulkInsert(
            IEnumerable<DataObject> dataObjectsToInsert,
            IdentityProvider identityProvider,
            InsertQueryBuilder builder,
            bool overrideMaxnumkeys,
            string dataSourceName)
        {
            bool columnsSet = false;
            IdentityColumnMapper identityColumnMapper = new IdentityColumnMapper(identityProvider);
            _dataObject.MapDataObject(identityColumnMapper);
            DatabaseColumn identityColumn = identityColumnMapper.GetIdentityColumn();
            if (identityColumn != null)
            {
                builder.SetIdentity(identityColumn);
            }
            InsertDatabaseValueMapper insertDatabaseValueMapper = new InsertDatabaseValueMapper(identityColumn?.Name);
            foreach (DataObject dataObject in dataObjectsToInsert)
            {
                // Need to call SetMaxnumKey if an identity column wasn't found
                // and we're not overriding maxnums
                if (identityColumn == null && !overrideMaxnumkeys)
                {
                    // Each item gets its own key before its values are collected.
                    dataObject.SetMaxnumKey(dataSourceName);
                }

                dataObject.MapDataObject(insertDatabaseValueMapper);

                List<DatabaseColumnValue> databaseColumnValues = insertDatabaseValueMapper.GetValues();
                // The column list comes from the first item only. Later items must map their
                // columns in the same order.
                if (!columnsSet)
                {
                    builder.SetColumns(databaseColumnValues);
                    columnsSet = true;
                }

                builder.AddValues(databaseColumnValues);

                // A fresh list is made here so the list just passed to AddValues is not changed by
                // the next item.
                insertDatabaseValueMapper.Reset();
            }

            // With an empty sequence, no columns or values are set before BuildBulk.
            return builder.BuildBulk();
        }

        /// <summary>
        /// The identity column is detected from the first item's lookup, and later items are
        /// filtered by that key, ignoring case. This path never assigns maxnum keys.
        /// </summary>
        private static IEnumerable<CompiledQuery> buildBulkInsertFromDatabaseColumns(
            IEnumerable<DataObject> dataObjectsToInsert,
            IdentityProvider identityProvider,
            InsertQueryBuilder builder)
        {
            bool columnsSet = false;
            string identityColumnName = null;
            foreach (DataObject dataObject in dataObjectsToInsert)
            {
                // Every item must return a non-null lookup, because foreach over null throws.
                Dictionary<string, DatabaseColumn> columnLookup = dataObject.GetDatabaseColumnLookUp();
                List<DatabaseColumnValue> columnValues = new List<DatabaseColumnValue>();
                // Since we're setting columns, get them from the first columnLookup
                if (!columnsSet)
                {
                    // Column order follows this dictionary's enumeration. Later rows are matched
                    // by position, so their lookups must list the same keys in the same order.
                    foreach (var pair in columnLookup)
                    {
                        if (identityProvider.IsIdentityColumn(pair.Value))
                        {
                            // If several columns count as identity, the last one seen is kept, and
                            // SetIdentity is called for each of them.
                            identityColumnName = pair.Key;
                            builder.SetIdentity(pair.Value);
                        }
                        else
                        {
                            columnValues.Add(
                                DatabaseColumnValue.Create(pair.Value));
                        }
                    }

                    builder.SetColumns(columnValues);
                    columnsSet = true;
                }
                else
                {
                    foreach (var pair in columnLookup)
                    {
                        // Ignore identity columns
                        if (identityColumnName == null
                            || identityColumnName != null
                            && !string.Equals(
                                pair.Key,
                                identityColumnName,
                                System.StringComparison.OrdinalIgnoreCase))
                        {
                            columnValues.Add(
                                DatabaseColumnValue.Create(pair.Value));
                        }
                    }
                }

                builder.AddValues(columnValues);
            }

            return builder.BuildBulk();
        }

        #endregion // Private Methods
    }
}
