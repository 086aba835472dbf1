using System.Collections.Generic;
using System.Threading;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository
{
	/// <summary>
	/// Blocking adapter over RelationshipManager: each member runs the matching asynchronous
	/// operation to completion and returns its result, so callers of IRelationshipManager need no
	/// async code. Results and behavior on missing items come from the base operations unchanged.
	/// </summary>
	internal class RelationshipManagerShim : RelationshipManager, IRelationshipManager
	{
		/// <summary>
		/// Every call goes through the base class against this repository, so the shim keeps no
		/// state of its own.
		/// </summary>
		internal RelationshipManagerShim(Meldanix.Configuration.Repository.Repository repository)
		: base(repository)
		{
		}

		/// <summary>
		/// Attempts to add a related relationship item to the parent.
		/// </summary>
		/// <param name="parent">The parent item.</param>
		/// <param name="child">The child item to add.</param>
		/// <param name="childItemKey">The key structure which defines the child item's repository tree path.</param>
		/// <returns>A value indicating if no errors occur and the add succeeded.</returns>
		public bool TryAddChild(
			IRepositoryItem parent,
			IRepositoryItem child,
			RepositoryRelationshipKey childItemKey)
		{
			// CancellationToken.None means the wait cannot be cancelled from here; a slow store
			// blocks the caller until the add finishes or fails.
			return AsyncUtils.RunSynchronously(() => TryAddChildAsync(parent, child, childItemKey, CancellationToken.None));
		}

		/// <summary>
		/// Removes a child item from a parent.
		/// </summary>
		/// <param name="parent">The parent item to remove the child item from.</param>
		/// <param name="child">The child item to remove.</param>
		/// <param name="childItemKey">The relationship key defining to where in the repository tree the child is.</param>
		/// <returns>A value indicating if removing the child worked.</returns>
		public bool RemoveChild(
			IRepositoryItem parent,
			IRepositoryItem child,
			RepositoryRelationshipKey childItemKey)
		{
			// Like every member here, this blocks the calling thread until the asynchronous remove
			// completes, and the returned flag comes straight from RemoveChildAsync.
			return AsyncUtils.RunSynchronously(() => RemoveChildAsync(parent, child, childItemKey, CancellationToken.None));
		}

		/// <summary>
		/// Removes all the children from a repository item.
		/// </summary>
		/// <param name="parent">The parent item to remove the children from.</param>
		/// <param name="childItemKey">The relationship key where the children are located.</param>
		/// <returns>A count of how many children were removed.</returns>
		public int RemoveAllChildren(
			IRepositoryItem parent,
			RepositoryRelationshipKey childItemKey)
		{
			// The count is whatever RemoveAllChildrenAsync reports, so a parent with no children
			// under this key is expected to give 0.
			return AsyncUtils.RunSynchronously(() => RemoveAllChildrenAsync(parent, childItemKey, CancellationToken.None));
		}

		/// <summary>
		/// Gets the 0-based index of a child repository item under a parent repository item.
		/// </summary>
		/// <param name="parent">The parent repository item.</param>
		/// <param name="child">The child repository item.</param>
		/// <param name="childItemKey">The relationship key for the child.</param>
		/// <returns>
		/// The index of the child. If no index can be found, -1 is returned.
		/// </returns>
		public int IndexOf(
			IRepositoryItem parent,
			IRepositoryItem child,
			RepositoryRelationshipKey childItemKey)
		{
			// The -1 for a child that is not found comes from IndexOfAsync; this wrapper adds no
			// checks of its own.
			return AsyncUtils.RunSynchronously(() => IndexOfAsync(parent, child, childItemKey, CancellationToken.None));
		}

		/// <summary>
		/// Gets the relationship child value for a parent repository item.
		/// This is the <see cref="RepositoryRelationshipChildItemDataValue"/> repository key value.
		/// </summary>
		/// <param name="parent">The parent repository item.</param>
		/// <param name="child">The child repository item.</param>
		/// <param name="childItemKey">The relationship key identifying the child under the parent.</param>
		/// <returns>
		/// The child value. If nothing is set, <c>null</c> is returned.
		/// </returns>
		public IRelationshipChildItemData GetChildValue(
			IRepositoryItem parent,
			IRepositoryItem child,
			RepositoryRelationshipKey childItemKey)
		{
			return AsyncUtils.RunSynchronously(() => GetChildValueAsync(parent, child, childItemKey, CancellationToken.None));
		}

		/// <summary>
		/// Gets the relationship child values for a parent repository item.
		/// This is the <see cref="RepositoryRelationshipChildItemDataValue"/> repository key value.
		/// </summary>
		/// <param name="parent">The parent repository item.</param>
		/// <param name="childItemKey">The relationship key identifying the child.</param>
		/// <returns>
		/// The child values.
		/// </returns>
		public IEnumerable<IRelationshipChildItemData> GetChildrenValues(
			IRepositoryItem parent,
			RepositoryRelationshipKey childItemKey)
		{
			// The sequence is returned as the asynchronous call produced it, so any deferred
			// evaluation belongs to the base implementation.
			return AsyncUtils.RunSynchronously(() => GetChildrenValuesAsync(parent, childItemKey, CancellationToken.None));
		}

		/// <summary>
		/// Gets child repository items that are related to the specified repository item.
		/// </summary>
		/// <typeparam name="TRepositoryItem">The type of item expected to be returned by default.</typeparam>
		/// <param name="parent">The parent repository item.</param>
		/// <returns>
		/// The child repository items. If there are no related items, an empty collection
		/// is returned.
		/// </returns>
		public IEnumerable<TRepositoryItem> GetChildren<TRepositoryItem>(
			IRepositoryItem parent,
			RepositoryRelationshipKey childItemKey)
			where TRepositoryItem : IRepositoryItem
		{
			// TRepositoryItem is passed through to GetChildrenAsync, so filtering or casting of
			// children to that type happens there.
			return AsyncUtils.RunSynchronously(() => GetChildrenAsync<TRepositoryItem>(parent, childItemKey, CancellationToken.None));
		}
	}
}
