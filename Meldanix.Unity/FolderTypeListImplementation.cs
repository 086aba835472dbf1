/*
 * Serves folder types through the FolderTypeList members, loading them from the folder service
 * only when needed. Count, the indexer, CopyTo, enumeration and the fallback in Contains all read
 * through GetFolderTypeList, so the first such call fetches every folder type and passes the list
 * to AddUserListToCache. Find by ID or by name checks the application's single-item cache first
 * and, on a miss, asks the service for just that one folder type, then caches whatever comes back,
 * null included. FolderManagement.FolderTypes creates one instance of this class and keeps it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Unity.Extensions;
using Meldanix.Unity.Services;
namespace Meldanix.Unity
{
	/// <summary>
	/// Internal class used to lazily lookup FolderType objects
	/// </summary>
	internal sealed class FolderTypeListImplementation : FolderTypeList, IEnumerable
	{
		public override int Count => this.GetFolderTypeList().Count;

		public override FolderType this[int index] => this.GetFolderTypeList()[index];

		internal FolderTypeListImplementation(Application application)
			: base(application) { }

		public override Boolean Contains(FolderType item)
		{
			// A null item is reported as not contained, and no list is loaded.
			if (item == null)
			{
				return false;
			}

			FolderType cachedItem;
			// A cached item with the same ID settles the answer by default equality, so the full
			// list is skipped.
			if (this.Application.TryGetUserItem(item.ID, out cachedItem))
			{
				return EqualityComparer<FolderType>.Default.Equals(item, cachedItem);
			}
			return this.GetFolderTypeList().Contains(item);
		}

		public override void CopyTo(FolderType[] array, int arrayIndex)
		{
			if (array == null)
				throw new ArgumentNullException("array");
			if (arrayIndex < 0)
				throw new ArgumentOutOfRangeException("arrayIndex");
			// arrayIndex equal to array.Length is accepted here; room for the elements is checked
			// by the list's CopyTo.
			if (arrayIndex > array.Length)
				throw new ArgumentException("arrayIndex");

			this.GetFolderTypeList().CopyTo(array, arrayIndex);
		}

		public override FolderType Find(long id)
		{
			// Zero and negative IDs return null without touching the cache or the service.
			if (id <= 0)
			{
				return null;
			}

			FolderType folderType;
			if (!this.Application.TryGetUserItem(id, out folderType))
			{
				IFolderServiceAccess serviceAccess = this.Application.CoreContext.FolderServiceAccess;
				// For ID 7 the request carries the list {7} and no names, and the reply is
				// searched for 7; a null reply yields null.
				folderType = serviceAccess.GetFolderTypesByIdsOrNames(new List<long> { id }, null)
					?.Find(id);
				this.Application.AddItemToCache(folderType);
			}

			return folderType;
		}

		public override FolderType Find(string name)
		{
			// A null or empty name returns null before any lookup.
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}

			FolderType folderType;
			if (!this.Application.TryGetUserItem(name, out folderType))
			{
				IFolderServiceAccess serviceAccess = this.Application.CoreContext.FolderServiceAccess;
				folderType = serviceAccess.GetFolderTypesByIdsOrNames(null, new List<string> { name })?.Find(name);
				this.Application.AddItemToCache(folderType);
			}

			return folderType;
		}

		public override IEnumerator<FolderType> GetEnumerator()
		{
			return this.GetFolderTypeList().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		private IList<FolderType> GetFolderTypeList()
		{
			IList<FolderType> folderTypeList;
			// The FolderType type argument is inferred from the out variable.
			if (!this.Application.TryGetUserList(out folderTypeList))
			{
				folderTypeList = this.Application.CoreContext.FolderServiceAccess.GetFolderTypes();
				this.Application.AddUserListToCache(folderTypeList);
			}

			return folderTypeList;
		}
	}
}
