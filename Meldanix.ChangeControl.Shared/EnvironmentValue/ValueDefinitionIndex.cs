/*
 * Indexes a fixed set of value definitions by value type, by each migration item type they list,
 * and by the table name of their value locator. All maps are built once in the constructor from
 * one copied list, so later changes to the source sequence are not seen.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue
{
    public class ValueDefinitionIndex : IValueDefinitionIndex
    {
        private readonly List<IValueDefinition> _allDefinitions;
        private readonly Dictionary<EnvironmentValueType, IValueDefinition> _valueTypeToDefinition;
        private readonly ILookup<MigrationItemType, IValueDefinition> _migrationTypeToAllDefinitions;
        private readonly ILookup<string, IValueDefinition> _tableNameToDefinitions;

        public ValueDefinitionIndex(IEnumerable<IValueDefinition> allDefinitions)
        {
            _allDefinitions = allDefinitions.ToList();
            // ToDictionary throws ArgumentException if two definitions share a TypeId, so
            // duplicates fail at construction.
            _valueTypeToDefinition = _allDefinitions.ToDictionary(def => def.TypeId);
            _migrationTypeToAllDefinitions = GenerateMigrationTypeMap(_allDefinitions);
            _tableNameToDefinitions = GenerateTableMap(_allDefinitions);
        }

        private static ILookup<MigrationItemType, IValueDefinition> GenerateMigrationTypeMap(IEnumerable<IValueDefinition> valueDefs)
        {
            // A definition listing two configuration types appears under both keys; one listing
            // none appears under no key.
            return valueDefs.SelectMany(def => def.ConfigurationType, (def, migType) => (def, migType))
                    .ToLookup(pair => pair.migType, pair => pair.def);
        }

        private ILookup<string, IValueDefinition> GenerateTableMap(List<IValueDefinition> allDefinitions)
        {
            return allDefinitions.ToLookup(def => def.ValueLocator.TableName);
        }

        public IEnumerable<IValueDefinition> GetAllDefinitions()
        {
            return _allDefinitions.AsReadOnly();
        }

        public IValueDefinition GetDefinition(EnvironmentValueType valueDefinitionType)
        {
            // Throws KeyNotFoundException for an unknown type; TryGetDefinition avoids that.
            return _valueTypeToDefinition[valueDefinitionType];
        }

        public bool TryGetDefinition(EnvironmentValueType valueDefinitionType, out IValueDefinition def)
        {
            if (!_valueTypeToDefinition.TryGetValue(valueDefinitionType, out def))
            {
                def = null;
            }
            return def != null;
        }

        public IEnumerable<IValueDefinition> GetDefinitionsForItem(MigrationItemType configType)
        {
            if (_migrationTypeToAllDefinitions.Contains(configType))
            {
                return _migrationTypeToAllDefinitions[configType];
            }
            else
            {
                return Enumerable.Empty<IValueDefinition>();
            }
        }

        public bool TryGetDefinitionForTable(string tableName, out IEnumerable<IValueDefinition> defsForTable)
        {
            // Indexing an ILookup with an absent key returns an empty sequence, so an unknown
            // table gives false with an empty, non-null out value.
            defsForTable = _tableNameToDefinitions[tableName];
            return EnumerableUtils.HasItems(defsForTable);
        }

        public IEnumerable<MigrationItemType> GetMigrationItemsForDefinitions()
        {
            // Lookup keys are distinct, so each migration type with at least one definition is
            // listed once.
            return _migrationTypeToAllDefinitions.Select(pair => pair.Key);
        }
    }
}
