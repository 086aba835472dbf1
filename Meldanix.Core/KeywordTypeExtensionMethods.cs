/*
 * Builds database table names, key group column names and cached table definitions for keyword
 * types, keysets and keyword record types. Each Get...TableDefinition method reads one cache entry
 * per data source, which holds one ID-keyed map per kind of definition. The first request for a
 * given kind and ID runs the dyn_ builder, and later requests reuse the stored definition.
 */
namespace Meldanix.Core
{
	using System;
	using Meldanix.Common.Core.Keywords;
	using System.Collections.Concurrent;

	using Meldanix.Data.DynamicQuery;
	using Meldanix.Keywords;
	using FenteLor;
	using Meldanix.Types;
	using Meldanix.Core.Data;

	/// <summary>
	/// Extension methods for the type KeywordType.
	/// </summary>
	public static class KeywordTypeExtensionMethods
	{
		/// <summary>
		/// Keyword set value and currency types use the char table prefix; every other nonzero data
		/// type uses the non-char prefix. The ID is appended to that prefix. The char check runs
		/// first, so a data type of 0 reaches the exception only after failing it.
		/// </summary>
		internal static string GetDataTableName(this KeywordType keywordType, Keywords.KeyQueryType qryType)
		{
			if (keywordType.DataType == Keywords.KeywordDataType.KeywordSetValue || keywordType.DataType == Keywords.KeywordDataType.Currency)
			{
				return KeywordDataAccess.GetKeyQueryPrefix(qryType, KeyQueryPrefix.CharTable) +
				       keywordType.ID;
			}
			else if (keywordType.DataType == 0)
			{
				throw new InvalidOperationException("The keyword type does not have a data type set.");
			}
			else
			{
				return KeywordDataAccess.GetKeyQueryPrefix(qryType, KeyQueryPrefix.NonCharTable) + keywordType.ID;
			}
		}

		/// <summary>
		/// A keyword set value or user defined date type with ID 12 gives "kgcs12", and any other
		/// type with ID 12 gives "kg12". A data type of 0 is not rejected here and falls to "kg".
		/// </summary>
		internal static string GetKeyGroupSelectColumnName(this KeywordType keywordType)
		{
			if (keywordType.DataType == KeywordDataType.KeywordSetValue || keywordType.DataType == KeywordDataType.UserDefinedDate)
			{
				return "kgcs" + keywordType.ID;
			}
			else
			{
				return "kg" + keywordType.ID;
			}
		}

		/// <summary>
		/// Keeps each kind of definition in its own map, so a keyset and a keyword type with the
		/// same ID never share a cached definition.
		/// </summary>
		private enum MapKeys
		{
			DualTableKeyword,
			DocumentKeyword,
			Keyset,
			DocumentKeywordRecord,
			FolderKeywordRecord,
			FolderKeyword,
		}

		/// <summary>
		/// Maps an ID to the table definition built for it.
		/// </summary>
		private class TableDefinitionMap : ConcurrentDictionary<long, Meldanix.Data.TableDefinition> {}

		private class TableDefinitionMaps : ConcurrentDictionary<MapKeys, TableDefinitionMap>
		{
			/// <summary>
			/// Creates the inner map the first time a kind is requested.
			/// </summary>
			public TableDefinitionMap AccessMap(MapKeys key)
			{
				return GetOrAdd(key, (k) => new TableDefinitionMap());
			}
		}
		/// <summary>
		/// Only keyword set value and currency types get a dual table definition. For any other
		/// type the factory throws, so nothing is stored for that ID and every later call throws
		/// again.
		/// </summary>
		internal static Meldanix.Data.TableDefinition GetDualTableKeywordTableDefinition(this KeywordType keywordType)
		{
			// avoid recreating the table definition for the same keyword type
			return DataSource.GetCache(keywordType.DataSourceName)
				.GetOrAddItem(CacheKey.TableDefinitions, () => new TableDefinitionMaps())
				.AccessMap(MapKeys.DualTableKeyword).GetOrAdd(keywordType.ID,
				(long id) =>
				{
					if (keywordType.DataType == KeywordDataType.KeywordSetValue || keywordType.DataType == KeywordDataType.Currency)
					{
						return new dyn_keytable(keywordType).TableDefinition;
					}
					else
					{
						throw new InvalidOperationException("Invalid Keyword Type Data Type");
					}
				});
		}

		/// <summary>
		/// The definition is built from the keyset's keyword types at first request. After that the
		/// cached one is returned by ID even if those keyword types change.
		/// </summary>
		internal static Meldanix.Data.TableDefinition GetKeysetTableDefinition(this Keyset keyset)
		{
			return DataSource.GetCache(keyset.DataSourceName)
				.GetOrAddItem(CacheKey.TableDefinitions, () => new TableDefinitionMaps())
				.AccessMap(MapKeys.Keyset).GetOrAdd(keyset.ID,
				(long id) =>
				{
					return new dyn_autofillkeyset(keyset, keyset.KeywordTypes.ToArray()).TableDefinition;
				}
			);
		}

		/// <summary>
		/// Document record definitions and folder record definitions sit in separate maps, so one
		/// record type ID can have both.
		/// </summary>
		internal static Meldanix.Data.TableDefinition GetDocumentKeywordRecordTableDefinition(this Meldanix.Common.Core.Keywords.KeywordRecordType keywordRecordType)
		{
			return DataSource.GetCache(keywordRecordType.DataSourceName)
				.GetOrAddItem(CacheKey.TableDefinitions, () => new TableDefinitionMaps())
				.AccessMap(MapKeys.DocumentKeywordRecord).GetOrAdd(keywordRecordType.ID,
				(long id) =>
				{
					return new dyn_keygroup(keywordRecordType, keywordRecordType.KeywordTypes.ToArray()).TableDefinition;
				}
			);
		}

		/// <summary>
		/// Cached in the document keyword map, separate from the folder keyword map used below.
		/// </summary>
		internal static Meldanix.Data.TableDefinition GetDocumentKeywordTableDefinition(this KeywordType keywordType)
		{
			// avoid recreating the table definition for the same keyword type
			return DataSource.GetCache(keywordType.DataSourceName)
				.GetOrAddItem(CacheKey.TableDefinitions, () => new TableDefinitionMaps())
				.AccessMap(MapKeys.DocumentKeyword).GetOrAdd(keywordType.ID,
				(long id) => new dyn_keyitem(keywordType).TableDefinition);
		}

		internal static Meldanix.Data.TableDefinition GetFolderKeywordRecordTableDefinition(this Meldanix.Common.Core.Keywords.KeywordRecordType keywordRecordType)
		{
			return DataSource.GetCache(keywordRecordType.DataSourceName)
				.GetOrAddItem(CacheKey.TableDefinitions, () => new TableDefinitionMaps())
				.AccessMap(MapKeys.FolderKeywordRecord).GetOrAdd(keywordRecordType.ID,
				(long id) =>
				{
					return new dyn_foldergroup(keywordRecordType, keywordRecordType.KeywordTypes.ToArray()).TableDefinition;
				}
			);
		}

		internal static Meldanix.Data.TableDefinition GetFolderKeywordTableDefinition(this KeywordType keywordType)
		{
			// avoid recreating the table definition for the same keyword type
			return DataSource.GetCache(keywordType.DataSourceName)
				.GetOrAddItem(CacheKey.TableDefinitions, () => new TableDefinitionMaps())
				.AccessMap(MapKeys.FolderKeyword).GetOrAdd(keywordType.ID,
				(long id) => new dyn_folderkey(keywordType).TableDefinition);
		}
	}
}
