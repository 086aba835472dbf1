/*
 * Indexes the type definitions from a provider, building every map in the constructor except the
 * type-to-base-table map, which is built lazily on first use. It maps base table names to type
 * IDs, associated table names to type IDs, and type IDs to definitions. A row is resolved by
 * asking each definition whose base table matches whether the row belongs to it; TryGetTypeForRow
 * then falls back to associated tables and accepts them only when exactly one type claims the
 * table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
	public class StatelessTypeDefinitionIndex : ITypeDefinitionIndex
	{
		private Dictionary<MigrationItemType, IETypeDefinitionBase> _enumToDefinition =
			new Dictionary<MigrationItemType, IETypeDefinitionBase>();
		/// <summary>
		/// Several types may share one associated table; a missing table name gives an empty group,
		/// not an error.
		/// </summary>
		private ILookup<string, MigrationItemType> _associatedToEnum;
		private ILookup<string, MigrationItemType> _baseToEnum;
		private Lazy<IDictionary<MigrationItemType, string>> _enumToBase;

		public StatelessTypeDefinitionIndex(ITypeDefinitionProvider defProvider)
		{
			AllTypeDefinitions = defProvider.GetAllTypeDefinitions();
			_baseToEnum = GenerateBaseToEnumMap(AllTypeDefinitions);
			_associatedToEnum = GenerateAssociatedToEnumMap(AllTypeDefinitions);
			// Built on the first GetBaseTable call, from the base-table lookup.
			_enumToBase = new Lazy<IDictionary<MigrationItemType, string>>(GenerateEnumMap);

			// ToDictionary throws on a duplicate key, so every definition must report a distinct
			// type ID.
			_enumToDefinition = AllTypeDefinitions.ToDictionary(def => def.GetTypeID());
		}

		public IEnumerable<IETypeDefinitionBase> AllTypeDefinitions { get; private set; }

		private static ILookup<string, MigrationItemType> GenerateAssociatedToEnumMap(IEnumerable<IETypeDefinitionBase> typeDefinitions)
		{
			return typeDefinitions.SelectMany(def => def.AssociatedTables, (def, table) => Tuple.Create(def.GetTypeID(), table)).ToLookup(pair => pair.Item2,
				pair => pair.Item1);
		}

		private static ILookup<string, MigrationItemType> GenerateBaseToEnumMap(
			IEnumerable<IETypeDefinitionBase> typeDefinitions)
		{
			return typeDefinitions.ToLookup(typeDef => typeDef.GetBaseTable().Name, typeDef => typeDef.GetTypeID());
		}

		private IDictionary<MigrationItemType, string> GenerateEnumMap()
		{
			// Flattens each base-table group into one entry per type; every type has exactly one
			// base table, so each type ID appears once.
			return _baseToEnum.SelectMany(pair => pair, (pair, type) => new { type, pair }).ToDictionary(pair => pair.type, pair => pair.pair.Key);
		}

		public IEnumerable<IETypeDefinitionBase> GetBaseTypesForAssociatedTable(string tableName)
		{
			// An unknown table name yields an empty sequence, since a lookup returns an empty
			// group for a missing key.
			return _associatedToEnum[tableName].SelectMany(baseType => _enumToDefinition.GetValue(baseType),
				(baseType, typeDefinition) => typeDefinition);
		}

		public IEnumerable<IETypeDefinitionBase> GetTypeDefinitionsForBaseTable(string tableName)
		{
			foreach (MigrationItemType enumType in _baseToEnum[tableName])
			{
				// Every ID in the lookup came from the same definitions that fill the dictionary,
				// so the indexer finds each one.
				yield return _enumToDefinition[enumType];
			}
		}

		public bool TryGetTypeDefinitionForEnum(MigrationItemType type, out IETypeDefinitionBase baseType)
		{
			return _enumToDefinition.TryGetValue(type, out baseType);
		}

		public Maybe<IETypeDefinitionBase> GetTypeDefinition(MigrationItemType typeID)
		{
			return _enumToDefinition.GetValue(typeID);
		}

		public string GetBaseTable(MigrationItemType type)
		{
			string baseTable;
			if (!_enumToBase.Value.TryGetValue(type, out baseTable))
			{
				// Throws instead of returning null when the type has no entry in the map.
				throw new ArgumentException($"No base table available for type: {type}");
			}
			return baseTable;
		}

		public Maybe<IETypeDefinitionBase> GetTypeDefinitionForBase(IReadOnlyRow row,
			IPackageRowQuery packageQuery)
		{
			// Turns the try pattern into a Maybe that has a value only when a base type matched.
			return MaybeExtensions.TryExecute<IETypeDefinitionBase>((out IETypeDefinitionBase result) => TryGetTypeForBaseRow(row, packageQuery, out result));
		}

		public bool TryGetTypeForBaseRow(IReadOnlyRow row, IPackageRowQuery packageQuery,
			out IETypeDefinitionBase baseType)
		{
			baseType = GetTypeForBaseRow(row, packageQuery);
			return baseType != null;
		}

		public bool TryGetTypeForRow(IReadOnlyRow row, IPackageRowQuery packageQuery, out IETypeDefinitionBase type)
		{
			IETypeDefinitionBase baseType = GetTypeForBaseRow(row, packageQuery);
			if (baseType != null)
			{
				type = baseType;
				return true;
			}

			// Fallback for rows whose table is not a base table, or whose data no base type
			// claimed.
			List<IETypeDefinitionBase> possibilities =
				_associatedToEnum[row.TableName].SelectMany(e => _enumToDefinition.GetValue(e), (e, def) => def).ToList();

			// Ambiguity counts as failure: if a table is associated with two types, the count is 2
			// and this returns false with a null type.
			if (possibilities.Count == 1)
			{
				type = possibilities.Single();
				return true;
			}

			type = null;
			return false;
		}

		private IETypeDefinitionBase GetTypeForBaseRow(IReadOnlyRow row, IPackageRowQuery packageQuery)
		{
			// Groups keep provider order, so the first matching definition wins; a table with no
			// base types returns null.
			foreach (MigrationItemType typeId in _baseToEnum[row.TableName])
			{
				IETypeDefinitionBase typeDef = _enumToDefinition[typeId];
				if (typeDef.IsDataObjectOfThisType(row, packageQuery))
				{
					return typeDef;
				}
			}

			return null;
		}

		public bool IsBaseType(string tableName)
		{
			return _baseToEnum.Contains(tableName);
		}

		public bool IsAssociatedWithType(string baseTable, string potentialAssociatedTable)
		{
			// Checks every definition for the base table and is true if any accepts the table; an
			// unknown base table gives false.
			bool result = false;
			foreach (IETypeDefinitionBase typeDefinition in GetTypeDefinitionsForBaseTable(baseTable))
			{
				if (typeDefinition.IsAssociatedTable(potentialAssociatedTable))
				{
					result = true;
				}
			}

			return result;
		}
	}
}
