/*
 * Presents the full-text catalogs from the WorkView service as a list that loads on first use
 * through the Application cache. Count, the indexer, Contains, CopyTo and enumeration all go
 * through getFullTextCatalogs, which tries TryGetUserList and calls GetCatalogs only on a miss.
 * The two Find overloads skip the full list: each tries TryGetUserItem and, on a miss, requests
 * that one catalog from the service and hands the result to AddItemToCache.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Meldanix.Unity.Extensions;
using Meldanix.Unity.WorkView.Services;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// A wrapper around an IList&lt;FullTextCatalog&gt; returned from the service layer.
	/// </summary>
	internal class FullTextCatalogListImplementation : FullTextCatalogList, IEnumerable
	{
		public FullTextCatalogListImplementation(Meldanix.Unity.Application application)
			: base(application)
		{
		}

		public override int Count
		{
			get { return getFullTextCatalogs().Count; }
		}

		public override FullTextCatalog this[int index]
		{
			get
			{
				// Only negative indexes are rejected here; an index at or past Count is left to
				// the loaded list's own indexer.
				if (index < 0) throw new ArgumentOutOfRangeException("index");
				return getFullTextCatalogs()[index];
			}
		}

		public override bool Contains(FullTextCatalog item)
		{
			if (item == null) return false;

			FullTextCatalog cachedEntity;
			// When a cached entity with this ID exists, the answer is decided by the default
			// equality comparer against it, and the list is never loaded.
			if (Application.TryGetUserItem(item.ID, out cachedEntity))
				return EqualityComparer<FullTextCatalog>.Default.Equals(item, cachedEntity);

			return getFullTextCatalogs().Contains(item);
		}

		public override void CopyTo(FullTextCatalog[] array, int arrayIndex)
		{
			if (array == null) throw new ArgumentNullException("array");
			if (arrayIndex < 0) throw new ArgumentOutOfRangeException("arrayIndex");
			// An arrayIndex equal to array.Length, such as 3 for a three-slot array, passes these
			// checks; whether the catalogs fit is left to the list's CopyTo.
			if (arrayIndex > array.Length) throw new ArgumentException("arrayIndex");

			getFullTextCatalogs().CopyTo(array, arrayIndex);
		}

		public override FullTextCatalog Find(long id)
		{
			FullTextCatalog entity = null;
			if (!Application.TryGetUserItem(id, out entity))
			{
				entity = Application.CoreContext.WorkViewServiceAccess.GetFullTextCatalogsByIdsOrNames(new List<long> { id }, null)?.Find(id);
				Application.AddItemToCache(entity);
			}

			return entity;
		}

		public override FullTextCatalog Find(string name)
		{
			if (String.IsNullOrEmpty(name)) return null;

			FullTextCatalog entity = null;
			if (!Application.TryGetUserItem(name, out entity))
			{
				entity = Application.CoreContext.WorkViewServiceAccess.GetFullTextCatalogsByIdsOrNames(null, new List<string> { name })?.Find(name);
				Application.AddItemToCache(entity);
			}

			return entity;
		}

		public override IEnumerator<FullTextCatalog> GetEnumerator()
		{
			return getFullTextCatalogs().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Retrieves all <see cref="FullTextCatalog"/> from the service layer if it has not
		/// already done so.
		/// </summary>
		/// <returns>the <see cref="FullTextCatalog"/>s</returns>
		private IList<FullTextCatalog> getFullTextCatalogs()
		{
			IList<FullTextCatalog> entities;

			// Every list-style member comes through here, so any of them can trigger the full
			// service fetch when TryGetUserList misses.
			if (!Application.TryGetUserList(out entities))
			{
				entities = Application.CoreContext.WorkViewServiceAccess.GetCatalogs();
				Application.AddUserListToCache(entities);
			}

			return entities;
		}
	}
}
