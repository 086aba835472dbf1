/*
 * Serves a session's configuration repository. It serializes item data and relationships by item
 * type, and it applies batches of saved commands that arrive as XML. Item types are filtered
 * through license and privilege groups. ExecuteCommands runs in this order: deserialize the
 * commands, check licenses, item locks and per-command validation, and run alter commands before
 * any transaction, undoing them in reverse on failure. It then executes every command inside one
 * transaction, runs the aggregate callbacks, commits and records change events. A per-data-source
 * cache entry shows which user holds the save, so concurrent savers can report whom they wait for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.IO;
using System.Threading;

using Meldanix.Common;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.ChangeRecorder;
using Meldanix.Core.Configuration.ChangeTracking;
using Meldanix.Core.Configuration.Repository.Items.Workflow;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Items;
using Meldanix.Core.Configuration.Repository.Items.WorkView;
using Meldanix.Core.Workview;
using Meldanix.Core.License;
using Meldanix.Core.Batch;
using Meldanix.Core.Notifications;
using Meldanix.Logging;

using Meldanix.Workflow;

using ChangedCommand = System.ValueTuple<Meldanix.Configuration.ChangeRecorder.IChangeEventItem, Meldanix.Core.Configuration.Repository.RepositoryHandler.Command>;
using RepositoryCommandType = Meldanix.Common.Core.Configuration.Repository.RepositoryCommandType;
using System.Data;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Workflow.Services;
using Meldanix.Common.Core.Scheduler;


namespace Meldanix.Core.Configuration.Repository
{
	/// <summary>
	/// Every instance method works against the data source of the session passed in at
	/// construction.
	/// </summary>
	public class RepositoryHandler
	{
		/// <summary>
		/// Used only to check whether life cycle items named by command locks are held by this
		/// session's user.
		/// </summary>
		private readonly Meldanix.Workflow.Services.ILifeCycleService _lifeCycleService;
		private readonly Session _session;

		/// <summary>
		/// Static and filled once by the static constructor, so it is shared by every instance.
		/// After all commands in a save have executed, each entry's delegate runs once with the IDs
		/// gathered for its type.
		/// </summary>
		private static readonly Dictionary<RepositoryAggregateSaveCallbackType, RepositoryAggregateSaveDelegate> _aggreateCallbackType2Callback;
		private const string ChangeControlProfile = "Change Control";

		static RepositoryHandler()
		{
			_aggreateCallbackType2Callback = new Dictionary<RepositoryAggregateSaveCallbackType, RepositoryAggregateSaveDelegate>();
			// Only this callback type is registered. IDs that commands report under other callback
			// types are collected but no delegate runs for them.
			_aggreateCallbackType2Callback.Add(RepositoryAggregateSaveCallbackType.LifeCycleConfigVersion, WFLifeCycleHandler.UpdateLifeCycleConfigVersion);
		}

		public RepositoryHandler(Session session)
		{
			_lifeCycleService = Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Services.ILifeCycleService>();
			_session = session;
		}

		/// <summary>
		/// Walks the registered handlers in factory order, not in the order of
		/// itemTypesToSerialize, so the result list follows handler order. A type is serialized
		/// only when it is both requested and allowed for the session. A handler returning null
		/// adds nothing. Any failure is logged and rethrown, so no partial list reaches the caller.
		/// </summary>
		public IEnumerable<RepositoryItemDataList> Serialize(IEnumerable<RepositoryItemType> itemTypesToSerialize, SerializationContext context, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			List<RepositoryItemDataList> items = new List<RepositoryItemDataList>();
			RepositoryDataAccess dataAccess = context.GetDataAccess<RepositoryDataAccess>();
			Stopwatch totalTime = Stopwatch.StartNew();
			Log("Building repository contents...");
			foreach (RepositoryItemBase itemType in RepositoryItemFactory.GetAllItemTypeHandlers())
			{
				// Contains is tested first so the license lookup, which rebuilds the allowed
				// groups on every call, runs only for requested types.
				if (!itemTypesToSerialize.Contains(itemType.ItemType) || !GetIsAllowedRepositoryItemType(_session, itemType.ItemType))
					continue;

				// Cancellation is checked between types; inside a type, only the token handed to
				// the handler can stop the work.
				cancellation.ThrowIfCancellationRequested();
				if (progress != null)
					progress.Report(new RepositoryProgressInfo(RepositoryProgressInfo.Status.ProgressText, itemType.ItemType));

				Stopwatch typeTime = Stopwatch.StartNew();
				try
				{
					RepositoryItemDataList itemData = itemType.Serialize(_session, dataAccess, context, cancellation);

					if (itemData == null)
						continue;

					items.Add(itemData);

					// LongCount enumerates the items just to log them, and only nonzero counts are
					// logged, so empty types stay quiet.
					long count = itemData.Items.LongCount();
					if (count > 0L)
						Log(typeTime.Elapsed, "Retrieved {0} {1} items", count, itemType.ItemType);
				}
				catch (Exception e)
				{
					Log("An error occurred while retriving {0} items", itemType.ItemType);
					Log(e);
					throw;
				}
			}
			Log(totalTime.Elapsed, "Finished building repository contents");

			return items;
		}
		
		/// <summary>
		/// Returns one relationship list for every requested parent type and key pair, so the
		/// caller gets an entry even for unlicensed parents. Progress is reported for every key,
		/// but cancellation is checked only before licensed keys are serialized.
		/// </summary>
		public IEnumerable<RepositoryRelationshipItemDataList> SerializeRelationship(IEnumerable<RepositoryItemType2RelationshipKeyPair> parent2RelKeyList, SerializationContext context, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			List<RepositoryRelationshipItemDataList> relationships = new List<RepositoryRelationshipItemDataList>();
			RepositoryDataAccess dataAccess = context.GetDataAccess<RepositoryDataAccess>();

			foreach (RepositoryItemType2RelationshipKeyPair parent2RelKeyPair in parent2RelKeyList)
			{
				RepositoryItemType parentType = parent2RelKeyPair.ParentType;

				// Enforce exception for GetLicenseManager failure before making call
				bool licenseNotPresent = false;
				// A parent type with no registered handler is handled exactly like one whose
				// license is missing.
				if (!RepositoryItemFactory.TryGetRepositoryItemHandler(parentType, out RepositoryItemBase handler))
				{
					licenseNotPresent = true;
				}

				// The short circuit keeps handler from being used when the lookup above failed.
				if (!licenseNotPresent && !GetIsAllowedRepositoryItemType(_session, handler.ItemType))
				{
					licenseNotPresent = true;
				}

				foreach (RepositoryRelationshipKey relationshipKey in parent2RelKeyPair.RelationshipKeys)
				{
					if (progress != null)
						progress.Report(new RepositoryProgressInfo(RepositoryProgressInfo.Status.ProgressRelationship, parentType, relationshipKey));

					// For unlicensed relationships return an empty relationship list data object
					if (licenseNotPresent)
					{
						// The empty list carries the parent type and key, so the caller can still
						// match it to its request.
						relationships.Add(new RepositoryRelationshipItemDataList(parentType, relationshipKey));
						continue;
					}

					Log(string.Format("Building relationships {0} to {1}...", parentType, relationshipKey));
					cancellation.ThrowIfCancellationRequested();

					Stopwatch typeTime = new Stopwatch();
					try
					{
						// The timer covers the handler call, the result check and the list add,
						// and is stopped before the count is logged.
						typeTime.Start();
						RepositoryRelationshipItemDataList allRelationships = handler.SerializeRelationships(
							_session, dataAccess, context, relationshipKey);

						// The result is compared with the requested parent type and key; the throw
						// happens only when both differ.
						if (allRelationships.ParentType != parentType && allRelationships.RelationshipKey != relationshipKey)
							throw new Exception("A server side serializer did not return the expected type of relationships");

						relationships.Add(allRelationships);

						typeTime.Stop();

						long count = allRelationships.Items.LongCount();
						if (count > 0L)
							Log(typeTime.Elapsed, "Retrieved {0} {1} relationships ({2} ms)",
								count, handler.ItemType, typeTime.ElapsedMilliseconds);
					}
					catch (Exception e)
					{
						Log("An error occurred while retriving {0} items", handler.ItemType);
						Log(e);
						throw;
					}
				}
			}

			return relationships;
		}

		/// <summary>
		/// Unlike Serialize, there is no filter on requested types: every allowed handler is asked
		/// for items and for relationships related to the given IDs. A null return from either call
		/// adds nothing. All results are merged into one object, and any failure is logged and
		/// rethrown.
		/// </summary>
		public Meldanix.Configuration.Repository.ServerMethods.SerializeRelatedOnDemandItemsResults SerializeRelatedOnDemandItems(IEnumerable<ItemID> relatedToItemList, SerializationContext context, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			Meldanix.Configuration.Repository.ServerMethods.SerializeRelatedOnDemandItemsResults results = new Meldanix.Configuration.Repository.ServerMethods.SerializeRelatedOnDemandItemsResults();
			RepositoryDataAccess dataAccess = context.GetDataAccess<RepositoryDataAccess>();
			Stopwatch totalTime = Stopwatch.StartNew();

			// Enforce exception for GetLicenseManager failure before making call
			foreach (RepositoryItemBase itemType in RepositoryItemFactory.GetAllItemTypeHandlers())
			{
				if (!GetIsAllowedRepositoryItemType(_session, itemType.ItemType))
					continue;

				cancellation.ThrowIfCancellationRequested();
				if (progress != null)
					progress.Report(new RepositoryProgressInfo(RepositoryProgressInfo.Status.ProgressText, itemType.ItemType));

				Stopwatch typeTime = Stopwatch.StartNew();
				long itemCount = 0L;
				long relationshipCount = 0L;
				try
				{
					IEnumerable<RepositoryItemDataList> onDemandDatas = itemType.SerializeRelatedOnDemandItems(_session, dataAccess, context, relatedToItemList);
					if (onDemandDatas != null)
					{
						foreach (RepositoryItemDataList itemData in onDemandDatas)
						{
							results.RepositoryItemDatas.Add(itemData);
							itemCount += itemData.Items.LongCount();
						}
					}

					IEnumerable<RepositoryRelationshipItemDataList> onDemandRelationshipDatas = itemType.SerializeRelatedOnDemandItemsRelationships(_session, dataAccess, context, relatedToItemList);
					if (onDemandRelationshipDatas != null)
					{
						foreach (RepositoryRelationshipItemDataList itemData in onDemandRelationshipDatas)
						{
							results.RelationshipItemDatas.Add(itemData);
							relationshipCount += itemData.Items.LongCount();
						}
					}
				}
				catch (Exception e)
				{
					Log("An error occurred while retriving {0} related on demand items", itemType.ItemType);
					Log(e);
					throw;
				}

				// Types that found nothing related are not logged.
				if (itemCount > 0L || relationshipCount > 0L)
					Log(typeTime.Elapsed, "Retrieved related {0} items, relationships {1} ({2})", itemCount, relationshipCount, itemType.ItemType);
			}
			Log(totalTime.Elapsed, "Finished building repository related on demand contents");

			return results;
		}
		/// <summary>
		/// When any check fails, this returns the validation errors without opening a transaction
		/// or running any command. Otherwise the results carry allocated IDs, created and modified
		/// info, refreshed client item data and tasks needing a configuration refresh. The lockout
		/// check comes before the commands XML is even parsed.
		/// </summary>
		public Meldanix.Configuration.Repository.ServerMethods.SaveRepositoryResults ExecuteCommands(SaveCommandsInfo savedCommandsInfo, System.Version studioVersion, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			if (DataSource.GetSystemLockoutStatus(_session.DataSourceName))
				throw new SystemLockedoutException();

			// The command list is fully built here, so the repeated enumerations below do not
			// reparse the XML.
			var allCommands = DeserializeCommands(savedCommandsInfo);
			SaveContext context = new SaveContext(_session, studioVersion);

			cancellation.ThrowIfCancellationRequested();
			if (progress != null)
				progress.Report(new RepositoryProgressInfo(RepositoryProgressInfo.Status.ProgressValidating));

			// throwException is true, so the first failing license or privilege check aborts the
			// save instead of being reported as a validation error.
			foreach (Command command in allCommands)
			{
				cancellation.ThrowIfCancellationRequested();
				command.Handler.ValidateLicensesAndPrivileges(context.Session,
					command.CommandType, command.CommandData, throwException: true);
			}

			// If any locked item is not held, the per-command Validate pass is skipped and only
			// the lock errors are returned.
			CommandValidationResults validations = VerifyItemsLockedForCommands(context, allCommands);

			if (!validations.ContainsErrors)
			{
				// Only perform the remaining validation if the first pass was good
				Stopwatch validationTimer = Stopwatch.StartNew();
				// Replacing the results loses nothing, because this line is reached only when the
				// lock pass found no errors.
				validations = ValidateCommands(context, allCommands);
				Log(validationTimer.Elapsed, "Validated commands");
			}

			Meldanix.Configuration.Repository.ServerMethods.SaveRepositoryResults results = new Meldanix.Configuration.Repository.ServerMethods.SaveRepositoryResults();
			if (validations.ContainsErrors)
			{
				Log(validations.AllErrors.Count() + " validation errors found");
				results.ValidationErrors = validations;
				return results;
			}

			// Per item type, this is the union of IDs that commands asked to be resent to the
			// client; they are reserialized after commit.
			Dictionary<RepositoryItemType, HashSet<long>> allRefreshClientItemList = new Dictionary<RepositoryItemType, HashSet<long>>();
			Dictionary<RepositoryItemType, Dictionary<long, RepositoryItemLastModifiedInfo>> allLastModifiedInfo = new Dictionary<RepositoryItemType, Dictionary<long, RepositoryItemLastModifiedInfo>>();
			// The results hold a reference to the same dictionary, so the entries filled in during
			// execution show up in the returned results.
			results.LastModifiedItemInfo = allLastModifiedInfo;

			// Alter commands run here, before the transaction exists, so the transaction cannot
			// undo them. If one fails, HandleAlterCommands rolls them back and rethrows, and
			// nothing below runs.
			List<AlterCommandMemento> alterCommandDataList = HandleAlterCommands(context, allCommands);

			cancellation.ThrowIfCancellationRequested();

			Stopwatch stopwatch = Stopwatch.StartNew();
			// The constructor registers this session as the saver in the data source cache, or
			// reports that it is waiting. Disposal removes the entry only if it is still this
			// session's.
			using (DatasourceCachedTransactionInfo datasourceCachedInfo = new DatasourceCachedTransactionInfo(_session, progress))
			{
				cancellation.ThrowIfCancellationRequested();
				if (progress != null)
					progress.Report(new RepositoryProgressInfo(RepositoryProgressInfo.Status.ProgressSaving));

				// All commands execute inside this one transaction. It is committed explicitly
				// after the aggregate callbacks, so an exception before that point leaves it
				// uncommitted.
				using (context.CreateTransaction())
				{
					// PreTransaction runs for every command before any command executes.
					foreach (Command command in allCommands)
						command.Handler.PreTransaction(command.CommandItemType, command.CommandType, context, command.CommandData);

					// datasourceCachedInfo is only written after AcquireLock to give other threads visibility of
					// this one. Moving it before AcquireLock allows for greater visibility but makes it easier to
					// lock the entire system out without easy access to database.
					datasourceCachedInfo.OnTransactionAcquired();

					//The progress action passed to command.Handler.ExecuteCommand(), will notify the caller of
					//all progress reports. However, Report() should not be called on 'progress' directly while
					//it is in the ServerProgress. The boolean allows for Report() to be called on 'progress'.
					bool customProgressWasSet = false;
					// Stays null when the caller passed no progress, so handlers then get no
					// progress either. Each handler report sets the flag, which makes the loop
					// below re-send the Saving status before the next command.
					ServerProgress<RepositoryProgressInfo> progressAction = progress == null ?
						null :
						new ServerProgress<RepositoryProgressInfo>(o =>
						{
							customProgressWasSet = true;
							progress.Report(o);
							Log(o.ProgressText);
						});

					// Per callback type, this is the union of IDs reported by all commands; the
					// registered delegates use it after the loop.
					Dictionary<RepositoryAggregateSaveCallbackType, HashSet<long>> allAggregateCallbackList = new Dictionary<RepositoryAggregateSaveCallbackType, HashSet<long>>();

					// Change events for deletions are built now, before any command executes; new
					// and modified items get theirs in RecordChanges after commit. The List
					// constructor forces FromCommand to run immediately rather than lazily.
					var commandsToSaveChanges = new List<ChangedCommand>(allCommands.Where(c => c.Handler.ItemType != RepositoryItemType.None && c.CommandType.GetChangeType() == ChangeType.Deleted)
					.Select(c => new ChangedCommand(RepositoryItemChanged.FromCommand(this._session.DataSourceName, c), c)));


					foreach (Command command in allCommands)
					{
						cancellation.ThrowIfCancellationRequested();
						// The flag is cleared after the status is reset, so Saving is re-sent at
						// most once per handler report burst.
						if (progress != null && customProgressWasSet)
						{
							progress.Report(new RepositoryProgressInfo(RepositoryProgressInfo.Status.ProgressSaving));
							customProgressWasSet = false;
						}

						try
						{
							Stopwatch commandTimer = Stopwatch.StartNew();
							command.Handler.PreExecute(command.CommandItemType, command.CommandType, context, command.CommandData);
							ExecuteCommandResults commandResults = command.Handler.ExecuteCommand(
								command.CommandItemType, command.CommandType, context, (ServerRepositoryCommandData)command.CommandData,
								cancellation, progressAction);

							// The None sentinel means the command produced nothing to merge.
							if (commandResults != ExecuteCommandResults.None)
							{
								foreach (KeyValuePair<RepositoryItemType, HashSet<long>> refreshKVP in commandResults.GetRefreshClientItemList())
								{
									if (!allRefreshClientItemList.TryGetValue(refreshKVP.Key, out HashSet<long> existingRefreshKVP))
									{
										existingRefreshKVP = new HashSet<long>();
										allRefreshClientItemList.Add(refreshKVP.Key, existingRefreshKVP);
									}
									// Adding into a HashSet collapses IDs that several commands
									// both ask to refresh.
									existingRefreshKVP.AddRange(refreshKVP.Value);
								}

								// Each tuple holds the item ID first; the other two values go
								// straight to SetCreatedInfo.
								foreach (KeyValuePair<RepositoryItemType, List<Tuple<long, DateTime, long>>> createdKVP in commandResults.GetCreatedItemInfo())
								{
									foreach (Tuple<long, DateTime, long> tuple in createdKVP.Value)
										GetLastModifiedInfoForItem(createdKVP.Key, tuple.Item1, allLastModifiedInfo).SetCreatedInfo(tuple.Item2, tuple.Item3);
								}

								foreach (KeyValuePair<RepositoryItemType, List<Tuple<long, DateTime, long>>> modifiedKVP in commandResults.GetLastUpdatedItemInfo())
								{
									foreach (Tuple<long, DateTime, long> tuple in modifiedKVP.Value)
										GetLastModifiedInfoForItem(modifiedKVP.Key, tuple.Item1, allLastModifiedInfo).SetLastModifiedInfo(tuple.Item2, tuple.Item3);
								}

								foreach (KeyValuePair<RepositoryAggregateSaveCallbackType, HashSet<long>> itemKVP in commandResults.GetAggregateCallbackList())
								{
									if (!allAggregateCallbackList.TryGetValue(itemKVP.Key, out HashSet<long> existing))
									{
										existing = new HashSet<long>();
										allAggregateCallbackList.Add(itemKVP.Key, existing);
									}

									existing.AddRange(itemKVP.Value);
								}
							}

							Log(commandTimer.Elapsed, "Executed command " + command.CommandType);
						}
						catch (Exception exception)
						{
							Log("An error occurred while executing command " + command.CommandType);
							Log(exception);
							// Alter commands ran outside the transaction, so they are undone
							// explicitly; RollBackAlterCommands ends by throwing the exception it
							// was given.
							RollBackAlterCommands(context, alterCommandDataList, exception);
							throw;
						}
					}

					// Runs inside the transaction before commit. Registered types that no command
					// reported are skipped, and each delegate receives its distinct IDs as an
					// array.
					foreach (KeyValuePair<RepositoryAggregateSaveCallbackType, RepositoryAggregateSaveDelegate> itemKVP in _aggreateCallbackType2Callback)
					{
                        RepositoryAggregateSaveCallbackType key = itemKVP.Key;
                        RepositoryAggregateSaveDelegate action = itemKVP.Value;
                        HashSet<long> existing;
                        if (allAggregateCallbackList.TryGetValue(key, out existing))
							action(context, existing.ToArray());
					}

                    // The commit happens before change recording, so a failure while recording
                    // changes surfaces only after the repository changes are committed.
                    context.CommitTransaction();

					RecordChanges(allCommands, context, commandsToSaveChanges);
				}
			}

			Log(stopwatch.Elapsed, "Executed all " + allCommands.Count() + " commands");

			// Maps client-side IDs to the database IDs allocated during the save, so the client
			// can rewrite its references.
			foreach (SaveContext.AllocatedIDInfo allocatedID in context.AllocatedIDs)
			{
				results.AllocatedIDs.Add(new Meldanix.Configuration.Repository.ServerMethods.SaveRepositoryResults.AllocatedIDInfo()
				{
					Type = allocatedID.RepositoryItemType,
					OldID = allocatedID.ClientDatabaseID,
					NewID = allocatedID.DatabaseID,
					ScopeID = allocatedID.Scope
				});
			}
			foreach (KeyValuePair<ItemID, long> allocatedID in context.AllocatedGraphicalStyleIDList)
			{
				results.AllocatedGraphicalStyleIDs.Add(
					new Meldanix.Configuration.Repository.ServerMethods.SaveRepositoryResults.AllocatedGraphicalStyleIDInfo()
					{
						Type = allocatedID.Key.Type,
						ID = allocatedID.Key.DatabaseID,
						StyleID = allocatedID.Value
					});
			}
			// Each key pairs a life cycle ID with a shape ID, and the dictionary value is the
			// style allocated for that shape.
			foreach (var KeyValuePair in context.AllocatedGraphicalStyleIDsforLifeCycleShapes.Keys)
			{
				long styleID = context.AllocatedGraphicalStyleIDsforLifeCycleShapes[KeyValuePair];
				results.AllocatedLifeCycleShapeStyleIDs.Add(
					new Meldanix.Configuration.Repository.ServerMethods.SaveRepositoryResults.AllocatedLifeCycleShapeStyleIDInfo()
					{
						LifeCycleID = KeyValuePair.Key,
						ShapeID = KeyValuePair.Value,
						StyleID = styleID
					});
			}

			// Re-serializes only the collected IDs, without relationships. Failures are logged and
			// swallowed, because the save has already committed and its results must still be
			// returned.
			if (allRefreshClientItemList.Count > 0)
			{
				try
				{
					SerializationContext serializationContext = new SerializationContext(_session.DataSourceName);
					serializationContext.IncludeRelationships = false;
					foreach (KeyValuePair<RepositoryItemType, HashSet<long>> kvp in allRefreshClientItemList)
						serializationContext.RestrictItemTypeToOnlyIDs(kvp.Key, kvp.Value);

					IEnumerable<RepositoryItemDataList> itemDataLists = Serialize(allRefreshClientItemList.Keys, serializationContext, cancellation, progress);
					results.RefreshClientItemDatas = itemDataLists.ToDictionary((RepositoryItemDataList o) => o.Type);
				}
				catch (Exception ex)
				{
					ConfigurationLog.Write("Failed to refresh client items after save");
					ConfigurationLog.Write(ex);
				}
			}

			results.TasksToRefreshConfiguration = context.TasksToRefreshConfiguration;
			return results;
		}

		/// <summary>
		/// Builds one change event item for each new or modified command, followed by the deletion
		/// items captured before execution. After each command's own item come the sub-events its
		/// handler recorded; GetAndClearRecordedChanges also empties them. Commands whose handler
		/// item type is None produce nothing. All items are persisted as one change event,
		/// attributed to the session user at data source time.
		/// </summary>
		private void RecordChanges(IEnumerable<Command> allCommands, SaveContext context, List<ChangedCommand> deletedItems)
		{
			IList<IChangeEventItem> changeEventItems =
				allCommands
				.Where(c => c.Handler.ItemType != RepositoryItemType.None
					&& (c.CommandType.GetChangeType() == ChangeType.New || c.CommandType.GetChangeType() == ChangeType.Modified))
				.Select(c => new ChangedCommand(RepositoryItemChanged.FromCommand(this._session.DataSourceName, c), c))
				.ToList()
				.Concat(deletedItems)
				.Select(tuple => new { tuple, subEvents = tuple.Item2.Handler.GetAndClearRecordedChanges() })
				.SelectMany(a => new[] { a.tuple.Item1 }.Concat(a.subEvents), (a, e) => e)
				.ToList();

            ChangeEvent changeEvent = new ChangeEvent(context.Session.User, string.Empty, DataSource.GetDataSourceTime(this._session.DataSourceName), ChangeEventSource.ConfigurationClient);
			// Before Queueing Ensure ItemType is set.
			LogChangesWithoutType(changeEventItems);
            // Items without a migration type were just logged and are left out of tracking.
            changeEvent.QueueChangesForTracking(changeEventItems.Where(c => c.GetTypeId() != MigrationItemType.None));
			Meldanix.Configuration.ChangeRecorder.ChangeRecorder.Create(new Meldanix.Data.DatabaseContext(context.Session.DataSourceName)).PersistChanges(changeEvent);
		}

		/// <summary>
		/// Two-level get-or-create keyed by item type and then ID. The first call for a given type
		/// and ID creates the inner dictionary and the entry; later calls with the same pair return
		/// that same object.
		/// </summary>
		private RepositoryItemLastModifiedInfo GetLastModifiedInfoForItem(RepositoryItemType itemType, long id, Dictionary<RepositoryItemType, Dictionary<long, RepositoryItemLastModifiedInfo>> map)
		{
			RepositoryItemLastModifiedInfo info;
			Dictionary<long, RepositoryItemLastModifiedInfo> existing;
			if (!map.TryGetValue(itemType, out existing))
			{
				info = new RepositoryItemLastModifiedInfo(itemType, id);
				existing = new Dictionary<long, RepositoryItemLastModifiedInfo>();
				existing.Add(id, info);
				map.Add(itemType, existing);
			}
			else
			{
				if (!existing.TryGetValue(id, out info))
				{
					info = new RepositoryItemLastModifiedInfo(itemType, id);
					existing.Add(id, info);
				}
			}

			return info;
		}
		/// <summary>
		/// Writes one error per item under the Change Control profile, so items dropped from
		/// tracking leave a trace.
		/// </summary>
		private void LogChangesWithoutType(IList<IChangeEventItem> allChangeEventItems)
		{
			foreach (IChangeEventItem item in allChangeEventItems)
			{
				if (item.GetTypeId() == MigrationItemType.None)
				{
					Meldanix.Logging.Logger.ILogger.LogWithProfile(
						Microsoft.Extensions.Logging.LogLevel.Error,
						ChangeControlProfile,
						"The Migration Item Type for this change is None. Item name:  {0},  Item Change Type: {1}, Item ID: {2}, Table Name: {3}",
						item.GetItemName(), item.GetChangeType(), item.GetItemId(), item.GetTableName()
						);
				}
			}
		}

		/// <summary>
		/// Runs every command's Validate rather than stopping at the first error, so the client
		/// gets all errors at once; null means the command is valid.
		/// </summary>
		private CommandValidationResults ValidateCommands(SaveContext context, IEnumerable<Command> commandList)
		{
			CommandValidationResults results = new CommandValidationResults();
			foreach (Command command in commandList)
			{
				CommandValidationError error = command.Handler.Validate(
					command.CommandItemType, command.CommandType, context, command.CommandData);

				if (error != null)
					results.Add(error);
			}

			return results;
		}

		/// <summary>
		/// Times the parse and logs the command count; a parse failure is logged and then rethrown
		/// unchanged.
		/// </summary>
		private IEnumerable<Command> DeserializeCommands(Meldanix.Configuration.Repository.SaveCommandsInfo saveData)
		{
			IEnumerable<Command> allCommands;
			try
			{
				Stopwatch timer = Stopwatch.StartNew();
				allCommands = Command.ReadXmlList(saveData);
				Log(timer.Elapsed, "Deserialized " + allCommands.Count() + " commands");
			}
			catch (Exception e)
			{
				Log("An error occurred while deserializing the commands");
				Log(e);
				throw;
			}

			return allCommands;
		}

		/// <summary>
		/// Only commands carrying a saved lock item are checked. Each must be held according to the
		/// check for its type, and an unhandled lock type throws instead of being reported. Unheld
		/// items are gathered in a set before becoming NotLocked errors.
		/// </summary>
		private CommandValidationResults VerifyItemsLockedForCommands(SaveContext context, IEnumerable<Command> commandList)
		{
			HashSet<ItemID> invalidItems = new HashSet<ItemID>();
			// Lock items that are not yet saved are skipped, since they cannot be checked against
			// stored lock state.
			foreach (ItemID itemID in commandList.Where(o => o.ItemLockID != ItemID.None && o.ItemLockID.IsSaved).Select(o => o.ItemLockID))
			{
				bool locked = false;
				switch (itemID.Type)
				{
					// If adding new use cases be sure to update the rebuild repository items validation service
					case RepositoryItemType.LifeCycle:
						locked = _lifeCycleService.IsLockedByUser(this._session, itemID.DatabaseID);
						break;
					case RepositoryItemType.NotificationEvent:
						locked = Notification.IsLocked(_session, itemID.DatabaseID);
						break;
				case RepositoryItemType.BatchInfo:
						locked = ScanQueueProcess.IsLockedByUser(_session, itemID.DatabaseID);
						break;
					default:
						throw new Exception(string.Format("Unknown lock item type: {0}", itemID.Type));
				}

				if (!locked)
					invalidItems.Add(itemID);
			}

			CommandValidationResults results = new CommandValidationResults();
			foreach (ItemID itemID in invalidItems)
				results.Add(new CommandValidationError(itemID, CommandValidationErrorType.NotLocked));

			return results;
		}

		/*
				 * Standard Studio savepoint rollback functionality via TD.SetSavepoint and RollbackToSavepoint does not account
				 * for DB object creation, deletion and other DDL operations e.g. a savepoint rollback does not drop the tables
				 * which were created during the save operation. Hence, specific rollback functionality is introduced below
				 * to handle the above scenario.
				 * Alter command portion of ExecuteCommands() is refactored into a separate static method HandleAlterCommands().
				 * The necessary data for rollback (success/failure of alter queries) is cached in a class object AlterCommandMemento.
				 * RollBackAlterCommands() method deals with the rollback functionality.
				 * Failure of alter commands is a fatal scenario which will result in a Studio restart. This decision has been arrived at after
				 * due consideration of customer expectation (complex) and risk (high).
				 */

		internal static List<AlterCommandMemento> HandleAlterCommands(SaveContext context, IEnumerable<Command> commandList)
		{
			// Each memento is added before its command runs, so a command that fails partway is
			// also rolled back using whatever successful queries it recorded.
			List<AlterCommandMemento> alterCommandDataList = new List<AlterCommandMemento>();
			try
			{
				foreach (Command command in commandList)
				{
					// Only commands for which IsWVAlterCommand is true run here; the rest wait for
					// the transaction.
					if (!command.IsWVAlterCommand)
						continue;

					AlterCommandMemento memento = new AlterCommandMemento(command);
					alterCommandDataList.Add(memento);
					command.Handler.ExecuteAlterCommand(command.CommandItemType, command.CommandType, context, command.CommandData, memento);
				}
			}
			catch (Exception exception)
			{
				// The rollback covers every attempted command, including the failing one, and then
				// rethrows. The return below is therefore reached only when all alter commands
				// succeed.
				RollBackAlterCommands(context, alterCommandDataList, exception);
			}

			return alterCommandDataList;
		}

		/// <summary>
		/// Reverses the memento list in place and each memento's successful queries, so undo runs
		/// last-to-first at both levels. Example: A runs a1 and a2, then B fails after b1; undo
		/// order is b1, then a2, a1. This method always ends by throwing.
		/// </summary>
		internal static void RollBackAlterCommands(SaveContext context, List<AlterCommandMemento> alterCommandDataList, Exception exception)
		{
			alterCommandDataList.Reverse();
			foreach (AlterCommandMemento memento in alterCommandDataList)
			{
				memento.SuccessfulAlterQueries.Reverse();
				Command command = memento.Command;
				command.Handler.RollBackAlterCommand(command.CommandItemType, command.CommandType, context, command.CommandData, memento);
			}

			throw exception;
		}

		/// <summary>
		/// These overloads write to ConfigurationLog tagged with the session; the TimeSpan overload
		/// also records elapsed time.
		/// </summary>
		protected void Log(string format, params object[] args)
		{
			ConfigurationLog.Write(_session, 1, format, args);
		}

		protected void Log(TimeSpan timeSpan, string format, params object[] args)
		{
			ConfigurationLog.Write(_session, timeSpan, 1, format, args);
		}

		protected void Log(Exception e)
		{
			ConfigurationLog.Write(_session, 1, e);
		}

		/// <summary>
		/// One deserialized command: the handler chosen by item type and command type, the command
		/// data, and an optional lock item that must be held before the command can run.
		/// </summary>
		internal class Command
		{
			private const string XML_COMMANDS = "Commands";
			private const string XML_COMMAND = "Command";
			private const string XML_DATA = "Data";

			internal Command(RepositoryItemBase handler, RepositoryItemType commandItemType, RepositoryCommandType commandType, RepositoryCommandData commandData)
				: this(handler, commandItemType, commandType, commandData, RepositoryItemType.None, 0)
			{ }

			internal Command(
				RepositoryItemBase handler,
				RepositoryItemType commandItemType,
				RepositoryCommandType commandType,
				RepositoryCommandData commandData,
				RepositoryItemType itemLockType,
				long itemLockID
				)
			{
				Handler = handler;
				CommandItemType = commandItemType;
				CommandType = commandType;
				CommandData = commandData;

				// Can only have an item lock if we have valid lock type and id
				if (itemLockType == RepositoryItemType.None || itemLockID == 0)
				{
					ItemLockID = ItemID.None;
				}
				else
				{
					ItemLockID = new ItemID(itemLockType, itemLockID);
				}
			}

			public RepositoryItemType CommandItemType { get; private set; }
			public RepositoryCommandType CommandType { get; private set; }
			/// <summary>
			/// The unsigned casts test ranges in one comparison: (uint)(commandType - 116) &lt;= 5
			/// holds for values 116 through 121, because smaller values wrap to huge unsigned
			/// numbers. The second test likewise holds for 167 through 169. Any command on an
			/// ESignatureReportTemplate item also counts.
			/// </summary>
			public bool IsWVAlterCommand
			{
				get
				{
					RepositoryCommandType commandType = CommandType;
                    if ((uint)(commandType - 116) <= 5u || commandType == RepositoryCommandType.ExecuteWorkViewTransaction || (uint)(commandType - 167) <= 2u)
					{
						return true;
					}
					if (CommandItemType == RepositoryItemType.ESignatureReportTemplate)
					{
						return true;
					}
					return false;
				}
			}

			public ItemID ItemLockID { get; private set; }
			public RepositoryCommandData CommandData { get; private set; }
			public RepositoryItemBase Handler { get; private set; }

			/// <summary>
			/// The settings drop comments, processing instructions and whitespace, so the parser
			/// sees only elements and text. CloseInput is false because the StringReader is
			/// disposed by its own using. The list is fully built before either reader is disposed.
			/// </summary>
			public static IEnumerable<Command> ReadXmlList(SaveCommandsInfo savedCommandsInfo)
			{
				using (StringReader stringReader = new StringReader(savedCommandsInfo.CommandsXml))
				{
					XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
					xmlReaderSettings.IgnoreComments = true;
					xmlReaderSettings.IgnoreProcessingInstructions = true;
					xmlReaderSettings.IgnoreWhitespace = true;
					xmlReaderSettings.CloseInput = false;
					xmlReaderSettings.CheckCharacters = false;

					using (XmlReader xmlReader = XmlReader.Create(stringReader, xmlReaderSettings))
					{
						return Command.ReadXmlList(xmlReader, savedCommandsInfo);
					}
				}
			}

			/// <summary>
			/// Expects a Commands root holding Command elements. Each Command carries type,
			/// reptype, ItemLock_Type and ItemLock_ID attributes and a Data child, whose payload
			/// ServerRepositoryCommandData reads. Any other element name throws.
			/// </summary>
			public static IEnumerable<Command> ReadXmlList(XmlReader xmlReader, SaveCommandsInfo savedCommandsInfo)
			{
				List<Command> commands = new List<Command>();
				// The reader has not been advanced yet, so one Read moves it onto the first node.
				if (xmlReader.NodeType == XmlNodeType.None)
				{
					// Fix-up an "empty" reader to be valid
					xmlReader.Read();
				}
				while (xmlReader.NodeType == XmlNodeType.XmlDeclaration)
				{
					xmlReader.Read();
				}

				if (!string.Equals(xmlReader.Name, XML_COMMANDS, StringComparison.Ordinal))
					throw new Exception("Unexpected xml element " + xmlReader.Name);

				if (!xmlReader.IsEndElement(XML_COMMANDS))
				{
					xmlReader.Read();

					while (!xmlReader.IsEndElement(XML_COMMANDS))
					{
						if (!string.Equals(xmlReader.Name, XML_COMMAND, StringComparison.Ordinal))
							throw new Exception("Unexpected xml element " + xmlReader.Name);

						RepositoryItemType type = RepositoryItemType.None;
						RepositoryCommandType commandType = 0;
						RepositoryItemType itemLockType = RepositoryItemType.None;
						long itemLockID = 0;
						// Unknown attributes are ignored. A missing type leaves the command type 0
						// and a missing reptype leaves None. Enum.Parse throws on unrecognized
						// names, and Convert.ToInt64 throws on non-numeric IDs.
						if (xmlReader.MoveToFirstAttribute())
						{
							do
							{
								if (string.Equals(xmlReader.Name, "type", StringComparison.Ordinal))
									commandType = (RepositoryCommandType)Enum.Parse(typeof(RepositoryCommandType), xmlReader.Value);
								else if (string.Equals(xmlReader.Name, "reptype", StringComparison.Ordinal))
									type = (RepositoryItemType)Enum.Parse(typeof(RepositoryItemType), xmlReader.Value);
								else if (string.Equals(xmlReader.Name, "ItemLock_Type", StringComparison.Ordinal))
									itemLockType = (RepositoryItemType)Enum.Parse(typeof(RepositoryItemType), xmlReader.Value);
								else if (string.Equals(xmlReader.Name, "ItemLock_ID", StringComparison.Ordinal))
									itemLockID = Convert.ToInt64(xmlReader.Value);
							}
							while (xmlReader.MoveToNextAttribute());
						}

						xmlReader.Read();

						if (!string.Equals(xmlReader.Name, XML_DATA, StringComparison.Ordinal))
							throw new Exception("Unexpected xml element " + xmlReader.Name);
						xmlReader.Read();

						ServerRepositoryCommandData commandData = new ServerRepositoryCommandData(xmlReader, savedCommandsInfo);

						// Two reads step past the data payload before the next command or the
						// closing Commands tag is examined.
						xmlReader.Read();

						xmlReader.Read();

						// The handler is found from both item type and command type; the error
						// message includes the item type only when one was given.
						if (!RepositoryItemFactory.TryGetCommandHandler(type, commandType, out RepositoryItemBase handler))
						{
							if (type == RepositoryItemType.None)
								throw new Exception("Unknown command: " + commandType);
							else
								throw new Exception("Unknown command: " + commandType + " (Type: " + type + ")");
						}

						Command command = new Command(handler, type, commandType, commandData, itemLockType, itemLockID);
						commands.Add(command);
					}
				}

				xmlReader.Read();

				return commands;
			}
		}

		/// <summary>
		/// Keeps one cache entry per data source that names the user holding the save transaction.
		/// The first saver adds its own info. A later saver finds the existing entry, reports that
		/// user's name and start time as progress, and overwrites the entry once its own
		/// transaction is acquired.
		/// </summary>
		private class DatasourceCachedTransactionInfo : IDisposable
		{
			private class TransactionInfo
			{
				public long UserID { get; set; }
				public string UserDisplayName { get; set; }
				public DateTime SinceDateTime { get; set; }
			}

			private readonly ServerCache _dsCache;
			private readonly Session _session;
			private readonly TransactionInfo _txnInfo;
			/// <summary>
			/// True when another saver's entry already existed at construction, so this one must
			/// publish its info after acquiring the transaction.
			/// </summary>
			private readonly bool _setAfterTxnAcquired;

			public DatasourceCachedTransactionInfo(Session session, IProgress<RepositoryProgressInfo> progress)
			{
				_session = session;
				_txnInfo = CreateInfoForSession();
				_dsCache = DataSource.GetCache(_session.DataSourceName);

				TransactionInfo currentTxnInfo;
				// When TryAddItem adds the entry the work is done; otherwise currentTxnInfo holds
				// the other saver's info used for the waiting message.
				if (_dsCache.TryAddItem(CacheKey.DatasourceRepositorySaveWriteTransactionInfo, () => _txnInfo, out currentTxnInfo))
				{
					_setAfterTxnAcquired = false;
					return;
				}

				_setAfterTxnAcquired = true;
				// Report progress if something else is already in txn
				if (progress != null)
				{
					string progressText = CreateProgressTextForTransactionInfo(currentTxnInfo);
					progress.Report(new RepositoryProgressInfo(RepositoryProgressInfo.Status.ProgressWaitingForSaveLock) { ProgressText = progressText });
				}
			}

			/// <summary>
			/// The finalizer runs the same removal as Dispose, so the entry is cleared even if
			/// Dispose is never called.
			/// </summary>
			~DatasourceCachedTransactionInfo()
			{
				Dispose(false);
			}

			public void OnTransactionAcquired()
			{
				if (_setAfterTxnAcquired)
				{
					// The start time is refreshed at acquisition, so waiting users see when this
					// save actually got the transaction.
					_txnInfo.SinceDateTime = DataSource.GetDataSourceTime(_session.DataSourceName);
					_dsCache.AddItem(CacheKey.DatasourceRepositorySaveWriteTransactionInfo, _txnInfo, true);
				}
			}

			private TransactionInfo CreateInfoForSession()
			{
				return new TransactionInfo()
				{
					UserID = _session.User.ID,
					UserDisplayName = _session.User.DisplayName,
					SinceDateTime = DataSource.GetDataSourceTime(_session.DataSourceName)
				};
			}

			private string CreateProgressTextForTransactionInfo(TransactionInfo transInfo)
			{
				return string.Format("Another user ({0} - {1}) is currently saving their changes.\nWaiting for their changes to be saved.",
					transInfo.UserDisplayName, transInfo.SinceDateTime);
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			protected virtual void Dispose(bool disposing)
			{
				// Only remove if we've set it and it's ours
				TransactionInfo currentInfo;
				// Reference comparison, so an entry replaced by another saver is left in place.
				if (_dsCache.TryGetItem(CacheKey.DatasourceRepositorySaveWriteTransactionInfo, out currentInfo) && _txnInfo == currentInfo)
				{
					_dsCache.RemoveItem(CacheKey.DatasourceRepositorySaveWriteTransactionInfo, false);
				}
			}
		}

		/// <summary>
		/// Builds the set of item groups the session may use from licenses and privileges.
		/// ESignature and RelatedContentExternalI18N are always set, and Concierge and
		/// MobileConcierge follow the same license. BatchQueues needs the license plus the
		/// privilege with overrides. Workflow and Workview each need their license plus a manager
		/// or administrator user or a listed right.
		/// </summary>
		public static RepositoryItemTypeGroup GetAllAllowedGroups(Session session)
		{
			LicenseManager lm = LicenseManager.GetLicenseManager(session.DataSourceName);
			RepositoryItemTypeGroup groups = RepositoryItemTypeGroup.None;
			groups = groups.SetFlag(RepositoryItemTypeGroup.ScriptingService, lm.IsProductLicensed(ProductType.ScriptingService));
			groups = groups.SetFlag(RepositoryItemTypeGroup.ESignature, true);
			groups = groups.SetFlag(RepositoryItemTypeGroup.EDocPackaging, WorkflowServerUtils.IsDocumentPacketsLicensed(session.DataSourceName));
			groups = groups.SetFlag(RepositoryItemTypeGroup.RelatedContentExternalI18N, true);

			groups = groups.SetFlag(RepositoryItemTypeGroup.BatchQueues, lm.IsProductLicensePresent(ProductType.BatchAdministratorUtility) &&
				User.AccessPermissionsWithOverrides(session, ClientPrivilege.ChangeBatchQueueSettings));

			groups = groups.SetFlag(RepositoryItemTypeGroup.UMConnectionSets, User.AccessPermissions(session, ClientPrivilege.ManageUnityClientHosts));
			groups = groups.SetFlag(RepositoryItemTypeGroup.UnityForms, lm.IsProductLicensed(ProductType.UnityForms));
			groups = groups.SetFlag(RepositoryItemTypeGroup.Concierge, lm.IsProductLicensed(ProductType.ConciergeUIControls));
			groups = groups.SetFlag(RepositoryItemTypeGroup.MobileConcierge, lm.IsProductLicensed(ProductType.ConciergeUIControls));
			groups = groups.SetFlag(RepositoryItemTypeGroup.FindMobileSearch, lm.IsProductLicensed(ProductType.FindMobileSearch));

			bool workflowLicensed = WorkflowServerUtils.IsWorkflowLicensed(session.DataSourceName);
			if (workflowLicensed)
			{
				workflowLicensed = session.User.IsManagerOrAdministrator ||
					session.HasPermission(ConfigurationRight.ManageWorkflow) ||
					session.HasPermission(ConfigurationRight.ArchitectModel);
			}
			groups = groups.SetFlag(RepositoryItemTypeGroup.Workflow, workflowLicensed);

			bool workViewLicensed = LegacyWorkView.IsWorkViewLicensed(session.DataSourceName);
			if (workViewLicensed)
			{
				workViewLicensed = session.User.IsManagerOrAdministrator || User.AccessPermissions(session, ClientPrivilege.ManageStudyTables);
			}
			groups = groups.SetFlag(RepositoryItemTypeGroup.Workview, workViewLicensed);

			// Starts true, so ScanTeams has no license check; only the user's role or the
			// ManageBatchScanning right decides it.
			bool allScanTeams = true;
			if (allScanTeams)
			{
				allScanTeams = session.User.IsManagerOrAdministrator ||
					session.HasPermission(ConfigurationRight.ManageBatchScanning);
			}
			groups = groups.SetFlag(RepositoryItemTypeGroup.ScanTeams, allScanTeams);
			return groups;
		}

		/// <summary>
		/// False when no handler exists for the type or the handler lists no groups. True when any
		/// of the handler's groups is allowed; for example, a handler in Workflow and Workview
		/// passes for a user allowed only Workview. The allowed groups are rebuilt on every call.
		/// </summary>
		public static bool GetIsAllowedRepositoryItemType(Session session, RepositoryItemType itemType)
		{
			if (!RepositoryItemFactory.TryGetRepositoryItemHandler(itemType, out RepositoryItemBase itemHandler))
			{
				return false;
			}

			RepositoryItemTypeGroup indicatedGroups = GetAllAllowedGroups(session);
			foreach (RepositoryItemTypeGroup group in itemHandler.ItemGroups)
			{
				if (indicatedGroups.IsFlagSet(group))
					return true;
			}

			return false;
		}
	}
}
