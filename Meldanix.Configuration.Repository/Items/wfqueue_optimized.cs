/*
 * Keeps a workflow queue's links in the configuration repository: timers, transitions, workflow
 * events, inbox filters, ad hoc tasks, document types for security keywords, and user or group
 * privileges. Each link is added or removed through Repository.RelationshipManager under its own
 * relationship key. The attach and detach methods throw when the manager reports no change, and
 * otherwise raise an event or property notification. The queue also works out which life cycles
 * and queues its life cycle's actions add to or transition to, caches both sets in fields, and
 * raises change events. Static helpers look up queues, and initialization creates default task
 * lists for unsaved queues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Types;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Configuration.Repository.Events;
using FenteLor;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Services.Client;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>
	/// Represents a WFQueue in configuration.
	/// </summary>
	public partial class WFQueue : RepositoryItem<lcstate>, Interfaces.ILifeCycleScope, Interfaces.IWFScope, Interfaces.ILifeCycleOrQueue, Interfaces.IUserGroupAccess, IQueue, Interfaces.ISmallImage, Interfaces.ILargeImage, Interfaces.IItemDocumentation, Meldanix.Configuration.Repository.Interfaces.IConfigReportItem, Interfaces.IItemConfigVersion, IScopedUnder
	{
		#region Methods Public

		/// <summary>
		/// The life cycle check comes first, so a timer from another life cycle is never linked. A
		/// false result from TryAddChildAsync means the timer is already a child under the Timer
		/// key and is reported as TimerAlreadyInQueueException. Only after the link is stored does
		/// the event fire and the timer get notified.
		/// </summary>
		internal async Task AttachTimerAsync( WFTimer timer, CancellationToken cancellation )
		{
			WFLifeCycle lifeCycle = await GetLifeCycleAsync( cancellation );
			if( await timer.GetLifeCycleAsync( cancellation ) != lifeCycle )
			{
				throw new Exception( String.Format( "Timer {0} does not belong in same Life Cycle as Queue {1}", timer.Name, Name ) );
			}

			if( await Repository.RelationshipManager.TryAddChildAsync( this, timer, RelationshipKeys.Workflow.Queue.Timer, cancellation ) == false )
			{
				throw new TimerAlreadyInQueueException( this, timer );
			}

			await TimerAttachedOrDetachedEvent.FireEventAsync( this, new TimerEventArgs( this, timer ) );
			timer.OnAddedOrRemovedFromQueue( this );
		}

		/// <summary>
		/// Removal cannot be cancelled because it passes CancellationToken.None. A false result
		/// means the timer was not attached. Attach and detach raise the same event and make the
		/// same timer callback.
		/// </summary>
		internal async Task DetachTimerAsync( WFTimer timer )
		{
			if( await Repository.RelationshipManager.RemoveChildAsync( this, timer, RelationshipKeys.Workflow.Queue.Timer, CancellationToken.None ) == false )
			{
				throw new Exception( String.Format( "Queue {0} does not contain Timer {1}", Name, timer.Name ) );
			}

			await TimerAttachedOrDetachedEvent.FireEventAsync( this, new TimerEventArgs( this, timer ) );
			timer.OnAddedOrRemovedFromQueue( this );
		}

		/// <summary>
		/// Two checks must pass before linking: the transition shares this queue's life cycle, and
		/// its from-queue is this queue. A duplicate link throws. Unlike timers, attaching and
		/// detaching raise separate events.
		/// </summary>
		private async Task AttachTranstionAsync( WFTransition transition, CancellationToken cancellation )
		{
			WFLifeCycle lifeCycle = await GetLifeCycleAsync( cancellation );
			if( await transition.GetLifeCycleAsync( cancellation ) != lifeCycle )
			{
				throw new Exception( String.Format( "Transition {0} does not belong in same Life Cycle as Queue {1}", transition.Name, Name ) );
			}

			if( await transition.GetFromQueueAsync() != this )
			{
				throw new Exception( String.Format( "Transition {0} cannot be attached to Queue {1} the StartQueue value must match", transition.Name, Name ) );
			}

			if( await Repository.RelationshipManager.TryAddChildAsync( this, transition, RelationshipKeys.Workflow.Queue.Transition, cancellation ) == false )
			{
				throw new Exception( String.Format( "Queue {0} already contains Transition {1}", Name, transition.Name ) );
			}

			await TransitionAttachedEvent.FireEventAsync( this, new TransitionEventArgs( this, transition ) );
		}

		private async Task DetachTransitionAsync( WFTransition transition )
		{
			if( await Repository.RelationshipManager.RemoveChildAsync( this, transition, RelationshipKeys.Workflow.Queue.Transition, CancellationToken.None ) == false )
			{
				throw new Exception( String.Format( "Queue {0} does not contain Transition {1}", Name, transition.Name ) );
			}

			await TransitionDetachedEvent.FireEventAsync( this, new TransitionEventArgs( this, transition ) );
		}

		/// <summary>
		/// The transition is created from this queue to toQueue first, optionally copying graphic
		/// settings from another transition, and is then attached. The attach checks can still
		/// throw after creation.
		/// </summary>
		internal async Task<WFTransition> AddTransitionToQueueAsync( WFQueue toQueue, WFTransition copyGfxSettingsFromTransition, CancellationToken cancellation )
		{
			WFTransition transition = await WFTransition.CreateAsync( Repository, this, toQueue, copyGfxSettingsFromTransition, cancellation );
			await AttachTranstionAsync( transition, cancellation );

			return transition;
		}

		internal async Task<WFTransition> DeleteTransitionToQueueAsync( WFQueue toQueue, CancellationToken cancellation )
		{
			// The search stops at the first transition whose to-queue is toQueue, so at most one
			// transition is removed per call.
			WFTransition transition = null;
			IEnumerable<WFTransition> transitions = await GetTransitionsAsync( cancellation );
			foreach( WFTransition curTrans in transitions )
			{
				if( await curTrans.GetToQueueAsync() == toQueue )
				{
					transition = curTrans;
					break;
				}
			}

			// The transition is detached, which raises the detached event, before it is deleted
			// from the repository.
			await DetachTransitionAsync( transition );

			await WFTransition.DeleteAsync( transition, cancellation );

			return transition;
		}

		internal async Task AddWorkflowEventAsync( WFEvent wfevent, CancellationToken cancellation )
		{
			// The event's name is passed with the relationship and reused in the error message.
			string name = await wfevent.GetNameAsync();
			if( await Repository.RelationshipManager.TryAddChildAsync( this, wfevent, RelationshipKeys.Workflow.Queue.WFEvent, name, cancellation ) == false )
			{
				throw new Exception( String.Format( "Event {0} cannot be added to queue {1}", name, Name ) );
			}

			// The same event is raised for both attach and detach.
			await WFEventAttachedOrDetachedEvent.FireEventAsync( this, new WorkflowEventEventArgs( wfevent ) );
		}

		internal async Task DetachWorkflowEventAsync( WFEvent wfevent )
		{
			if( await Repository.RelationshipManager.RemoveChildAsync( this, wfevent, RelationshipKeys.Workflow.Queue.WFEvent, CancellationToken.None ) == false )
			{
				throw new Exception( String.Format( "Queue {0} does not contain Event {1}", Name, wfevent.Name ) );
			}

			await WFEventAttachedOrDetachedEvent.FireEventAsync( this, new WorkflowEventEventArgs( wfevent ) );
		}

		/// <summary>
		/// A filter may be any RepositoryItem. After the link is stored, OnInboxFilterAttached runs
		/// and the InboxFilters property change notifies bindings.
		/// </summary>
		internal async Task AttachInboxFilterAsync( RepositoryItem filter, CancellationToken cancellation )
		{
			if( await Repository.RelationshipManager.TryAddChildAsync( this, filter, RelationshipKeys.Workflow.Queue.InboxFilters, cancellation ) == false )
			{
				throw new Exception( String.Format( "Queue {0} already contains the inbox filter {1}", Name, filter.Name ) );
			}

			OnInboxFilterAttached( filter );
			OnPropertyChanged( BindingEventArgs.InboxFilters );
		}

		internal async Task DetachInboxFilterAsync( RepositoryItem filter )
		{
			if( await Repository.RelationshipManager.RemoveChildAsync( this, filter, RelationshipKeys.Workflow.Queue.InboxFilters, CancellationToken.None ) == false )
			{
				throw new Exception( String.Format( "Queue {0} does not contain the inbox filter {1}", Name, filter.Name ) );
			}

			OnInboxFilterDetached( filter );
			OnPropertyChanged( BindingEventArgs.InboxFilters );
		}

		internal async Task MoveAdhocTaskToIndexAsync( WFTaskList adhocTask, int toIndex )
		{
			// The sequence-changed event fires only when MoveToIndexAsync reports true.
			if( await Repository.RelationshipManager.MoveToIndexAsync( this, adhocTask, toIndex, RelationshipKeys.Workflow.Queue.TaskList_AdhocTasks, CancellationToken.None ) )
			{
				await AdhocTaskSequenceChangedEvent.FireEventAsync( this, EventArgs.Empty );
			}
		}

		/// <summary>
		/// Gets the index of the adhoc task.
		/// </summary>
		/// <param name="adhocTask">The adhocTask to get the index of.</param>
		/// <returns>An <see cref="int"/> of the index.</returns>
		/// <exception cref="Exception">Ad hoc task {0} is not in queue {1}</exception>
		public async Task<int> GetAdhocTaskIndexAsync( WFTaskList adhocTask, CancellationToken cancellation = default )
		{
			int index = await Repository.RelationshipManager.IndexOfAsync( this, adhocTask, RelationshipKeys.Workflow.Queue.TaskList_AdhocTasks, cancellation );
			// A negative index from IndexOfAsync means the task is not in this queue's ad hoc
			// list. That case throws instead of returning the index.
			if( index < 0 )
			{
				throw new Exception( string.Format( "Ad hoc task {0} is not in queue {1}", adhocTask.Name, Name ) );
			}

			return index;
		}

		internal async Task AttachRespectKeywordDocumentTypeAsync( DocumentType documentType, CancellationToken cancellation )
		{
			// Links the document type under the DocumentType_SecurityKWs key. A duplicate throws,
			// and any successful change calls OnRespectSecurityKeywordsDocumentTypesChanged.
			if( await Repository.RelationshipManager.TryAddChildAsync( this, documentType, RelationshipKeys.Workflow.Queue.DocumentType_SecurityKWs, cancellation ) == false )
			{
				throw new Exception( String.Format( "Document type {0} is already in the queue {1}", documentType.Name, Name ) );
			}

			OnRespectSecurityKeywordsDocumentTypesChanged();
		}

		internal async Task DetachRespectKeywordDocumentTypeAsync( DocumentType documentType )
		{
			if( await Repository.RelationshipManager.RemoveChildAsync( this, documentType, RelationshipKeys.Workflow.Queue.DocumentType_SecurityKWs, CancellationToken.None ) == false )
			{
				throw new Exception( String.Format( "Document type {0} is not in the queue {1}", documentType.Name, Name ) );
			}

			OnRespectSecurityKeywordsDocumentTypesChanged();
		}

		/// <summary>
		/// Adds or sets the UserOrGroupQueuePrivileges for this queue
		/// </summary>
		public async Task SetUserOrGroupQueuePrivilegesAsync( UserOrGroupQueuePrivileges priv, CancellationToken cancellation )
		{
			IRelationshipChildItemData rci;
			RepositoryRelationshipKey privilegeKey;
			// The item type picks the relationship key: User uses User_UserPriv, UserGroup uses
			// UserGroup_UserGroupPriv, and any other type throws ArgumentException before the
			// repository is touched.
			switch( priv.UserOrUserGroup.RepositoryItemType )
			{
				case RepositoryItemType.User:
					{
						privilegeKey = RelationshipKeys.Workflow.Queue.User_UserPriv;
					}
					break;

				case RepositoryItemType.UserGroup:
					{
						privilegeKey = RelationshipKeys.Workflow.Queue.UserGroup_UserGroupPriv;
					}
					break;

				default:
					{
						throw new ArgumentException( string.Format( "Invalid repository item type for queue privilege", priv.UserOrUserGroup.RepositoryItemType ) );
					}
			}

			// Existing child data means this user or group already has privileges on the queue.
			// The call then updates that entry instead of adding another.
			rci = await Repository.RelationshipManager.GetChildValueAsync( this, priv.UserOrUserGroup, privilegeKey, cancellation );
			if( rci == null )
			{
				// The privileges object is stored as the relationship's data when the link is
				// first created.
				if( await Repository.RelationshipManager.TryAddChildAsync( this, priv.UserOrUserGroup, privilegeKey, priv, cancellation ) == false )
				{
					throw new Exception( "Unable to add relationship" );
				}
			}
			else
			{
				// Replacing Data changes the existing relationship in place, so one user or group
				// never has two privilege entries.
				rci.Data = priv;
			}
		}

		/// <summary>
		/// Removes the UserOrGroupQueuePrivleges for user or user group
		/// </summary>
		public async Task RemoveUserOrGroupQueuePrivilegesAsync( RepositoryItem userOrUserGroup )
		{
			// Uses the same key choice as the setter. Removing privileges that were never set
			// throws, with a message naming the user or the group.
			switch( userOrUserGroup.RepositoryItemType )
			{
				case RepositoryItemType.User:
					{
						if( await Repository.RelationshipManager.RemoveChildAsync( this, userOrUserGroup, RelationshipKeys.Workflow.Queue.User_UserPriv, CancellationToken.None ) == false )
						{
							throw new Exception( string.Format( "User '{0}' did not have privilege to Queue {1}", userOrUserGroup.Name, Name ) );
						}
					}
					break;

				case RepositoryItemType.UserGroup:
					{
						if( await Repository.RelationshipManager.RemoveChildAsync( this, userOrUserGroup, RelationshipKeys.Workflow.Queue.UserGroup_UserGroupPriv, CancellationToken.None ) == false )
						{
							throw new Exception( string.Format( "User Group '{0}' did not have privilege to Queue {1}", userOrUserGroup.Name, Name ) );
						}
					}
					break;

				default:
					{
						throw new ArgumentException( string.Format( "Invalid repository item type for queue privilege", userOrUserGroup.RepositoryItemType ) );
					}
			}
		}

		/// <exceptions cref="ArgumentException">
		///      Thrown when queue is not load balanced <br />
		///      --OR-- <br />
		///      When a member in the input collections is not the correct type
		///      for this load balanced queue.
		/// </exceptions>
		public IEnumerable<KeyValuePair<RepositoryItem, long>> GetLbWorkCountAssignedToMembers( params RepositoryItem[] members )
		{
			// This is an iterator, so the type check and the service call run only when the result
			// is enumerated, not when the method is called. A queue that is not load balanced
			// yields an empty sequence.
			if( IsLoadBalanced )
			{
				// Check to see that the member collections are of the valid type
				if( members.Any( o => GetLbMemberType( o.RepositoryItemType ) != LoadBalanceMemberType ) )
				{
					throw new ArgumentException( "The member types to check against must match the load balance member type of the queue" );
				}

				List<KeyValuePair<RepositoryItem, long>> ret;
				// C# does not allow yield return inside a try block that has a catch clause, so
				// results are collected into ret first and yielded afterwards.
				try
				{
					// Swallow any exception, return an empty list and log.
					Repository.GetLbWorkCountAssignedToMembers(this, out ret, members);
				}
				catch
				{
					// On failure the call is logged and ret is cleared, so enumeration ends
					// without items instead of throwing.
					ret = null;
					ConfigurationLog.Write( "Service call to get load balance work assignments failed for {0}", ToString() );
				}

				if( ret != null )
				{
					foreach( KeyValuePair<RepositoryItem, long> r in ret )
					{
						yield return r;
					}
				}
			}
		}

		/// <summary>
		/// Same collect-then-yield pattern as the load balance query, but without any load balance
		/// check. A failed service call is logged and yields nothing.
		/// </summary>
		public IEnumerable<KeyValuePair<RepositoryItem, long>> GetItemCountOwnedByUsers( List<User> users )
		{
			List<KeyValuePair<RepositoryItem, long>> ret;
			try
			{
				// Swallow any exception, return an empty list and log.
				Repository.DoUsersOwnItemsInQueue(this, out ret, users);
			}
			catch
			{
				ret = null;
				ConfigurationLog.Write( "Service call to get owned items count failed for {0}", ToString() );
			}

			if( ret != null )
			{
				foreach( KeyValuePair<RepositoryItem, long> r in ret )
				{
					yield return r;
				}
			}
		}

		public async Task<bool> IsTaskItemUsedInQueueAsync( Interfaces.ITaskItem taskItem, CancellationToken cancellation )
		{
			// The task item is reachable from this queue when a shortest path exists following
			// child links. Any non-empty path counts as use. The cast throws if the task item is
			// not a RepositoryItem.
			IEnumerable<IRepositoryItem> result = await RepositoryPath.GetShortestPathAsync( this, (RepositoryItem)taskItem, RepositoryPathFollow.Children );
			return EnumerableUtils.HasItems( result );
		}

        /// <summary>
        /// Updates the adds to life cycles and queues.
        /// </summary>
        public Task UpdateAddsToLifeCyclesAndQueuesAsync( bool forceCalculate )
        {
			// Allow this new function to be used while this remains in any place previously used.
           return UpdateAddsToLifeCyclesAndQueuesAndTransitionsToQueuesAsync( forceCalculate );
        }

		/// <summary>
		/// Updates the adds to life cycles and queues.
		/// </summary>
		public async Task UpdateAddsToLifeCyclesAndQueuesAndTransitionsToQueuesAsync( bool forceCalculate )
		{
			// Nothing is recalculated unless the caller forces it or the global setting allows
			// life cycle navigation in the graphical editor. The calculation is also skipped when
			// the queue has no life cycle or its life cycle disallows these updates.
			if( !forceCalculate && !Repository.WorkflowGlobals.AllowLCNavigationInGraphicalEditor )
			{
				return;
			}

			WFLifeCycle lc = await GetLifeCycleAsync( CancellationToken.None );
			if( lc == null || !lc.AllowQueueAddAndTransitionUpdates )
			{
				return;
			}

			// Cancelling the previous source makes an earlier run still in progress stop at its
			// next cancellation check, so it never overwrites newer results. The new source is
			// stored before awaiting, so a later call can cancel this run.
			if( _updateAddsToLifeCyclesAndTransitionsToQueuesCancelToken != null )
			{
				_updateAddsToLifeCyclesAndTransitionsToQueuesCancelToken.Cancel();
			}

			CancellationTokenSource cst = new CancellationTokenSource();
			_updateAddsToLifeCyclesAndTransitionsToQueuesCancelToken = cst;

			await UpdateAddsToLifeCyclesAndQueuesAndTransitionsToQueuesImplAsync( cst.Token );
		}
		/// <summary>
		/// Walks every WFAction under the queue's life cycle whose task type has a registered
		/// service. It asks that service for add-to targets and transition targets, keeping only
		/// those from actions reachable from this queue. The cached sets are replaced only when
		/// there is something to change, and change events are raised after the try block.
		/// </summary>
		public async Task UpdateAddsToLifeCyclesAndQueuesAndTransitionsToQueuesImplAsync( CancellationToken cancellation )
		{
			// Applies the client culture settings to the thread that starts the calculation.
			ClientCultureSettings.SetOnThread( System.Threading.Thread.CurrentThread );

			bool fireAddsToLifeCyclesAndQueuesChangedEvent = false;
			bool fireTransitionsToQueuesChangedEvent = false;

			try
			{
				RepositoryItemSortedList addsToList = new RepositoryItemSortedList();
				RepositoryItemSortedList transToList = new RepositoryItemSortedList();

				WFLifeCycle lc = await GetLifeCycleAsync( CancellationToken.None ).ConfigureAwait( false );
				if( lc != null )
				{
					ITaskTypeAddOrTransitionItemInfoService service;
					WFAction[] actions = ( await lc.GetDecendantsAsync( RepositoryItemType.WFAction, cancellation ) ).Cast<WFAction>().ToArray();

					foreach( WFAction action in actions )
					{
						if( Repository.WorkflowGlobals.TaskManagerService.TryGetServiceForTaskType( action.TaskTypeID, out service ) )
						{
							bool? isTaskItemUsedInQueue = null;
							// Memoizes the reachability test per action. It runs only when a new
							// candidate target appears, and at most once. For example, an action
							// with three new add-to targets triggers one path search, and if that
							// search finds nothing none of the three is added.
							async Task<bool> getIsTaskItemUsedInQueueAsync()
							{
								if( isTaskItemUsedInQueue == null )
								{
									isTaskItemUsedInQueue = await IsTaskItemUsedInQueueAsync( action, cancellation );
								}

								return isTaskItemUsedInQueue.Value;
							}

							// Checked once per action, so a superseded run stops between actions.
							cancellation.ThrowIfCancellationRequested();

							Meldanix.Workflow.Tasks.ITaskConfiguration cfg = await action.GetConfigurationAsync( cancellation ).ConfigureAwait( false );
							// The service receives the action's task configuration together with
							// the life cycle and its IsUnity flag.
							ConfigurationArgs args = new ConfigurationArgs( Repository, cfg, lc, lc.IsUnity );

							foreach( Meldanix.Common.Core.Configuration.ItemID itemID in service.GetAddsTo( args ) )
							{
								RepositoryItem item = await Repository.TryGetRepositoryItemAsync<RepositoryItem>( itemID, cancellation );
								if( item != null )
								{
									// Life cycles and queues are added directly as add-to targets.
									if( item is WFLifeCycle || item is WFQueue )
									{
										if( !addsToList.Contains( item ) )
										{
											if( await getIsTaskItemUsedInQueueAsync() )
											{
												addsToList.Add( item );
											}
										}
									}
									else if( item is Interfaces.ILifeCycleScope scope && ( await scope.GetLifeCycleAsync( CancellationToken.None ) != null ) )
									{
										// For any other item with a life cycle scope, that scope's
										// LifeCycle is added, provided the awaited lookup
										// confirmed it is non-null.
										if( !addsToList.Contains( scope.LifeCycle ) )
										{
											if( await getIsTaskItemUsedInQueueAsync() )
											{
												addsToList.Add( scope.LifeCycle );
											}
										}
									}
								}
							}

							foreach( Meldanix.Common.Core.Configuration.ItemID itemID in service.GetTransitionsTo( args ) )
							{
								RepositoryItem item = await Repository.TryGetRepositoryItemAsync<RepositoryItem>( itemID, cancellation );
								// Only queues count as transition targets. Other item types and
								// unknown IDs are ignored.
								if( item != null && item is WFQueue && !transToList.Contains( item ) )
								{
									if( await getIsTaskItemUsedInQueueAsync() )
									{
										transToList.Add( item );
									}
								}
							}

							service = null;

						}
					}
				}

				// This final check runs before the cached fields are touched, so a cancelled run
				// leaves the previous sets in place.
				cancellation.ThrowIfCancellationRequested();

				// The set is replaced when the new list has items or the old set had items.
				// Example: new list empty and old set null gives no change and no event. New list
				// empty and old set of two queues gives an empty set and the event fires.
				if( addsToList.Count > 0 || ( _addsToLifeCyclesAndQueuesList != null && _addsToLifeCyclesAndQueuesList.Count > 0 ) )
				{
					// OfType keeps only items implementing ILifeCycleOrQueue. The HashSet replaces
					// the previous set instead of merging with it.
					_addsToLifeCyclesAndQueuesList = new HashSet<Interfaces.ILifeCycleOrQueue>( addsToList.OfType<Interfaces.ILifeCycleOrQueue>() );
					fireAddsToLifeCyclesAndQueuesChangedEvent = true;
				}

				if( transToList.Count > 0 || ( _transitionsToQueueList != null && _transitionsToQueueList.Count > 0 ) )
				{
					_transitionsToQueueList = new HashSet<WFQueue>( transToList.OfType<WFQueue>() );
					fireTransitionsToQueuesChangedEvent = true;
				}
			}
			catch( OperationCanceledException )
			{
				// Cancellation is rethrown ahead of the general catch, so a superseded run ends
				// with OperationCanceledException and raises no events.
				throw;
			}
			catch( Exception )
			{
				// Ignore exceptions
			}

			// Events fire outside the try block, so an exception thrown from a handler is not
			// swallowed by the catch above.
			if( fireAddsToLifeCyclesAndQueuesChangedEvent )
			{
				OnAddsToLifeCyclesAndQueuesChanged();
			}

			if( fireTransitionsToQueuesChangedEvent )
			{
				OnTransitionsToQueuesChanged();
			}
		}
		#endregion // Methods Public


		#region Methods Public Static

		/// <summary>
		/// Checks whether name is in use.
		/// </summary>
		/// <param name="repository">A <see cref="Repository"/> to the Configuration repository.</param>
		/// <param name="lifeCycleIDList"></param>
		/// <param name="ignoreItem">A <see cref="RepositoryItem"/> to ignore when checking if a <see cref="RepositoryItem"/> exists for a name.</param>
		/// <param name="name">A <see cref="String"/> Name of the question to return.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">repository is null. -or- name is null.</exception>
		/// <returns>true if name is in use.</returns>
		public static async Task<bool> IsNameInUseAsync( Repository repository, IEnumerable<Meldanix.Common.Core.Configuration.ItemID> lifeCycleIDList, RepositoryItem ignoreItem, string name, CancellationToken cancellation )
		{
			// The name counts as in use when any queue with that name exists in the given life
			// cycles other than ignoreItem. Example: one match that is ignoreItem gives false; two
			// matches, one being ignoreItem, gives true.
			RepositoryItem[] items = await repository.TryGetItemsAsync<RepositoryItem>( name, RepositoryItemType.WFQueue, lifeCycleIDList, cancellation );
			return ( items.Length > 0 && ( ignoreItem == null || items.Any( o => o.ID != ignoreItem.ID ) ) );
		}

		/// <summary>
		/// Gets all Queues
		/// </summary>
		/// <param name="repository">The repository to get the Queues from</param>
		/// <returns>A RepositoryItemList of all Queues</returns>
		public static Task<RepositoryItemList<WFQueue>> GetQueuesAsync( Repository repository )
		{
			return repository.GetAllItemsAsync<WFQueue>( RepositoryItemType.WFQueue );
		}

		/// <summary>
		/// Gets all Load Balanced Queues
		/// </summary>
		/// <param name="repository">The repository to get the Queues from</param>
		/// <returns>A RepositoryItemList of all Queues</returns>
		public static Task<RepositoryItemList<WFQueue>> GetLoadBalancedQueuesAsync( Repository repository )
		{
			// Filters all queues by IsLoadBalanced.
			return repository.GetAllItemsAsync<WFQueue>( RepositoryItemType.WFQueue, ( WFQueue o ) => o.IsLoadBalanced );
		}

		/// <summary>
		/// Gets all Queues that support ownership
		/// </summary>
		/// <param name="repository">The repository to get the Queues from</param>
		/// <returns>A RepositoryItemList of all Queues that support ownership</returns>
		public static Task<RepositoryItemList<WFQueue>> GetQueuesThatSupportOwnershipAsync( Repository repository )
		{
			// Queues with no life cycle are excluded before SupportsOwnership is read.
			return repository.GetAllItemsAsync<WFQueue>( RepositoryItemType.WFQueue, ( WFQueue o ) => o.LifeCycle != null && o.LifeCycle.SupportsOwnership );
		}

		/// <summary>
		/// FromID returns a queue with a given ID
		/// </summary>
		/// <param name="repository">The repository to get the Queue from</param>
		/// <param name="id">ItemID of the queue to get</param>
		/// <returns>A WFQueue or null if none found.</returns>
		public static WFQueue FromID( Repository repository, Meldanix.Common.Core.Configuration.ItemID id )
		{
			// Blocks the caller until FromIDAsync completes.
			return AsyncUtils.RunSynchronously( () => FromIDAsync( repository, id ) );
		}

		/// <summary>
		/// FromIDAsync a queue with a given ID
		/// </summary>
		/// <param name="repository">The repository to get the Queue from</param>
		/// <param name="id">ItemID of the queue to get</param>
		/// <returns>A WFQueue or null if none found.</returns>
		public static Task<WFQueue> FromIDAsync( Repository repository, Meldanix.Common.Core.Configuration.ItemID id )
		{
			return repository.TryGetRepositoryItemAsync<WFQueue>( id, CancellationToken.None );
		}

		/// <summary>
		/// Gets the repository item.
		/// </summary>
		/// <param name="repository">A <see cref="Repository"/> to the Configuration repository.</param>
		/// <param name="scopeToItemID">A <see cref="Meldanix.Common.Core.Configuration.ItemID"/> of the item to look in.</param>
		/// <param name="name">The name of the Repository Item to find.</param>
		public static WFQueue FromName( Repository repository, Meldanix.Common.Core.Configuration.ItemID scopeToItemID, string name )
		{
			// Blocks the caller until FromNameAsync completes, with no cancellation.
			return AsyncUtils.RunSynchronously( () => FromNameAsync( repository, scopeToItemID, name, CancellationToken.None ) );
		}

		public static Task<WFQueue> FromNameAsync( Repository repository, Meldanix.Common.Core.Configuration.ItemID scopeToItemID, string name, CancellationToken cancellation )
		{
			// Returns the first queue with this name found in the given scope.
			return repository.TryGetFirstItemAsync<WFQueue>( name, RepositoryItemType.WFQueue, scopeToItemID, cancellation );
		}
		#endregion // Methods Public Static


		#region Methods Protected Internal
		/// <summary>
		/// Only an unsaved queue gets default task lists. System work and user work lists are each
		/// created only when no child exists under their key, so running this again adds no
		/// duplicates. Both lists are created for the queue's life cycle.
		/// </summary>
		protected internal override async Task InitializeAsync( CancellationToken cancellation )
		{
			if( ID.IsSaved == false )
			{
				Repository repository = Repository;
				WFLifeCycle lifeCycle = await GetLifeCycleAsync( cancellation );

				if( !EnumerableUtils.HasItems( await Repository.RelationshipManager.GetChildrenAsync<WFTaskList>( this, RelationshipKeys.Workflow.Queue.SystemWork, cancellation ).ConfigureAwait( false ) ) )
				{
					WFTaskList systemWork = await WFTaskList.CreateSystemWorkAsync( repository, lifeCycle, cancellation );
					await repository.RelationshipManager.AddChildAsync( this, systemWork, RelationshipKeys.Workflow.Queue.SystemWork, cancellation ).ConfigureAwait( false );
				}
				if( !EnumerableUtils.HasItems( await Repository.RelationshipManager.GetChildrenAsync<WFTaskList>( this, RelationshipKeys.Workflow.Queue.UserWork, cancellation ).ConfigureAwait( false ) ) )
				{
					WFTaskList userWork = await WFTaskList.CreateUserWorkAsync( repository, lifeCycle, cancellation ).ConfigureAwait( false );
					await repository.RelationshipManager.AddChildAsync( this, userWork, RelationshipKeys.Workflow.Queue.UserWork, cancellation ).ConfigureAwait( false );
				}
			}

			// Snapshots the current load balance settings into the Prev properties before the base
			// class finishes initialization.
			PrevLoadBalanceType = LoadBalanceType;
			PrevLoadBalanceMemberType = LoadBalanceMemberType;

			// Always call base
			await base.InitializeAsync( cancellation );
		}

		protected internal override async Task PostInitializeAsync( CancellationToken cancellation )
		{
			// The coverage snapshot is taken after initialization, combining the awaited coverage
			// type with the covered-by flags and the required role.
			CoverageType coverageType = await GetCoverageTypeAsync( cancellation );
			_prevCoverageInfo = new CoverageInfo( coverageType, CoveredByManager, CoveredByAssistant, CoveredByPeer, RequiredRoleID );

			// Always call base
			await base.PostInitializeAsync( cancellation );
		}
		#endregion // Methods Protected Internal

		/// <summary>
		/// Collects the IDs this queue depends on, skipping any that equal ItemID.None: the
		/// assignee keyword type (only when LoadBalancing is set), the work folder and the default
		/// template. The HashSet drops duplicates, and the result is returned as an already
		/// completed task.
		/// </summary>
		protected override Task<IEnumerable<Meldanix.Common.Core.Configuration.ItemID>> GetDependenciesOverrideAsync( CancellationToken cancellation )
		{
			HashSet<Meldanix.Common.Core.Configuration.ItemID> values = new HashSet<Meldanix.Common.Core.Configuration.ItemID>();

			if( LoadBalancing != null && LoadBalancing.AssigneeKeywordTypeID != Meldanix.Common.Core.Configuration.ItemID.None )
			{
				values.Add( LoadBalancing.AssigneeKeywordTypeID );
			}

			if( WorkFolderID != Meldanix.Common.Core.Configuration.ItemID.None )
			{
				values.Add( WorkFolderID );
			}

			if( DefaultTemplateID != Meldanix.Common.Core.Configuration.ItemID.None )
			{
				values.Add( DefaultTemplateID );
			}

			return Task.FromResult<IEnumerable<Meldanix.Common.Core.Configuration.ItemID>>( values );
		}
	}
}
