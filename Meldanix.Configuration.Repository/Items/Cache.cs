/*
 * Binds cache rows to the Cache repository item type. It gives the generic base the CACHENUM and
 * CACHENAME columns plus static delegates that read and write cachenum and cachename.
 */
using System;

using Meldanix.Common.Core.Repository;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemType.Cache)]
	public class Cache : GenericRepositoryItem<cache>
	{
		/// <summary>
		/// Because these delegates are static, all Cache instances share one delegate per field.
		/// </summary>
		private static readonly Func<cache, long> fnGetID = o => o.cachenum;
		private static readonly Action<cache, long> fnSetID = (o, v) => o.cachenum = v;
		private static readonly Func<cache, string> fnGetName = o => o.cachename;
		private static readonly Action<cache, string> fnSetName = (o, v) => o.cachename = v;

		public Cache(Repository repository, RepositoryItemType repositoryItemType, RepositoryItemData itemData)
			: base(repository, repositoryItemType, itemData, cache.Columns.CACHENUM, cache.Columns.CACHENAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}
	}
}
