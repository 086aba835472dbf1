/*
 * Reads, updates, inserts and deletes temporary cache rows and their items, opening a new data
 * operation for each call. Lookups by number use shared static queries whose single placeholder
 * takes the number passed in. An item can be removed either as a loaded object or by its ID alone.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Stores and retrieves temporary cache headers and their items by number.
	/// </summary>
	internal class TemporaryCacheDataAccess : DataAccessBase, ITemporaryCacheDataAccess
	{
		private string _dataSourceName;

		/// <summary>
		/// Static and shared by every instance, so each call supplies its own cache number for the
		/// one Value placeholder.
		/// </summary>
		private static IQuery _tempcacheQuery = Select.From<tempcache>().Where.Column((DatabaseColumn)tempcache.Columns.TEMPCACHENUM)
			.Equals.Value.EndQuery;

		private static IQuery _tempcacheitemQuery = Select.From<tempcacheitem>().Where.Column((DatabaseColumn)tempcacheitem.Columns.TEMPCACHEITEMNUM)
			.Equals.Value.EndQuery;

		private static IQuery _tempcacheitemAllQuery = Select.From<tempcacheitem>().EndQuery;

		private static IModifierQuery<tempcacheitem> _deleteTempCacheItem = Meldanix.Data.Delete<tempcacheitem>.Where.Column((DatabaseColumn)tempcacheitem.Columns.TEMPCACHEITEMNUM)
			.Equals.Value.EndQuery;

		public TemporaryCacheDataAccess(string datasourcename)
			: base(datasourcename)
		{
			_dataSourceName = datasourcename;
		}

		public TemporaryCache GetTemporaryCache(long cachenum)
		{
			return StaticQueryExt.ExecuteAs<TemporaryCache>(_tempcacheQuery, NewDataOperation(), new object[1] { cachenum });
		}

		public TemporaryCacheItemList GetAllTemporaryItems()
		{
			// There is no filter, so every item row is returned; the parameter array is empty
			// because the query has no placeholders.
			return StaticQueryExt.ExecuteListAs<TemporaryCacheItemList>(_tempcacheitemAllQuery, NewDataOperation(), new object[0]);
		}

		public bool UpdateTemporaryCache(TemporaryCache cache)
		{
			// Returns true only when at least one row changed; a cache with no stored row gives
			// false and is not inserted.
			return NewDataOperation().Update(cache) > 0;
		}

		public bool InsertTemporaryItem(TemporaryCacheItem item)
		{
			return NewDataOperation().Insert(item);
		}

		public TemporaryCacheItem GetTemporaryCacheItem(long itemID)
		{
			return StaticQueryExt.ExecuteAs<TemporaryCacheItem>(_tempcacheitemQuery, NewDataOperation(), new object[1] { itemID });
		}

		public bool RemoveTemporaryCacheItem(TemporaryCacheItem item)
		{
			return NewDataOperation().Delete(item);
		}

		/// <summary>
		/// Deletes by ID without loading the item first. Returns false when no row matched.
		/// </summary>
		public bool RemoveTemporaryCacheItem(long itemID)
		{
			return StaticQueryExt.Execute((IModifierQuery)_deleteTempCacheItem, NewDataOperation(), new object[1] { itemID }) > 0;
		}
	}
}
