/*
 * Reads every configured source value of one value definition and wraps each in
 * SourceValueMetadata. MigrationItemType.Unknown means a global value, read once against
 * DatabaseRow.Empty; any other type is resolved to a type definition whose base table is scanned
 * row by row. Rows the type definition does not recognise, and rows whose ValueWrapper is not
 * configured, are dropped. Each kept row is tagged with its max-num key value as id and the type's
 * display name for it.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Models;
using Meldanix.ChangeControl.Shared.Import;
using Meldanix.ChangeControl.Shared.Tags;
using Meldanix.ChangeControl.Shared.TypeDefinitionHelpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using Meldanix.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue
{
    /// <summary>
    /// Loads SourceValues from the database.
    /// </summary>
    public class SourceValueLoader
    {
        private IEnvironmentValueReader _dbReader { get; }
        private ITypeDefinitionIndex _typeIndex { get; }

        public SourceValueLoader(IEnvironmentValueReader dbReader, ITypeDefinitionIndex index)
        {
            _dbReader = dbReader;
            _typeIndex = index;
        }

        /// <summary>
        /// Loads all source values for the given value definition and stores it in the returned object.
        /// </summary>
        public IEnumerable<SourceValueMetadata> GetSourceValues(IValueDefinition def, MigrationItemType configType)
        {
            if (configType == Meldanix.Common.Core.ChangeControl.MigrationItemType.Unknown)
            {
                var value = def.GetSourceValue(configType, DatabaseRow.Empty, _dbReader);
                if (value.IsConfiguredForValue)
                {
                    return EnumerableUtils.AsEnumerable(SourceValueMetadata.CreateForGlobalItem(def.TypeId, def.FriendlyDefinitionName, value, def.ValueRestrictions));
                }
                else
                {
                    // An unset global value yields an empty sequence rather than an entry holding
                    // an empty string.
                    return Enumerable.Empty<SourceValueMetadata>();
                }
            }
            else
            {
                return GetInstancedSourceValues(def, configType);
            }
        }

        private IEnumerable<SourceValueMetadata> GetInstancedSourceValues(IValueDefinition def, MigrationItemType configType)
        {
            var results = new List<SourceValueMetadata>();

            // Throws when configType has no type definition in the index, so a definition tied to
            // an unindexed type fails here instead of returning nothing.
            if (!_typeIndex.TryGetTypeDefinitionForEnum(configType, out var typeDef))
            {
                throw new InvalidOperationException($"Type Definition does not exist for {configType}");
            }
            var tableName = typeDef.GetBaseTable().Name;
            // Resolved before any rows are read, so a table with no usable key column throws
            // before data is loaded.
            var keyColumn = GetMaxNumKeyColumn(tableName);
            // Loads every row of the base table; all filtering happens in memory below.
            var rows = _dbReader.GetRowsFromTable(tableName);

            // For three rows where one is rejected by the type check and one has no configured
            // value, results ends with one entry.
            foreach (var row in rows)
            {
                //Scrub out system created rows
                if (typeDef.IsDataObjectOfThisType(row.ToGenericDataObject(), EmptyPackageQuery.Instance))
                {
                    var value = def.GetSourceValue(configType, row, _dbReader);
                    if (value.IsConfiguredForValue)
                    {
                        var id = row.GetColumnAsLong(keyColumn);
                        var instance = GetTypeInstance(row, typeDef);
                        var name = typeDef.GetInstanceName(instance).Display;
                        var sourceData = SourceValueMetadata.CreateForConfigType(def.TypeId, def.FriendlyDefinitionName, configType, id, name, value, def.ValueRestrictions);
                        results.Add(sourceData);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Wraps the row in a PackageRow with no loose files so the type definition can treat it as
        /// an instance when building its display name.
        /// </summary>
        private TypeInstance GetTypeInstance(DatabaseRow row, IETypeDefinitionBase typeDef)
        {
            return new TypeInstance(new PackageRow(row.ToGenericDataObject(), Enumerable.Empty<LooseFileDefinition>()), typeDef);
        }

        private string GetMaxNumKeyColumn(string tableName)
        {
            var tableDef = TableDefinitionManager.GetTableDefinition(tableName, false);
            // Prefers the single primary column with MaxNumKey above zero; SingleOrDefault throws
            // if two primary columns qualify.
            var maxNumKey = tableDef.GetPrimaryColumnDefs().Where(colDef => colDef.MaxNumKey > 0).SingleOrDefault();
            if (maxNumKey != null)
            {
                return maxNumKey.ColumnName;
            }
            
            // Falls back to the table's tag when the table definition marks no such column; with
            // neither source, the method throws.
            if (TableTagManager.TryGetTagsForTable(tableName, out TableTag tableTag))
            {
                if (tableTag.TryGetMaxNumKeyColumn(out DatabaseColumn maxNumKeyCol))
                {
                    return maxNumKeyCol.Name;
                }
            }
            throw new InvalidOperationException($"Table does not have a valid key column: {tableName}");
        }
    }
}
