/*
 * Keeps the repository's in-memory items and command history consistent. Items are added or
 * removed through _repositoryDataHandler and then announced, and executed commands are tracked so
 * each item's dirty flag can be recomputed incrementally. Refresh, close, locking and
 * ID-reassignment flows move the repository through guarded state transitions. SetState is the
 * single gate for those transitions: refresh and close proceed only from Ready, and a failed
 * transition throws instead of proceeding. Most lookups go through _repositoryDataHandler and its
 * ScopeCache, and RemoveAllRepositoryItems swaps that handler for a new instance when the
 * repository closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Studio.Services;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.Workflow;
using static Meldanix.Configuration.Repository.ServerMethods.SaveRepositoryResults;
using Meldanix.Data;
using Meldanix.Types;

namespace Meldanix.Configuration.Repository
{
	public abstract partial class Repository
		: INotifyPropertyChanged
		, IRepository
		, ILicenseService
		, IService
		, IRepositoryTest
		, IDisposable
	{
		/// <summary>
		/// The steps run in order: the data handler stores the item, then the derived-class hook
		/// runs, then the added notification fires. Listeners and the hook therefore always see an
		/// item that is already in the store.
		/// </summary>
		internal async Task AddRepositoryItemAsync(RepositoryItem repositoryItem)
		{
			await _repositoryDataHandler.AddRepositoryItemAsync(repositoryItem);
			await AddRepositoryItemOverrideAsync(repositoryItem);
			await OnRepositoryItemAddedAsync(repositoryItem);
		}

		/// <summary>
		/// Extension point for derived repositories. The default does nothing and completes at
		/// once.
		/// </summary>
		protected virtual Task AddRepositoryItemOverrideAsync(RepositoryItem repositoryItem)
		{
			return Task.CompletedTask;
		}

		internal Task<Boolean> RemoveRepositoryItemAsync(RepositoryItem repositoryItem)
		{
			return RemoveRepositoryItemAsync(repositoryItem, CancellationToken.None);
		}

		internal async Task<Boolean> RemoveRepositoryItemAsync(RepositoryItem repositoryItem, CancellationToken cancellation)
		{
			// A null item counts as already removed, so the method reports success without raising
			// the deleted notification.
			if (repositoryItem == null) { return true; }

			// The deleted notification fires only when the data handler reports an actual removal.
			// Otherwise the method returns false and raises no event.
			if (await RemoveRepositoryItemImplAsync(repositoryItem, cancellation))
			{
				await OnRepositoryItemDeletedAsync(repositoryItem);
				return true;
			}
			return false;
		}

		private Task<Boolean> RemoveRepositoryItemImplAsync(RepositoryItem repositoryItem, CancellationToken cancellation)
		{
			return _repositoryDataHandler.RemoveRepositoryItemAsync(repositoryItem);
		}

		#region ------------------------------ Command Execution -----------------------------

		/// <summary>
		/// The dirty index is reset to 0 because removing commands shifts list positions. The next
		/// UpdateIsDirtyAsync must rescan from the start and clear flags that came only from the
		/// removed commands. HandleClose passes false for updateIsDirty because the items are
		/// discarded right afterwards.
		/// </summary>
		private Task ClearExecutedCommandsAsync(IEnumerable<ICommand> commandList, Boolean updateIsDirty, CancellationToken cancellation)
		{
			foreach (ICommand command in commandList) { _commands.Remove(command); }
			_indexOfLastCommandProcessedForIsDirtyFlag = 0;
			if (updateIsDirty)
				return UpdateIsDirtyAsync(cancellation);
			return Task.CompletedTask;
		}

		private async Task RemoveRedundantCommandsAsync(CancellationToken cancellation)
		{
			Int64 count = 0;
			foreach (ICommand command in await GetRedundantCommandsAsync())
			{
				++count;
				_commands.Remove(command);
			}

			// The removal count is logged only when something was removed. The index reset and the
			// full recompute below run either way.
			if (count > 0) { ConfigurationLog.Write("Removed {0} redundant commands", count); }

			_indexOfLastCommandProcessedForIsDirtyFlag = 0;

			await UpdateIsDirtyAsync(cancellation);
		}

		/// <summary>
		/// _indexOfLastCommandProcessedForIsDirtyFlag counts how many commands have already been
		/// folded into _isDirtyItems, and 0 means a full recompute. Example: with 5 commands and
		/// the index at 3, only commands 3 and 4 are scanned, and flags are only ever set. After a
		/// reset to 0, all 5 are scanned, and items no longer produced by any command are cleared.
		/// </summary>
		private async Task UpdateIsDirtyAsync(CancellationToken cancellation)
		{
			Boolean clearExistingDirtyFlag = _indexOfLastCommandProcessedForIsDirtyFlag == 0;
			var newIsDirtyItems = new HashSet<RepositoryItem>();
			for (Int32 i = _indexOfLastCommandProcessedForIsDirtyFlag; i < _commands.Count; i++)
			{
				CollectionUtils.AddRange(newIsDirtyItems, await _commands[i].GetDirtyItemsAsync(cancellation).ConfigureAwait(false));
			}
			// Recording the count before any flags change means the next incremental pass starts
			// after the last command scanned here.
			_indexOfLastCommandProcessedForIsDirtyFlag = _commands.Count;

			if (clearExistingDirtyFlag)
			{
				// Items that were dirty before but are not reported by any remaining command lose
				// their flag. Deleted items are skipped, so their flag is left as it is.
				foreach (RepositoryItem item in _isDirtyItems.Where(o => !newIsDirtyItems.Contains(o)))
				{
					if (!_deletedItems.Contains(item))
					{
						item.SetIsDirty(false);
					}
				}

				_isDirtyItems.Clear();
			}

			// Only items not already tracked get SetIsDirty(true). After a full recompute
			// _isDirtyItems has just been cleared, so every newly found item is set.
			foreach (RepositoryItem item in newIsDirtyItems.Where(o => !_isDirtyItems.Contains(o)))
			{
				if (!_deletedItems.Contains(item))
				{
					item.SetIsDirty(true);
				}
			}

			// The tracked set becomes the union of the two sets, so the next incremental pass
			// knows which items are already flagged.
			CollectionUtils.AddRange(_isDirtyItems, newIsDirtyItems);
		}

		#endregion

		#region ---------------------------- Refresh -------------------------------------

		/// <summary>
		/// SetState throws InvalidOperationException unless the repository is Ready, which blocks
		/// overlapping refreshes and refreshes during close. The finally block returns the state to
		/// Ready even when the data handler fails or is cancelled.
		/// </summary>
		public async Task RefreshAsync(RefreshRepositoryOptions options, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			SetState(RepositoryState.Ready, RepositoryState.Refreshing);
			try
			{

				var sw = System.Diagnostics.Stopwatch.StartNew();
				RefreshModificationResult refreshOperationSet = await _repositoryDataHandler.RefreshAsync(cancellation, progress).ConfigureAwait(false);
				await OnRefreshedAsync(refreshOperationSet);
				// The logged time includes the OnRefreshedAsync handling as well as the data
				// handler's fetch.
				ConfigurationLog.Write("Repository refreshed ({0} ms)", sw.ElapsedMilliseconds);
			}
			finally
			{
				SetState(RepositoryState.Refreshing, RepositoryState.Ready);
			}
		}

		/// <summary>
		/// Works like the options overload but limits the refresh to the given item types. Copying
		/// them into a HashSet drops duplicate types.
		/// </summary>
		public async Task RefreshAsync(IEnumerable<RepositoryItemType> itemTypes, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			SetState(RepositoryState.Ready, RepositoryState.Refreshing);
			try
			{

				var sw = System.Diagnostics.Stopwatch.StartNew();
				var refreshOperationSet = await _repositoryDataHandler.RefreshAsync(new HashSet<RepositoryItemType>(itemTypes), cancellation, progress).ConfigureAwait(false);
				await OnRefreshedAsync(refreshOperationSet);
				ConfigurationLog.Write("Repository refreshed ({0} ms)", sw.ElapsedMilliseconds);
			}
			finally
			{
				SetState(RepositoryState.Refreshing, RepositoryState.Ready);
			}
		}

		/// <summary>
		/// Runs two passes. The first asks CARSHelper to rewrite every old/new pair inside each
		/// WVResource whose IsCARSResource is true. The second uses reflection metadata to find
		/// each column that can hold an ID of a given type and overwrites matching Int64 values.
		/// Example: a pair of type X with OldID 7 and NewID 1001 sets every listed X column holding
		/// 7 to 1001.
		/// </summary>
		protected async Task UpdateRepositoryItemsWithNewIDsAsync(IEnumerable<AllocatedIDInfo> allocatedIdList)
		{
			foreach (WVResource resource in await GetAllItemsAsync<WVResource>(RepositoryItemType.WVResource, CancellationToken.None))
			{
				if (resource.IsCARSResource)
				{
					foreach (AllocatedIDInfo info in allocatedIdList)
					{
						await CARSHelper.ReplaceAllIDReferences(resource, info.OldID, info.NewID, CancellationToken.None);
					}
				}
			}


			// Grouping by type means the reflection lookup of ID-holding columns runs once per
			// item type, not once per pair.
			Dictionary<RepositoryItemType, List<AllocatedIDInfo>> groupedByType =
				allocatedIdList
					.GroupBy(o => o.Type)
					.ToDictionary(o => o.Key, o => o.ToList());

			foreach (KeyValuePair<RepositoryItemType, List<AllocatedIDInfo>> keyValuePair in groupedByType)
			{
				IEnumerable<Tuple<RepositoryItemType, Type, string>> repositoryItemTypeThatCanContainItemTypeColumn = RepositoryReflectionUtils.GetRepositoryItemTypeThatCanContainItemTypeColumn(keyValuePair.Key);

				foreach (Tuple<RepositoryItemType, Type, string> tuple in repositoryItemTypeThatCanContainItemTypeColumn)
				{
					RepositoryItemType repositoryItemTypeContainingId = tuple.Item1;
					Type dataObjectTypeContainingId = tuple.Item2;
					String columnNameContainingId = tuple.Item3;
					// One getter is built per column. The setter is built lazily, only when some
					// data object actually holds an old ID.
					var getter = ReflectionUtils.CreatePropertyGetter<Int64>(dataObjectTypeContainingId, columnNameContainingId, true);
					Action<object, Int64> setter = null;

					foreach (RepositoryItem item in
					   await GetAllItemsAsync<RepositoryItem>(repositoryItemTypeContainingId, CancellationToken.None))
					{
						foreach (DataObject allDataObject in item.RepositoryItemData.GetAllDataObjects(dataObjectTypeContainingId))
						{
							foreach (AllocatedIDInfo info in keyValuePair.Value)
							{
								if (getter(allDataObject) == info.OldID)
								{
									if (setter == null)
									{
										setter = ReflectionUtils.CreatePropertySetter<Int64>(dataObjectTypeContainingId, columnNameContainingId, true);
									}

									setter(allDataObject, info.NewID);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Get all RepositoryItems that we may need this OnPostSave method invoked on.
		/// We need to do this at save time to make sure we are invoking OnPostSave on items
		/// that are inside and scoped under new items that are being saved.
		/// </summary>
		private async Task InvokeOnRepositorySavedOnScopedItemsAsync(
			List<ICommand> commandsToSaveList,
			PostRepositorySaveContext postSaveCtx,
			CancellationToken cancellation)
		{
			// Collects the dirty items of the commands being saved, then adds every item scoped
			// under each new item. Items nested inside new items thus get OnRepositorySavedAsync
			// even when no command dirtied them.
			var itemsToInvokeOnPostSaveOn = new RepositoryItemSortedList();
			foreach (ICommand command in commandsToSaveList)
			{
				CollectionUtils.AddRange(
					itemsToInvokeOnPostSaveOn,
					await command.GetDirtyItemsAsync(cancellation).ConfigureAwait(false));
			}

			foreach (RepositoryItem item in postSaveCtx.NewItemList)
			{
				IScope[] scopedItems = await _repositoryDataHandler.ScopeCache.GetItemsScopedToAsync<IScope>(item, cancellation).ConfigureAwait(false);
				CollectionUtils.AddRange(itemsToInvokeOnPostSaveOn, scopedItems.OfType<RepositoryItem>());
			}

			// The post-save calls are awaited one at a time, in the order the sorted list yields
			// the items.
			foreach (IRepositoryItem item in itemsToInvokeOnPostSaveOn)
			{
				await ((RepositoryItem)item).OnRepositorySavedAsync(postSaveCtx);
			}
		}

		#endregion

		#region ------------------------------ Repository State -----------------------------

		/// <summary>
		/// The comparison outside the lock skips locking when the state clearly differs, and the
		/// recheck inside the lock lets only one concurrent caller win the transition.
		/// Notifications are raised after the lock is released. Any mismatch throws, including the
		/// case where another caller won the race.
		/// </summary>
		protected void SetState(RepositoryState fromState, RepositoryState toState)
		{
			Boolean propertyChanged = false;
			if (_state == fromState)
			{
				lock (_stateLock)
				{
					if (_state == fromState)
					{
						_state = toState;
						propertyChanged = true;
					}
				}
			}

			if (propertyChanged)
			{
				OnPropertyChanged(nameof(State));
				OnStateChanged();
				return;
			}
			throw new InvalidOperationException("The repository was not in the expected state (from: " + fromState + ", to: " + toState + ")");
		}

		#endregion

		/// <summary>
		/// Throws RefreshUnsavedChangesException when PendingChanges is above 0.
		/// </summary>
		protected void GuardRefreshUnsavedChanges()
		{
			if (PendingChanges > 0)
			{
				throw new RefreshUnsavedChangesException();
			}
		}

		/// <summary>
		/// Returns the _commands list itself, so callers see later additions and removals.
		/// </summary>
		protected IEnumerable<ICommand> GetExecutedCommands()
		{
			return _commands;
		}

		protected Task<RefreshModificationResult> RefreshDataObjectsAsync(IDictionary<RepositoryItemType, RepositoryItemDataList> repositoryItemDatas, CancellationToken cancellation)
		{
			return _repositoryDataHandler.RefreshDataObjectsAsync(repositoryItemDatas, cancellation);
		}

		/// <summary>
		/// The data handler is replaced with a new instance rather than emptied, and the
		/// relationship manager is cleared with it.
		/// </summary>
		protected void RemoveAllRepositoryItems()
		{
			_repositoryDataHandler = new RepositoryDataHandler(this);

			_relationshipManager.Clear();
		}

		/// <summary>
		/// Returns true without doing anything unless the state is Ready, so a repeated close or a
		/// close during a refresh is a no-op. OnClosing can set handled to cancel the close, and
		/// the method then returns false.
		/// </summary>
		protected Boolean HandleClose(Boolean logout)
		{
			if (_state != RepositoryState.Ready)
			{
				return true;
			}

			try
			{
				SetState(RepositoryState.Ready, RepositoryState.Closing);
				ConfigurationLog.Write("Closing repository '{0}'...", DisplayName);

				OnClosing(out Boolean handled);
				if (!handled)
				{
					OnPreviewClosed();
					CloseImpl(logout);
					// Commands are cleared without recomputing dirty flags because the items are
					// discarded next. The call runs synchronously because HandleClose is
					// synchronous.
					AsyncUtils.RunSynchronously(() => ClearExecutedCommandsAsync(_commands.ToArray(), false, CancellationToken.None));
					// Pending callbacks are unscheduled before the items are dropped, so no
					// scheduled callback remains for items that are being discarded.
					_callBackTimer.UnscheduleAll();
					RemoveAllRepositoryItems();

					SetState(RepositoryState.Closing, RepositoryState.Closed);
					ConfigurationLog.Write("Repository closed");
					return true;
				}

				ConfigurationLog.Write("Close repository was cancelled");
				return false;
			}
			catch (Exception)
			{
				// Any failure after entering Closing moves the repository to Error and rethrows
				// the original exception.
				SetState(RepositoryState.Closing, RepositoryState.Error);
				throw;
			}
		}

		#region --------------------------- Item Locking ---------------------------
		/// <summary>
		/// This method updates the RepositoryItem with the latest server information.
		/// </summary>
		/// <param name="itemModifiedInfoMap">
		/// ['Item Type', ['Item ID', RepositoryItemLastModifiedInfo]]
		/// </param>
		protected async Task UpdateItemsLastModifiedInfoAsync(Dictionary<RepositoryItemType, Dictionary<Int64, RepositoryItemLastModifiedInfo>> itemModifiedInfoMap)
		{
			// Entries whose ID is missing from the local dictionary are skipped. Created and
			// last-modified info are applied separately, each according to its own validity flag.
			// A matched item is reported as updated even when neither flag is valid. The refresh
			// notification is raised only if at least one item matched.
			var updatedItemList = new List<RepositoryItem>();
			foreach (RepositoryItemType type in itemModifiedInfoMap.Keys)
			{
				RepositoryItemDictionary dictionary = await _repositoryDataHandler.GetItemDictionaryAsync(type, CancellationToken.None, null);
				foreach (KeyValuePair<Int64, RepositoryItemLastModifiedInfo> itemToUpdatePair in itemModifiedInfoMap[type])
				{
					if (dictionary.TryGet(itemToUpdatePair.Key, out RepositoryItem repoItem))
					{
						if (itemToUpdatePair.Value.IsCreatedValid)
						{
							repoItem.RepositoryItemData.SetCreatedInfo(
								itemToUpdatePair.Value.CreatedDateTime,
								itemToUpdatePair.Value.CreatedUserID);
						}

						if (itemToUpdatePair.Value.IsLastModifiedValid)
						{
							repoItem.RepositoryItemData.SetLastModifiedInfo(
								itemToUpdatePair.Value.LastModifiedDateTime,
								itemToUpdatePair.Value.LastModifiedUserID);
						}

						updatedItemList.Add(repoItem);
					}
				}
			}

			if (updatedItemList.Any())
			{
				RefreshModificationResult refreshResults = new RefreshModificationResult();
				refreshResults.UpdatedItems = updatedItemList;
				await OnRefreshedAsync(refreshResults);
			}
		}

		/// <summary>
		/// This method will fail if the password is required.
		/// </summary>
		/// <param name="lockableItem">The locking item.</param>
		/// <param name="lockStatus">The lock status metadata.</param>
		/// <returns>True if lock was acquired. False otherwise</returns>
		internal Boolean TryLock(ILockable lockableItem, out LockStatus lockStatus)
		{
			// Passes checkPassword as true with an empty password, so an item that requires a
			// password cannot be locked through this overload.
			return TryLock(lockableItem, true, String.Empty, out lockStatus);
		}

		/// <param name="lockableItem">The locking item.</param>
		/// <param name="checkPassword">If true, the password provided will be checked against the saved password for the item.</param>
		/// <param name="password">The password to check against the item's password.</param>
		/// <param name="lockStatus">The lock status metadata.</param>
		/// <returns>True if lock was acquired. False otherwise</returns>
		internal Boolean TryLock(ILockable lockableItem, Boolean checkPassword, String password, out LockStatus lockStatus)
		{
			// An unsaved item has no server record, so the lock counts as acquired locally without
			// calling TryLockImpl. Unlock likewise skips UnlockImpl for unsaved items.
			if (!lockableItem.ID.IsSaved)
			{
				lockStatus = new LockStatus(lockableItem);
				lockStatus.LockAcquired = true;
				return true;
			}

			ConfigurationLog.Write("Locking {0} '{1}' in repository...", lockableItem.ID.Type.ToLocalizedString(), lockableItem.Name);

			Boolean lockResult = TryLockImpl(lockableItem, checkPassword, password, out lockStatus);

			// The failure log uses the holder and time that TryLockImpl returned in lockStatus.
			if (!lockResult)
			{
				ConfigurationLog.Write("Failed to lock '{0}' [{1}] in repository as user {2} has it locked since {3}",
					lockStatus.LockItem.ID.Type.ToLocalizedString(), lockStatus.LockItem.ID.DatabaseID, lockStatus.LockedByUser, lockStatus.LockedTime);
			}

			return lockResult;
		}

		internal void Unlock(ILockable lockableItem)
		{
			if (!lockableItem.ID.IsSaved) { return; }
			ConfigurationLog.Write("Unlocking {0} '{1}' in repository...", lockableItem.ID.Type.ToLocalizedString(), lockableItem.Name);
			UnlockImpl(lockableItem);
		}

		/// <summary>
		/// These public members forward directly to their Impl counterparts, adding no extra
		/// checks.
		/// </summary>
		public Task<ElementList> GetServerLocksAsync()
		{
			return GetServerLocksImplAsync();
		}

		public Task<ElementList> GetGeneratorBatchesAsync()
		{
			return GetGeneratorBatchesImplAsync();
		}

		public Task RemoveServerLocksAsync(ElementList lockElementList)
		{
			return RemoveServerLocksImplAsync(lockElementList);
		}

		public Task<Boolean> RemoveServerGeneratorBatchesAsync(Int64 batchID)
		{
			return RemoveServerGeneratorBatchesImplAsync(batchID);
		}

		#endregion
		
		#region --------------------------- Accessors ------------------------
		internal Task<ILifeCycleScope[]> GetCachedDescendantsAsync(WFLifeCycle lifeCycle, CancellationToken cancellation = default(CancellationToken))
		{
			return _repositoryDataHandler.ScopeCache.GetItemsScopedToAsync<ILifeCycleScope>(lifeCycle, cancellation);
		}

		internal Task<ITaskItem[]> GetCachedDescendantsAsync(WFApiTask apiTask, CancellationToken cancellation = default(CancellationToken))
		{
			return _repositoryDataHandler.ScopeCache.GetItemsScopedToAsync<ITaskItem>(apiTask, cancellation);
		}

		/// <summary>
		/// Throws a plain Exception when the task list is not a system task. The WFEvent overload
		/// applies the same check to system events.
		/// </summary>
		internal Task<ITaskItem[]> GetCachedDescendantsAsync(WFTaskList systemTask, CancellationToken cancellation = default(CancellationToken))
		{
			if (!systemTask.IsSystemTask)
			{
				throw new Exception(String.Format("{0} is not a system task", systemTask));
			}
			return _repositoryDataHandler.ScopeCache.GetItemsScopedToAsync<ITaskItem>(systemTask, cancellation);
		}

		internal Task<ITaskItem[]> GetCachedDescendantsAsync(WFEvent systemEvent, CancellationToken cancellation = default(CancellationToken))
		{
			if (!systemEvent.IsSystemEvent)
			{
				throw new Exception(String.Format("{0} is not a system event", systemEvent));
			}
			return _repositoryDataHandler.ScopeCache.GetItemsScopedToAsync<ITaskItem>(systemEvent, cancellation);
		}

		public Task<T[]> GetDescendantsAsync<T>(RepositoryItem scopedTo, CancellationToken cancellation) where T : RepositoryItem
		{
			// A null scope is replaced by NullRepositoryItem, so the scope cache always receives a
			// non-null key.
			if (scopedTo == null) { scopedTo = NullRepositoryItem; }
			return _repositoryDataHandler.ScopeCache.GetItemsScopedToAsync<T>(scopedTo, cancellation);
		}

		public async Task UpdateItemDatabaseIDAsync(RepositoryItemType repositoryItemType, Int64 oldDatabaseID, Int64 newDatabaseID)
		{
			var repositoryItemDictionary = await _repositoryDataHandler.GetItemDictionaryAsync(repositoryItemType, CancellationToken.None, null);
			// Re-keys the item in its type's dictionary so lookups by the new database ID find it.
			repositoryItemDictionary.UpdateItemDatabaseID(oldDatabaseID, newDatabaseID);
		}
		#endregion

		#region --------------------------- Change Notification --------------------

		internal void OnRepositoryItemModified_DelayedEvent(RepositoryItem repositoryItem)
		{
			// The modified event is not raised immediately. It is scheduled on the callback timer
			// under the Modified type and this item.
			_callBackTimer.Schedule(CallBackType.Modified, repositoryItem, () => _eventManager.OnRepositoryItemModifiedAsync(repositoryItem, null));
		}

		/// <summary>
		/// Resetting the index forces a full recompute, so an item that only this command dirtied
		/// gets its flag cleared.
		/// </summary>
		internal void RemoveCommand(ICommand command)
		{
			_commands.Remove(command);
			_indexOfLastCommandProcessedForIsDirtyFlag = 0;
			AsyncUtils.RunSynchronously(() => UpdateIsDirtyAsync(CancellationToken.None));
		}

		#endregion

		/// <summary>
		/// Does nothing for items that are not IScopedUnder or have no parent. Otherwise it
		/// schedules a callback on the parent that raises a property change on each life-cycle
		/// sibling that can be used in multiple locations.
		/// </summary>
		internal async Task FireIsUsedInMultipleLocationsChangedOnItemsInSameScopeAsync(RepositoryItem repositoryItem)
		{
			if (repositoryItem is IScopedUnder scopedItem)
			{
				var scopedUnder = await scopedItem.GetScopedUnderAsync(default(CancellationToken));
				if (scopedUnder == null)
				{
					return;
				}

				_callBackTimer.Schedule(CallBackType.IsUsedInMultipleLocationChanged, scopedUnder, async () =>
				{
					var list = new List<RepositoryItem>();
					IEnumerable<ILifeCycleScope> scopedLifeCycleStates = await _repositoryDataHandler.ScopeCache.GetItemsScopedToAsync<ILifeCycleScope>(scopedUnder, default(CancellationToken));
					foreach (RepositoryItem item in scopedLifeCycleStates)
					{
						if (await CanBeUsedInMultipleLocationsAsync(item))
						{
							list.Add(item);
						}
					}

					foreach (RepositoryItem item in list)
					{
						item?.OnPropertyChanged(nameof(WFTaskList.IsUsedInMultipleLocationsAsync));
					}
				});
			}
		}

		/// <summary>
		/// WFStdTaskList counts only when GetIsStandardTaskListAsync returns true. WFResponse,
		/// WFAssignList and WFNotifyList always count, and every other type returns false.
		/// </summary>
		internal static async Task<bool> CanBeUsedInMultipleLocationsAsync(RepositoryItem item)
		{
			switch (item.RepositoryItemType)
			{
				case RepositoryItemType.WFStdTaskList:
					return await ((WFTaskList)item).GetIsStandardTaskListAsync();

				case RepositoryItemType.WFResponse:
				case RepositoryItemType.WFAssignList:
				case RepositoryItemType.WFNotifyList:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Blocking variant of OnRepositoryItemNameChangedAsync. Both update the type's name index,
		/// where oldName locates the stale entry, so lookups by the new name succeed.
		/// </summary>
		internal void OnRepositoryItemNameChanged(RepositoryItem item, String oldName)
		{
			AsyncUtils.RunSynchronously(() => _repositoryDataHandler.GetItemDictionaryAsync(item.RepositoryItemType, CancellationToken.None, null))
			  .UpdateNameDictionary(item, oldName);
		}

		internal async Task OnRepositoryItemNameChangedAsync(RepositoryItem item, String oldName)
		{
			var dictionary = await _repositoryDataHandler.GetItemDictionaryAsync(item.RepositoryItemType, CancellationToken.None, null);
			dictionary.UpdateNameDictionary(item, oldName);
		}

		#region ---------------------- Misc -------------------------

		/// <summary>
		/// Interlocked.Decrement hands out a distinct ID to each caller, even across threads, and
		/// returns the decremented value. For example, if the field holds 0, the first call returns
		/// -1.
		/// </summary>
		public Int64 AllocateNewID(RepositoryItemType repositoryItemType)
		{
			return Interlocked.Decrement(ref _nextNewID);
		}

		#endregion
	}
}
