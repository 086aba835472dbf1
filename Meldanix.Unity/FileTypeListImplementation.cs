/*
 * Serves file types through the FileTypeList members, fetching them from the core service only
 * when asked. Count, the indexer, CopyTo, enumeration and the fallback in Contains all go through
 * GetFileTypeList, so the first of these calls fetches the whole list and hands it to
 * AddUserListToCache. Find by ID or name first asks the application for one cached item and, on a
 * miss, fetches only that item and caches it, without loading the full list.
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
	/// Internal class used to lazily lookup FileType objects
	/// </summary>
	internal class FileTypeListImplementation : FileTypeList, IEnumerable
	{
		public override int Count
		{
			get { return this.GetFileTypeList().Count; }
		}

		public override FileType this[int index]
		{
			get { return this.GetFileTypeList()[index]; }
		}

		internal FileTypeListImplementation(Application application)
			: base(application) { }

		public override Boolean Contains(FileType item)
		{
			FileType cachedItem;
			// A null item skips the cached-item check and goes straight to the full-list search.
			// When an item with the same ID is cached, the default equality comparison against it
			// is the answer and the full list is not loaded.
			if (item != null && this._application.TryGetUserItem(item.ID, out cachedItem))
			{
				return EqualityComparer<FileType>.Default.Equals(item, cachedItem);
			}
			return this.GetFileTypeList().Contains(item);
		}

		public override void CopyTo(FileType[] array, int arrayIndex)
		{
			if (array == null)
				throw new ArgumentNullException("array");
			if (arrayIndex < 0)
				throw new ArgumentOutOfRangeException("arrayIndex");
			// An index equal to array.Length passes these checks; whether the elements fit is left
			// to the list's own CopyTo.
			if (arrayIndex > array.Length)
				throw new ArgumentException("arrayIndex");

			this.GetFileTypeList().CopyTo(array, arrayIndex);
		}

		public override FileType Find(long id)
		{
			// IDs of zero or below return null with no cache or service lookup.
			if (id <= 0)
			{
				return null;
			}

			FileType fileType;
			if (!this._application.TryGetUserItem(id, out fileType))
			{
				ICoreServiceAccess serviceAccess = this._application.CoreContext.CoreServiceAccess;
				// For ID 42 the service gets the list {42} and no names, and the returned list is
				// searched for 42; a null reply or no match leaves fileType null.
				fileType = serviceAccess.GetFileTypesByIdsOrNames(new List<long> { id }, null)
					?.Find(id);
				this._application.AddItemToCache(fileType);
			}

			return fileType;
		}

		public override FileType Find(string name)
		{
			// A null or empty name returns null without a lookup.
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}

			FileType fileType;
			if (!this._application.TryGetUserItem(name, out fileType))
			{
				ICoreServiceAccess serviceAccess = this._application.CoreContext.CoreServiceAccess;
				fileType = serviceAccess.GetFileTypesByIdsOrNames(null, new List<string> { name })
					?.Find(name);
				this._application.AddItemToCache(fileType);
			}

			return fileType;
		}

		public override IEnumerator<FileType> GetEnumerator()
		{
			return this.GetFileTypeList().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		private IList<FileType> GetFileTypeList()
		{
			IList<FileType> fileTypeList;
			// The full list is fetched at most once per cache entry; later calls reuse what
			// TryGetUserList returns.
			if (!this._application.TryGetUserList<FileType>(out fileTypeList))
			{
				fileTypeList = this._application.CoreContext.CoreServiceAccess.GetFileTypes();
				this._application.AddUserListToCache(fileTypeList);
			}

			return fileTypeList;
		}
	}
}
