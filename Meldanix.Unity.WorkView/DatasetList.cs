using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Unity;
using Meldanix.Unity.WorkView;
using Meldanix.Unity.Extensions;
using System.Linq;
using Meldanix.Unity.WorkView.Services;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Internal base class for <see cref="DatasetListImplementation" /> that is exposed by casting. Contains all non-implementation
	/// dependent functionality as virtual members to be implemented by subclasses.
	/// </summary>
	public class DatasetList : NameOnlySearchableIndexedList<Dataset>
	{
		internal Meldanix.Unity.Application Application;

		/// <summary>
		/// Creates a new instance of the DatasetList class.
		/// </summary>
		internal DatasetList()
		{
		}

		/// <summary>
		/// Creates a new instance of the DatasetList class with a specified application.
		/// </summary>
		internal DatasetList(Meldanix.Unity.Application application)
		{
			this.Application = application;
		}
	}

	/// <summary>
	/// Every member goes through the application's user cache and loads from the service on the
	/// first miss, so results reflect that cache, not a fixed snapshot.
	/// </summary>
	internal class DatasetListImplementation : DatasetList, IEnumerable
	{
		/// <summary>
		/// Creates a new instance of the DatasetList class.
		/// </summary>
		public DatasetListImplementation(Meldanix.Unity.Application application)
			: base(application)
		{
		}

		/// <summary>
		/// Gets a count of the elements in the <see cref="Dataset"/> list.
		/// </summary>
		public override int Count
		{
			get
			{
				return this.GetDatasets().Count;
			}
		}

		/// <summary>
		/// Returns the element at the given index.
		/// </summary>
		/// <param name="index">The index of the item to return.</param>
		/// <returns>The item at the given index.</returns>
		public override Dataset this[int index]
		{
			get
			{
				// Only negative indexes are rejected here. An index past the end is left to the
				// underlying list.
				if( index < 0 )
				{
					throw new System.ArgumentOutOfRangeException("index");
				}

				return this.GetDatasets()[index];
			}
		}

		/// <summary>
		/// Determines whether a specific <see cref="Dataset"/> exists in the list.
		/// </summary>
		/// <returns><code>true</code> if the Dataset exists in the list; otherwise <code>false</code>.</returns>
		public override bool Contains(Dataset item)
		{
			if( item == null )
			{
				return false;
			}

			Dataset wvItem;
			// When the ID is cached, the answer comes from Equals against the cached item alone,
			// not from the full list.
			if( Application.TryGetUserItem<Dataset>(item.ID, out wvItem) )
			{
				return Equals(item, wvItem);
			}

			return this.GetDatasets().Contains(item);
		}

		/// <summary>
		/// Copies all of the Datasets in this <see cref="DatasetList"/> to a one-dimensional array.
		/// </summary>
		public override void CopyTo(Dataset[] array, int arrayIndex)
		{
			if( array == null )
			{
				throw new System.ArgumentNullException("array");
			}
			if( arrayIndex < 0 )
			{
				throw new System.ArgumentOutOfRangeException("arrayIndex");
			}
			// arrayIndex equal to array.Length passes; whether the datasets fit is left to the
			// list's CopyTo.
			if( arrayIndex > array.Length )
			{
				throw new System.ArgumentException("arrayIndex");
			}

			this.GetDatasets().CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Retrieves a Dataset with the given ID in the list.
		/// </summary>
		/// <returns>The Dataset with the given ID in the list.</returns>
		internal override Dataset Find(long id)
		{
			Dataset item = null;
			// On a miss, only the single requested ID is fetched from the server.
			if (!Application.TryGetUserItem(id, out item))
			{
				var svc = this.Application.CoreContext.WorkViewServiceAccess;
				var ds = svc.GetDataSetsByIdsOrNames(new List<long>(new[] { id }), null);
				item = ds?.Find(id);
				// item can be null here when the server does not know the ID; it is still passed
				// to the cache.
				Application.AddItemToCache(item);
			}

			return item;
		}

		/// <summary>
		/// Retrieves a Dataset with the given name in the list.
		/// </summary>
		/// <param name="name">The name of the Dataset to find.</param>
		/// <returns>The Dataset with the given name in the list.</returns>
		public override Dataset Find(string name)
		{
			// Null or empty names return null without calling the server.
			if (string.IsNullOrEmpty(name))
				return null;

			Dataset item = null;
			if(!Application.TryGetUserItem(name, out item))
			{
				var svc = this.Application.CoreContext.WorkViewServiceAccess;
				var ds = svc.GetDataSetsByIdsOrNames(null, new List<string>(new[] { name }));
				item = ds?.Find(name);
				Application.AddItemToCache(item);
			}
			
			return item;
		}

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>An enumerator that can be used to iterate through the collection.</returns>
		public override IEnumerator<Dataset> GetEnumerator()
		{
			return this.GetDatasets().GetEnumerator();
		}

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>An enumerator that can be used to iterate through the collection.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		private IList<Dataset> GetDatasets()
		{
			IList<Dataset> datasets;
			// The full list is fetched once and cached per user; later calls reuse it until the
			// cache is replaced.
			if(!this.Application.TryGetUserList(out datasets))
			{
				datasets = this.Application.CoreContext.WorkViewServiceAccess.GetDataSets();
				this.Application.AddUserListToCache(datasets);
			}
			return datasets;
		}
	}
}
