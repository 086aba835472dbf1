/*
 * Reads and writes workflow queue data for a named data source: queue rows, their lifecycle and
 * task-list links, queue properties, per-user queue options, the user's auto-open queue and saved
 * filters. Each data method checks its arguments with Guard, calls NewDatabaseContext, and runs
 * one of the static queries built once at the bottom of the class. The Value placeholders in those
 * queries are filled in order from the arguments passed to Execute. CreateQueue turns queue rows
 * into IQueue objects by picking the concrete class from the row's flag bits and building it
 * through the service provider, while some lookups load queues back through the facade's
 * QueueProvider instead. The setters follow an update-or-insert pattern: an update or existence
 * query runs first, and a row is inserted only when nothing matched.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Data;

using Microsoft.Extensions.DependencyInjection;

using Meldanix;
using Meldanix.Common.Core;
using Meldanix.Data;
using Schema = FenteLor;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Core.MedicalRecords;
using Meldanix.Workflow.Core.WAM;
using Meldanix.Workflow.DatabaseFlags;
#endregion

namespace Meldanix.Workflow.Core.Data
{
	/// <summary>
	/// Registered as a singleton for IQueueDataAccess, so one instance serves every caller. It
	/// keeps only the two injected collaborators in readonly fields and holds no database context,
	/// since each method creates its own.
	/// </summary>
	[ExcludeFromUnitTestCodeCoverage("We cannot abstract away Meldanix.Data")]
	[DependencyInjected(ServiceLifetime.Singleton, typeof(IQueueDataAccess))]
	internal class QueueDataAccess : DataAccessBase, IQueueDataAccess
	{
		/// <summary>
		/// Supplies WorkItemMetaService, which decides which work-item query
		/// GetUnityQueueIdsItemIsIn runs. It also supplies QueueProvider, which GetQueueUserOptions
		/// and GetQueuesForUserID use to load queues instead of building them from rows here.
		/// </summary>
		private readonly IQueueFacade _queueFacade;
		/// <summary>
		/// Passed to ActivatorUtilities in CreateQueue so the concrete queue classes get their
		/// other constructor dependencies from the container, alongside the data source name, row
		/// and sequence number given there.
		/// </summary>
		private readonly IServiceProvider _serviceProvider;

		public QueueDataAccess( IQueueFacade queueFacade, IServiceProvider serviceProvider )
		{
			Guard.VerifyArgumentNotNull( queueFacade, nameof(queueFacade) );
			Guard.VerifyArgumentNotNull( serviceProvider, nameof(serviceProvider) );

			_queueFacade = queueFacade;
			_serviceProvider = serviceProvider;
		}

		public ICoreObjectList< IQueue > GetQueues( string dataSourceName )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );

			DatabaseContext dbContext = NewDatabaseContext( dataSourceName );
			// Rows are collected as (queue row, sequence) pairs first and turned into IQueue
			// objects afterwards in CreateQueues.
			List< Tuple< lcstate, long > > dbQueueAndSeqnumList = new List< Tuple< lcstate, long > >();

			// lcxstate is left-outer-joined on STATENUM. A queue with no lifecycle link still
			// returns a row whose lcxstate object is null, and a queue linked more than once
			// returns one row per link.
			foreach( AggregateDataObject dbQueueQueryResult in dbContext.Execute( _getAllQueuesQuery ) )
			{
				lcstate dbQueue = dbQueueQueryResult.GetDataObject< lcstate >();
				lcxstate dbSeqnum = dbQueueQueryResult.GetDataObject< lcxstate >();
				// A missing link row gives sequence 0; for example, a queue with no lcxstate row
				// is created with seqnum 0.
				long seqnum = dbSeqnum?.seqnum ?? 0;
				dbQueueAndSeqnumList.Add( Tuple.Create( dbQueue, seqnum ) );
			}

			return CreateQueues( dataSourceName, dbQueueAndSeqnumList );
		}

		public IQueue GetQueue( string dataSourceName, long id )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );
			Guard.VerifyArgumentGreaterThanEqualZero( id, nameof(id) );

			// Zero passes the guard but is treated as no queue, so null is returned without
			// touching the database.
			if( id == 0 )
			{
				return null;
			}

			DatabaseContext dbContext = NewDatabaseContext( dataSourceName );

			// Only the first returned row is used, because the loop returns on its first pass. An
			// id that matches nothing falls through to null.
			foreach( AggregateDataObject result in dbContext.Execute( _getQueueQuery, id ) )
			{
				lcstate dbQueue = result.GetDataObject< lcstate >();
				lcxstate dbSeqnum = result.GetDataObject< lcxstate >();
				return CreateQueue( dataSourceName, dbQueue, dbSeqnum?.seqnum ?? 0 );
			}

			return null;
		}

		public ICoreObjectList< IQueue > GetQueuesForTimerID( string dataSourceName, long timerID )
		{
			Guard.VerifyArgumentNotNull( dataSourceName, nameof(dataSourceName) );
			Guard.VerifyArgumentGreaterThanEqualZero( timerID, nameof(timerID) );

			// Timer ID 0 gives an empty list without running a query.
			if( timerID == 0 )
			{
				return new CoreObjectList< IQueue >();
			}

			DatabaseContext dbContext = NewDatabaseContext( dataSourceName );

			CoreObjectList< IQueue > queueList = new CoreObjectList< IQueue >();

			// The inner join on lcstatextimer keeps only queues attached to timerID, while the
			// left join supplies the sequence number, which defaults to 0 when absent.
			foreach( AggregateDataObject result in dbContext.Execute( _getQueuesForTimerIDQuery, timerID ) )
			{
				lcstate dbQueue = result.GetDataObject< lcstate >();
				lcxstate dbSeqnum = result.GetDataObject< lcxstate >();
				queueList.Add( CreateQueue( dataSourceName, dbQueue, dbSeqnum?.seqnum ?? 0 ) );
			}

			return queueList;
		}

		public IEnumerable< long > GetLegacyQueueIdsDocumentIsIn( string dataSourceName, long documentID )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );
			Guard.VerifyArgumentGreaterThanEqualZero( documentID, nameof(documentID) );

			DatabaseContext dbContext = NewDatabaseContext( dataSourceName );

			// The trailing 0L binds the STATUS placeholder, so only itemlc rows with status 0 for
			// this item count. Each row's STATENUM is returned as a queue ID.
			return dbContext.Execute( _getLegacyWorkItemsQuery, documentID, 0L )
							.Select( o => o.GetDataObject< itemlc >().statenum );
		}

		public IEnumerable< long > GetLegacyQueueIdsContainingDocumentInLC( string dataSourceName, long documentID, long lifecycleID )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );
			Guard.VerifyArgumentGreaterThanEqualZero( documentID, nameof(documentID) );
			Guard.VerifyArgumentGreaterThanEqualZero( lifecycleID, nameof(lifecycleID) );

			DatabaseContext dbContext = NewDatabaseContext( dataSourceName );

			// Arguments bind in query order: ITEMNUM, LCNUM, then STATUS fixed at 0.
			return dbContext.Execute( _getLegacyItemInLCQuery, documentID, lifecycleID, 0L )
							.Select( o => o.GetDataObject< itemlc >().statenum );
		}

		public IEnumerable< long > GetUnityQueueIdsItemIsIn( string dataSourceName, WorkItemType type, long contentID, long classID, bool includeParentWorkItems )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );
			Guard.VerifyArgumentGreaterThanEqualZero( classID, nameof(classID) );
			Guard.DoNotVerify( contentID );

			// contentID is range-checked only for types other than MRM, so an MRM call may pass a
			// negative content ID.
			if( type != WorkItemType.MRM )
			{
				Guard.VerifyArgumentGreaterThanEqualZero( contentID, nameof(contentID) );
			}

			DatabaseContext dbContext = NewDatabaseContext( dataSourceName );

			IEnumerable< workitemlc > dbLCItems;
			// When the metadata service says this type and class need a class ID, the query also
			// matches CONTENTCLASSNUM; otherwise content number and type alone identify the item.
			// The enum is cast to long to match the WFCONTENTTYPE column.
			if( _queueFacade.WorkItemMetaService.DoesWorkItemTypeRequireClassID( type, classID ) )
			{
				dbLCItems = dbContext.Execute( _getUnityWorkItemsByContentNumAndClassQuery, contentID, classID, (long)type )
									.Select( o => o.GetDataObject< workitemlc >() );
			}
			else
			{
				dbLCItems = dbContext.Execute( _getUnityWorkItemsByUniqueContentNumQuery, contentID, (long)type )
								.Select( o => o.GetDataObject< workitemlc >() );
			}

			// Rows flagged HasChildWorkItems are dropped unless includeParentWorkItems is true.
			// For example, a parent row in queue 40 that has that flag is returned only when the
			// caller asks for parent work items.
			return dbLCItems.Where( o => includeParentWorkItems || !o.flags.IsFlagSet( WorkItemlcFlags.HasChildWorkItems ) )
							.Select( o => o.statenum );
		}

		public void SetQueueProperty< Tvalue >( string dataSourceName, long queueID, string propertyName, Tvalue value )
			where Tvalue : IConvertible
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );
			Guard.VerifyArgumentGreaterThanZero( queueID, nameof(queueID) );
			Guard.StringIsNotNullOrWhitespace( propertyName, nameof(propertyName) );
			Guard.DoNotVerify( value );

			long propertyType;

			// The storage type comes from the compile-time type argument, not the runtime value.
			// long maps to BigInt and string maps to NText; any other type, such as int or bool,
			// throws before any database work.
			TypeCode valueTypeCode = Type.GetTypeCode( typeof( Tvalue ) );
			switch( valueTypeCode )
			{
				case TypeCode.Int64:
					propertyType = (long)SqlDataTypes.BigInt;
					break;

				case TypeCode.String:
					propertyType = (long)SqlDataTypes.NText;
					break;
				default:
					throw new ArgumentException( ("Unsupported data type " + typeof( Tvalue ).FullName) );
			}

			DatabaseContext dbContext = NewDatabaseContext( dataSourceName );
			// Invariant culture keeps the stored text independent of the server's locale; for
			// example, 1234L is stored as "1234" with type BigInt.
			string controlText = Convert.ToString( value, CultureInfo.InvariantCulture );

			// Placeholders bind in order: value, type, then the WHERE keys, queue ID and property
			// name.
			long result = dbContext.Execute( _updateQueuePropertyValueQuery
									, controlText
									, propertyType
									, queueID
									, propertyName );

			// A zero result is taken to mean no row exists for this queue and name, so the
			// property is inserted instead. Because the update runs first, later calls for the
			// same name go through the update.
			if( result == 0 )
			{
				dbContext.Insert( new lcstateprops
				{
					statenum = queueID
				, propertyname = propertyName
				, propertytype = propertyType
				, propertyvalue = controlText
				} );
			}
		}

		public void DeleteQueueProperty( string dataSourceName, long queueID, string propertyName )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );
			Guard.VerifyArgumentGreaterThanZero( queueID, nameof(queueID) );
			Guard.StringIsNotNullOrWhitespace( propertyName, nameof(propertyName) );

			DatabaseContext db = NewDatabaseContext( dataSourceName );

			// Removes the rows matching queue ID and property name. The result of Execute is not
			// checked, so a name with no row produces no distinct outcome here.
			db.Execute( _deleteQueuePropertyQuery, queueID, propertyName );
		}

		public IEnumerable< long > GetFilterIDsAssignedToQueue( string dataSourceName, long queueID, WorkItemType itemType )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );
			Guard.VerifyArgumentGreaterThanZero( queueID, nameof(queueID) );

			long objectType;
			// The item type selects which lcstatexobject links are read: MRM reads UnityFilter
			// links, WAM reads LegacyFilter links, and any other type queries object type 0.
			switch( itemType )
			{
				case WorkItemType.MRM:
					objectType = (long)ObjectType.UnityFilter;
					break;

				case WorkItemType.WAM:
					objectType = (long)ObjectType.LegacyFilter;
					break;

				default:
					objectType = 0;
					break;
			}

			return NewDatabaseContext( dataSourceName )
				.Execute( _getFilterIDsAssignedToQueueQuery, queueID, objectType )
				.Select( o => o.GetDataObject< lcstatexobject >().objectnum );
		}

		/// <summary>
		/// Finds the types of Unity documents stored in a queue
		/// </summary>
		/// <param name="dataSourceName">a data source name</param>
		/// <param name="queueID">the ID of the queue to search for</param>
		/// <returns>The IDs of the document types that are stored in the queue</returns>
		public IEnumerable< long > GetUnityContainedDocumentTypes( string dataSourceName, long queueID )
		{
			// This is an iterator method, so these guards and the query run only when the caller
			// starts enumerating the result, not when the method is called.
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );
			Guard.VerifyArgumentGreaterThanZero( queueID, nameof(queueID) );

			DatabaseContext db = NewDatabaseContext( dataSourceName );
			// The query joins work items to itemdata by content number, keeps this queue's rows
			// whose content type equals WorkItemType.WAM, and returns each item type once.
			IEnumerable< AggregateDataObject > results = db.Execute( _getUnityContainedDocumentTypesQuery, queueID );

			foreach( AggregateDataObject result in results )
			{
				itemdata docTypeData = result.GetDataObject< itemdata >();
				yield return docTypeData.itemtypenum;
			}
		}

		/// <summary>
		/// Finds the types of Legacy documents stored in a queue
		/// </summary>
		/// <param name="dataSourceName">a data source name</param>
		/// <param name="queueID">the ID of the queue to search for</param>
		/// <returns>The IDs of the document types that are stored in the queue</returns>
		public IEnumerable< long > GetLegacyContainedDocumentTypes( string dataSourceName, long queueID )
		{
			// As an iterator, this also defers its argument checks until enumeration begins.
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );
			Guard.VerifyArgumentGreaterThanZero( queueID, nameof(queueID) );

			DatabaseContext db = NewDatabaseContext( dataSourceName );
			// Legacy work items live in itemlc, joined to itemdata by item number; DISTINCT
			// removes repeated item types.
			IEnumerable< AggregateDataObject > results = db.Execute( _getLegacyContainedDocumentTypesQuery, queueID );

			foreach( var result in results )
			{
				itemdata docTypeData = result.GetDataObject< itemdata >();
				yield return docTypeData.itemtypenum;
			}
		}

		public IDictionary< long, IOrderedEnumerable< ILifeCycleXQueue > > GetLifeCycleXQueues( string dataSourceName )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );

			DatabaseContext dbContext = NewDatabaseContext( dataSourceName );

			List< ILifeCycleXQueue > lifecycleQueueLinkList = new List< ILifeCycleXQueue >();
			foreach( AggregateDataObject result in dbContext.Execute( _getLifeCycleXQueueQuery ) )
			{
				lcxstate dbQueueLink = result.GetDataObject< lcxstate >();
				lifecycleQueueLinkList.Add( new LifeCycleXQueue( dataSourceName, dbQueueLink ) );
			}

			// Groups the links by lifecycle and sorts each group by sequence. For example, links
			// (lifecycle 5, seq 2), (5, 1) and (7, 1) become {5: [seq 1, seq 2], 7: [seq 1]}. Each
			// group's OrderBy is deferred and sorts when the group is enumerated.
			return lifecycleQueueLinkList
				.GroupBy( o => o.LifeCycleID )
				.ToDictionary(
								o => o.Key
				, o => o.OrderBy( o2 => o2.Sequence )
				);
		}

		public IReadOnlyDictionary< long, long[] > GetQueueXTaskListLists( string dataSourceName )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );

			DatabaseContext dbContext = NewDatabaseContext( dataSourceName );

			// The query orders by queue and then sequence, and GroupBy keeps source order within a
			// group, so each array lists task lists in sequence order. Rows (queue 3, seq 1, list
			// 8) and (3, 2, list 4) give {3: [8, 4]}. Queues with no task-list rows get no key.
			return dbContext.Execute( _getQueuesToTaskListsQuery )
							.Select( o => o.GetDataObject< lcstatextasklist >() )
							.GroupBy( o => o.statenum )
							.ToDictionary(
										o => o.Key
								, o => o.Select( p => p.tasklistnum ).ToArray()
								);
		}

		public ICoreObjectList< IQueue > GetQueueUserOptions( string dataSourceName, QueueUserOption option, long userID )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );
			Guard.DoNotVerify( userID );

			DatabaseContext dbContext = NewDatabaseContext( dataSourceName );

			IEnumerable< lcuseroptions > lifeCycleUserOptionList = dbContext
				.Execute( _getLifeCycleUserOptionsForUserQuery, userID )
				.Select( o => o.GetDataObject< lcuseroptions >() );

			CoreObjectList< IQueue > userQueueList = new CoreObjectList< IQueue >();
			foreach( lcuseroptions lcuo in lifeCycleUserOptionList )
			{
				// Rows whose bit for the requested option is clear are skipped before any queue is
				// loaded.
				if( option == QueueUserOption.CombinedInbox &&
					!lcuo.flags.IsFlagSet( LCUserOptionsFlags.CombinedInbox ) )
				{
					continue;
				}
				if( option == QueueUserOption.AutoOpenQueue &&
					!lcuo.flags.IsFlagSet( LCUserOptionsFlags.AutoDisplayAllItems ) )
				{
					continue;
				}

				// Queues are loaded through the provider, and rows pointing at queues it cannot
				// resolve are skipped.
				IQueue queue = _queueFacade.QueueProvider.GetQueue( dataSourceName, lcuo.statenum );
				if( queue == null )
				{
					continue;
				}

				// A row is kept only when the queue itself also allows the option. Combined inbox
				// needs IsAvailableInCombinedView; auto-open needs approval, load balancing,
				// auto-feed or ownership support. Any other option value matches no case, so
				// QueueUserOption.None, for example, returns an empty list.
				switch( option )
				{
					case QueueUserOption.CombinedInbox:
						{
							if( queue.IsAvailableInCombinedView )
							{
								userQueueList.Add( queue );
							}
							break;
						}
					case QueueUserOption.AutoOpenQueue:
						{
							if( queue.IsApprovalQueue ||
								queue.IsLoadBalanced ||
								queue.IsAutoFeed ||
								queue.SupportsOwnership )
							{
								userQueueList.Add( queue );
							}
							break;
						}
				}
			}

			return userQueueList;
		}

		public void SetQueueUserOptionForUser( string dataSourceName
											, QueueUserOption option
											, long userID
											, IEnumerable< IQueue > newQueueList
											, bool removeFlagIfNotIncluded = true
											)
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );
			Guard.DoNotVerify( userID );
			Guard.VerifyArgumentNotNull( newQueueList, nameof(newQueueList) );

			long flags;

			// Maps the option to its flag bit; None or any other value throws before the table is
			// read.
			switch( option )
			{
				case QueueUserOption.CombinedInbox:
					flags = (long)LCUserOptionsFlags.CombinedInbox;
					break;

				case QueueUserOption.AutoOpenQueue:
					flags = (long)LCUserOptionsFlags.AutoDisplayAllItems;
					break;

				default:
					throw new ArgumentException( string.Format( "Invalid user option {0}", option ) );
			}

			UpdateLCUserOptionsTable( dataSourceName
									, userID
									, newQueueList
									, flags
									, removeFlagIfNotIncluded
									);
		}

		/// <summary>
		/// Brings the user's lcuseroptions rows in line with queueList for one flag bit, leaving
		/// the other bits of each existing row as they were.
		/// </summary>
		private void UpdateLCUserOptionsTable( string dataSourceName
											 , long userID
											 , IEnumerable< IQueue > queueList
											 , long flags
											 , bool removeFlagIfNotIncluded = true
											 )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );
			Guard.DoNotVerify( userID );
			Guard.VerifyArgumentNotNull( queueList, nameof(queueList) );
			Guard.DoNotVerify( flags );

			// foundQueues records every queue that already has a row, so the second loop inserts
			// rows only for queues that had none.
			List< long > foundQueues = new List< long >();
			DatabaseContext dbContext = NewDatabaseContext( dataSourceName );

			IEnumerable< lcuseroptions > lifeCycleUserOptionList = dbContext
				.Execute( _getLifeCycleUserOptionsForUserQuery, userID )
				.Select( o => o.GetDataObject< lcuseroptions >() );

			// Example with flags 1, existing rows for queue 10 (flags 3) and queue 11 (flags 2),
			// and queueList {11, 12}. With removeFlagIfNotIncluded true, queue 10 is cleared to 2,
			// queue 11 is raised to 3, and queue 12 is inserted with flags 1.
			foreach( lcuseroptions lcuo in lifeCycleUserOptionList )
			{
				foundQueues.Add( lcuo.statenum );
				long userFlags = lcuo.flags;

				// queueList is searched once for each existing row and enumerated again for the
				// inserts, so a deferred sequence passed in is evaluated several times.
				if( queueList.Any( queue => queue.ID == lcuo.statenum ) )
				{
					// We want to set the User Option Flag

					if( userFlags.IsFlagSet( flags ) )
					{
						//Is already set, nothing to do
						continue;
					}
					else
					{
						//Need to set this queue to flaged
						userFlags = lcuo.flags.SetFlag( flags, true );
					}
				}
				else if( removeFlagIfNotIncluded )
				{
					// This one is not in our list and we want to remove the flag

					if( !userFlags.IsFlagSet( flags ) )
					{
						//Is already cleared, nothing to do
						continue;
					}
					else
					{
						//Need to clear the flag for this queue
						userFlags = lcuo.flags.SetFlag( flags, false );
					}
				}

				// Lets update the row
				dbContext.Execute( _updateLifeCycleUserOptionsForUserQuery, userFlags, userID, lcuo.statenum );
			}

			// New rows carry only the requested bit, with cqnum set to 0.
			foreach( IQueue queue in queueList )
			{
				if( !foundQueues.Contains( queue.ID ) )
				{
					// Need to Insert a row for this queue now
					dbContext.Insert( new lcuseroptions()
					{
						usernum = userID
					, statenum = queue.ID
					, flags = Convert.ToInt64( flags )
					, cqnum = 0
					}
									);
				}
			}
		}

		public bool IsQueueUserOptionSet( string dataSourceName, QueueUserOption option, long queueId, long userId )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );
			Guard.DoNotVerify( queueId );
			Guard.DoNotVerify( userId );

			// Only the first row for this user and queue is read.
			lcuseroptions queueUserOptions = NewDatabaseContext( dataSourceName )
							.Execute( _getQueueUserOptionsForUser, userId, queueId )
							.Select( o => o.GetDataObject< lcuseroptions >() )
							.FirstOrDefault();

			// With no row, only the None option counts as set. With a row, None returns false
			// because neither branch below covers it.
			if( queueUserOptions == null )
			{
				return option == QueueUserOption.None;
			}

			// For example, flags 3 makes both CombinedInbox and AutoOpenQueue true, while flags 2
			// makes only AutoOpenQueue true.
			return ( option == QueueUserOption.CombinedInbox && queueUserOptions.flags.IsFlagSet( LCUserOptionsFlags.CombinedInbox ) ) ||
				   ( option == QueueUserOption.AutoOpenQueue && queueUserOptions.flags.IsFlagSet( LCUserOptionsFlags.AutoDisplayAllItems ) );
		}

		public long GetAutoOpenQueueID( string dataSourceName, long userId)
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );
			Guard.DoNotVerify( userId );

			// Auto-open rows are keyed by object type and user. This method reads the LifeCycle
			// object type and returns 0 when the user has no such row.
			userautoopen result = NewDatabaseContext( dataSourceName )
							.Execute( _getUserAutoOpenQueueQuery, (int)ObjectType.LifeCycle, userId )
							.Select( o => o.GetDataObject< userautoopen >() )
							.FirstOrDefault();
			if( result != null )
			{
				return result.objectnum;
			}

			return 0;
		}

		public void SetUserAutoOpenQueueID(string dataSourceName, long userID, long queueID)
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );
			Guard.DoNotVerify( userID );
			Guard.DoNotVerify( queueID );

			DatabaseContext dbContext = NewDatabaseContext( dataSourceName );

			// A queue ID of 0 clears the user's LifeCycle auto-open row instead of storing 0.
			if( queueID == 0 )
			{
				// Now need to delete them
				dbContext.Execute( _deleteUserAutoOpenQueue, (int)ObjectType.LifeCycle, userID );
				return;
			}

			userautoopen autoOpen = new userautoopen
			{
				objecttype = (long)ObjectType.LifeCycle
			,	objectnum = queueID
			,	usernum = userID
			};
			// Checks for an existing row with the same object type and user. A second call
			// therefore updates that row with the new queue ID instead of inserting another.
			IEnumerable< AggregateDataObject > result = dbContext.Execute( _getUserAutoOpenQueueQuery, (int)ObjectType.LifeCycle, userID );
			if( !result.Any() )
			{
				dbContext.Insert( autoOpen );
			}
			else
			{
				dbContext.Execute( _updateUserAutoOpenQueue, autoOpen.objectnum, (int)ObjectType.LifeCycle, userID );
			}
		}

		public ICoreObjectList< IQueue > GetQueuesForUserID( string dataSourceName, long userID )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );
			Guard.DoNotVerify( userID );

			DatabaseContext dbContext = NewDatabaseContext( dataSourceName );

			CoreObjectList< IQueue > queueList = new CoreObjectList< IQueue >();

			// Membership comes through user groups, and DISTINCT returns a queue once even when
			// the user reaches it through several groups.
			foreach( AggregateDataObject result in dbContext.Execute( _getQueueIDsForUserQuery, userID ) )
			{
				lcstate dbQueue = result.GetDataObject< lcstate >();
				IQueue queue = _queueFacade.QueueProvider.GetQueue( dataSourceName, dbQueue.statenum );

				if( queue == null )
				{
					continue;
				}

				// Queues with no lifecycle, or whose lifecycle is disabled, are left out, along
				// with IDs the provider cannot resolve.
				if( queue.LifeCycle == null || queue.LifeCycle.IsDisabled )
				{
					continue;
				}
				queueList.Add( queue );
			}

			return queueList;
		}

		public void SavePersistentFilter( string dataSourceName
									, long contextFrom
									, long queueID
									, long lifeCycleID
									, long contenttype
									, long relatedKeyID
									, long portfolioRelationID
									, long userID
									, long filterID
									, string postData
									)
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );
			Guard.VerifyArgumentGreaterThanEqualZero( contextFrom, nameof(contextFrom) );
			Guard.VerifyArgumentGreaterThanEqualZero( queueID, nameof(queueID) );
			Guard.DoNotVerify( lifeCycleID );
			Guard.DoNotVerify( contenttype );
			// At least one of queue, lifecycle or context must be non-zero. For example, queueID
			// 0, lifeCycleID 0 and contextFrom 0 together are rejected, while contextFrom 2 alone
			// is accepted.
			Guard.VerifyArgumentNotTrue( queueID == 0 && lifeCycleID == 0 && contextFrom == 0, "Invalid context" );
			Guard.VerifyArgumentGreaterThanZero( userID, nameof(userID) );
			Guard.DoNotVerify( relatedKeyID );
			Guard.DoNotVerify( portfolioRelationID );
			Guard.DoNotVerify( filterID );
			Guard.DoNotVerify( postData );

			DatabaseContext dbContext = NewDatabaseContext( dataSourceName );

			// A saved filter is identified by six columns: context, queue, lifecycle,
			// FOLDERTYPENUM (relatedKeyID), PORTFOLIORELNUM and user. contenttype is not part of
			// this key and is written only when a new row is created.
			IEnumerable< AggregateDataObject > result = dbContext.Execute( _getPersistFilterForContextAndUserQuery
                                                                    , contextFrom
                                                                    , queueID
                                                                    , lifeCycleID
                                                                    , relatedKeyID
                                                                    , portfolioRelationID
                                                                    , userID
                                                                    );

			// filterID 0 means delete. Each matching filter's long-text row is removed first,
			// while the filter still holds its postdataid, and then the filter rows themselves are
			// removed.
			if( filterID == 0 )
			{
				// Need to delete persist filter
				foreach( wfpersistfilter filter in result.Select( o => o.GetDataObject< wfpersistfilter >() ) )
				{
					dbContext.Execute( _deletePersistFilterDataQuery, filter.postdataid );
				}

				dbContext.Execute( _deletePersistFilterQuery
                            , contextFrom
                            , queueID
                            , lifeCycleID
                            , relatedKeyID
                            , portfolioRelationID
                            , userID
                            );
			}
			else
			{
				if( result.HasItems() )
				{
					// We found a persist filter lets update it.
					foreach( wfpersistfilter filter in result.Select( o => o.GetDataObject< wfpersistfilter >() ) )
					{
						filter.filterid = filterID;

						// Text of up to maxPostDataLength characters (999) is stored inline with
						// POSTDATAID set to 0, and the former long-text row is then deleted.
						// postData must not be null on this path because its Length is read.
						if( postData.Length <= maxPostDataLength )
						{
							dbContext.Execute( _updatePersistFilterForContextAndUserQuery
                                        , filterID
                                        , postData
                                        , 0
                                        , contextFrom
                                        , queueID
                                        , lifeCycleID
                                        , relatedKeyID
                                        , portfolioRelationID
                                        , userID
                                        );

							//May need to remove the link to the text table entry. Also want to remove the orphaned entry
							dbContext.Execute( _deletePersistFilterDataQuery, filter.postdataid );
						}
						else
						{
							//We have a table entry. We need to link to it and update it.
							bool needInsert = false;

							// Longer text goes into wfpersistfilterdata. If the filter's existing
							// data row is found, it is overwritten, and the filter is pointed at
							// it with an empty inline value.
							foreach( AggregateDataObject dbEntry in dbContext.Execute( _getPersistFilterDataQuery, filter.postdataid ) )
							{
								dbContext.Execute( _updatePersistFilterDataQuery, postData, filter.postdataid );
								dbContext.Execute( _updatePersistFilterForContextAndUserQuery
											, filterID
											, string.Empty
											, filter.postdataid
											, contextFrom
											, queueID
											, lifeCycleID
											, relatedKeyID
											, portfolioRelationID
											, userID
											);
								// needInsert becomes true once an existing data row has been
								// updated, so the block below runs only when the lookup returned
								// no row.
								needInsert = true;
							}

							if( !needInsert )
							{
								// We were not in the text table before. Loop didn't run.
								var newData = new wfpersistfilterdata { postdata = postData };
								// The data row is inserted before the filter update, and the code
								// then reads its postdataid and writes it into the filter row.
								dbContext.Insert( newData );

								dbContext.Execute( _updatePersistFilterForContextAndUserQuery
											, filterID
											, string.Empty
											, newData.postdataid
											, contextFrom
											, queueID
											, lifeCycleID
											, relatedKeyID
											, portfolioRelationID
											, userID
											);
							}
						}
					}
				}
				else
				{
					// We did not find a persist filter. Need to create.
					wfpersistfilter filter = new wfpersistfilter
				{
					filterid = filterID
               	,  context = contextFrom
               	,  statenum = queueID
               	,  lcnum = lifeCycleID
               	,  wfcontenttype = contenttype
               	,  foldertypenum = relatedKeyID
               	,  portfoliorelnum = portfolioRelationID
               	,  usernum = userID
							};

					// For a new filter, a 1000-character text is inserted into wfpersistfilterdata
					// and linked by postdataid, while text of 999 characters or fewer goes
					// straight into filterpostdata.
					if( postData.Length > maxPostDataLength )
					{
						wfpersistfilterdata tableEntry = new wfpersistfilterdata { postdata = postData };
						dbContext.Insert( tableEntry );
						filter.postdataid = tableEntry.postdataid;
					}
					else
					{
						filter.filterpostdata = postData;
					}

					// The filter row is inserted last so it can carry the data row's ID when one
					// was created.
					dbContext.Insert( filter );
				}
			}
		}

		public IEnumerable< IPersistentFilter > GetAllPersistentFiltersForUser( string dataSourceName, long userID )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );
			Guard.VerifyArgumentGreaterThanZero( userID, nameof(userID) );

			List< IPersistentFilter > persistentFilterList = new List< IPersistentFilter >();

			DatabaseContext dbContext = NewDatabaseContext( dataSourceName );

			// The data table is left-outer-joined, so filters that store their text inline still
			// come back, with a data object that may be null or empty.
			IEnumerable< AggregateDataObject > results = dbContext.Execute( _getAllPersistFilterAndDataForUserQuery, userID );

			foreach( var result in results )
			{
				wfpersistfilter dbPersistFilter = result.GetDataObject< wfpersistfilter >();
				wfpersistfilterdata dbPersistFilterData = result.GetDataObject< wfpersistfilterdata >();

				if( dbPersistFilter != null )
				{
					PersistentFilter filter = new PersistentFilter( dataSourceName, dbPersistFilter );
					// The long text is used only when the filter points to a data row (postdataid
					// above 0) and that row was actually returned; otherwise the inline
					// filterpostdata is used. A filter with postdataid 0, for example, always gets
					// its inline text.
					string persistFilterString =
						( dbPersistFilter.postdataid > 0 && dbPersistFilterData != null &&
						  dbPersistFilterData.ColumnValues.HasItems() )
							? dbPersistFilterData.postdata
							: dbPersistFilter.filterpostdata;

					filter.FilterPostData = persistFilterString;

					persistentFilterList.Add( filter );
				}
			}

			return persistentFilterList;
		}

		/// <summary>
		/// Create the IQueue objects from some data objects
		/// </summary>
		private ICoreObjectList< IQueue > CreateQueues( string dataSourceName, List< Tuple< lcstate, long > > dbQueueAndSeqnumList )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );
			Guard.VerifyArgumentNotNull( dbQueueAndSeqnumList, nameof(dbQueueAndSeqnumList) );

			CoreObjectList< IQueue > queueList = new CoreObjectList< IQueue >();

			// Queues are created in the same order as the input pairs.
			foreach( var dbQueueAndSeqnum in dbQueueAndSeqnumList )
			{
				queueList.Add( CreateQueue( dataSourceName, dbQueueAndSeqnum.Item1, dbQueueAndSeqnum.Item2 ) );
			}

			return queueList;
		}

		private IQueue CreateQueue( string dataSourceName, lcstate dbQueue, long seqnum )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof(dataSourceName) );
			Guard.VerifyArgumentNotNull( dbQueue, nameof(dbQueue) );
			Guard.DoNotVerify( seqnum );

			// The MedicalRecords bit in flags2 is checked first and overrides the approval bit.
			// Such rows become MRMQueue or MRMLegacyQueue depending only on the unityqueue bit.
			if( dbQueue.flags2.IsFlagSet( QueueFlags2.MedicalRecords ) )
			{
				if( dbQueue.flags.IsFlagSet( QueueFlags.unityqueue ) )
				{
					// ActivatorUtilities passes the explicit arguments to the constructor and
					// resolves any other parameters from _serviceProvider.
					return ActivatorUtilities.CreateInstance< MRMQueue >( _serviceProvider, dataSourceName, dbQueue, seqnum );
				}
				else
				{
					return ActivatorUtilities.CreateInstance< MRMLegacyQueue >( _serviceProvider, dataSourceName, dbQueue, seqnum );
				}
			}

			var flags = dbQueue.flags;

			var isUnity = flags.IsFlagSet( QueueFlags.unityqueue );
			var isApproval = flags.IsFlagSet( QueueFlags.approvalqueue );

			// Otherwise the unityqueue and approvalqueue bits pick one of four classes. For
			// example, a row with both bits set becomes UnityApprovalQueue, and a row with neither
			// becomes LegacyQueue.
			if( isUnity )
			{
				if( isApproval )
				{
					return ActivatorUtilities.CreateInstance< UnityApprovalQueue >( _serviceProvider, dataSourceName, dbQueue, seqnum );
				}
				else
				{
					return ActivatorUtilities.CreateInstance< UnityQueue >( _serviceProvider, dataSourceName, dbQueue, seqnum );
				}
			}
			else
			{
				if( isApproval )
				{
					return ActivatorUtilities.CreateInstance< LegacyApprovalQueue >( _serviceProvider, dataSourceName, dbQueue, seqnum );
				}
				else
				{
					return ActivatorUtilities.CreateInstance< LegacyQueue >( _serviceProvider, dataSourceName, dbQueue, seqnum );
				}
			}
		}

		#region User Options Flags
		/// <summary>
		/// Bit values stored in lcuseroptions.flags. A row can carry both; for example, 3 means
		/// combined inbox plus auto-display of all items.
		/// </summary>
		[Flags]
		private enum LCUserOptionsFlags : long
		{
			CombinedInbox = 1L,
			AutoDisplayAllItems = 2L,
		}
		#endregion

		#region List Queries

		/// <summary>
		/// These queries are built once and shared by every call. Each Value is a placeholder
		/// filled from the arguments given to Execute, in the same order.
		/// </summary>
		private static readonly IQuery _getAllQueuesQuery = Select
															.Columns( lcstate.Columns.All, lcxstate.Columns.SEQNUM )
															.From< lcstate >()
															.LeftOuterJoin< lcxstate >()
															.On
															.Column( lcstate.Columns.STATENUM)
															.Equals
															.Column( lcxstate.Columns.STATENUM )
															.EndQuery;

		/// <summary>
		/// Same join as _getAllQueuesQuery, limited to one STATENUM.
		/// </summary>
		private static readonly IQuery _getQueueQuery = Select
														.Columns( lcstate.Columns.All, lcxstate.Columns.SEQNUM )
														.From< lcstate >()
														.LeftOuterJoin< lcxstate >()
														.On
														.Column( lcstate.Columns.STATENUM)
														.Equals
														.Column( lcxstate.Columns.STATENUM )
														.Where
														.Column( lcstate.Columns.STATENUM )
														.Equals
														.Value
														.EndQuery;

		private static readonly IQuery _getQueuesForTimerIDQuery = Select
                                                                    .Columns( lcstate.Columns.All, lcxstate.Columns.SEQNUM )
                                                                    .From< lcstate >()
                                                                    .InnerJoin< lcstatextimer >()
                                                                    .On
                                                                    .Column( lcstate.Columns.STATENUM)
                                                                    .Equals
                                                                    .Column( lcstatextimer.Columns.STATENUM )
                                                                    .LeftOuterJoin< lcxstate >()
                                                                    .On
                                                                    .Column( lcstate.Columns.STATENUM)
                                                                    .Equals
                                                                    .Column( lcxstate.Columns.STATENUM )
                                                                    .Where
                                                                    .Column( lcstatextimer.Columns.TIMERNUM )
                                                                    .Equals
                                                                    .Value
                                                                    .EndQuery;

		/// <summary>
		/// Placeholders are ITEMNUM and then STATUS.
		/// </summary>
		private static readonly IQuery _getLegacyWorkItemsQuery = Select
																.Columns( itemlc.Columns.STATENUM )
																.From< itemlc >()
																.Where
																.Column( itemlc.Columns.ITEMNUM )
																.Equals
																.Value
																.And
																.Column( itemlc.Columns.STATUS )
																.Equals
																.Value
																.EndQuery;

		private static readonly IQuery _getLegacyItemInLCQuery = Select
																	.Columns( itemlc.Columns.STATENUM )
																	.From< itemlc >()
																	.Where
																	.Column( itemlc.Columns.ITEMNUM )
																	.Equals
																	.Value
																	.And
																	.Column( itemlc.Columns.LCNUM )
																	.Equals
																	.Value
																	.And
																	.Column( itemlc.Columns.STATUS )
																	.Equals
																	.Value
																	.EndQuery;

		/// <summary>
		/// Selects only STATENUM and FLAGS, which is all GetUnityQueueIdsItemIsIn reads for its
		/// parent-item filter.
		/// </summary>
		private static readonly IQuery _getUnityWorkItemsByContentNumAndClassQuery = Select
																					.Columns( workitemlc.Columns.STATENUM, workitemlc.Columns.FLAGS )
																					.From< workitemlc >()
																					.Where
																					.Column( workitemlc.Columns.CONTENTNUM )
																					.Equals
																					.Value
																					.And
																					.Column( workitemlc.Columns.CONTENTCLASSNUM )
																					.Equals
																					.Value
																					.And
																					.Column( workitemlc.Columns.WFCONTENTTYPE )
																					.Equals
																					.Value
																					.EndQuery;

		private static readonly IQuery _getUnityWorkItemsByUniqueContentNumQuery = Select
																					.Columns( workitemlc.Columns.STATENUM, workitemlc.Columns.FLAGS )
																					.From< workitemlc >()
																					.Where
																					.Column( workitemlc.Columns.CONTENTNUM )
																					.Equals
																					.Value
																					.And
																					.Column( workitemlc.Columns.WFCONTENTTYPE )
																					.Equals
																					.Value
																					.EndQuery;
		#endregion

		#region Queue Property Queries
		/// <summary>
		/// Sets value and type together, so a property rewritten with a different Tvalue also
		/// changes its recorded type.
		/// </summary>
		private static readonly IModifierQuery< lcstateprops > _updateQueuePropertyValueQuery = Update< lcstateprops >
															.Set
															.Column( lcstateprops.Columns.PROPERTYVALUE )
															.Equals
															.Value
															.Column( lcstateprops.Columns.PROPERTYTYPE )
															.Equals
															.Value
															.Where
															.Column( lcstateprops.Columns.STATENUM )
															.Equals
															.Value
															.And
															.Column( lcstateprops.Columns.PROPERTYNAME )
															.Equals
															.Value
															.EndQuery;

		private static readonly IModifierQuery< lcstateprops > _deleteQueuePropertyQuery = Delete< lcstateprops >
															.Where
															.Column( lcstateprops.Columns.STATENUM )
															.Equals
															.Value
															.And
															.Column( lcstateprops.Columns.PROPERTYNAME )
															.Equals
															.Value
															.EndQuery;
		#endregion

		#region Query Support Queries
		private static IQuery _getFilterIDsAssignedToQueueQuery = Select
																.Columns( lcstatexobject.Columns.OBJECTNUM )
																.From< lcstatexobject >()
																.Where
																.Column( lcstatexobject.Columns.STATENUM )
																.Equals
																.Value
																.And
																.Column( lcstatexobject.Columns.OBJECTTYPE )
																.Equals
																.Value
																.EndQuery;

		/// <summary>
		/// ConstantValue embeds WorkItemType.WAM in the query, so only the queue ID is passed when
		/// it runs.
		/// </summary>
		private static IQuery _getUnityContainedDocumentTypesQuery = Select
																.Distinct
																.Columns(itemdata.Columns.ITEMTYPENUM)
																.From<workitemlc>()
																.InnerJoin<itemdata>()
																.On
																.Column(workitemlc.Columns.CONTENTNUM)
																.Equals
																.Column(itemdata.Columns.ITEMNUM)
																.Where
																.Column(workitemlc.Columns.STATENUM)
																.Equals
																.Value
																.And
																.Column(workitemlc.Columns.WFCONTENTTYPE)
																.Equals
																.ConstantValue(WorkItemType.WAM)
																.EndQuery;

		private static IQuery _getLegacyContainedDocumentTypesQuery = Select
																.Distinct
																.Columns(itemdata.Columns.ITEMTYPENUM)
																.From<itemlc>()
																.InnerJoin<itemdata>()
																.On
																.Column(itemlc.Columns.ITEMNUM)
																.Equals
																.Column(itemdata.Columns.ITEMNUM)
																.Where
																.Column(itemlc.Columns.STATENUM)
																.Equals
																.Value
																.EndQuery;
		#endregion

		#region LifeCycle-Queue Query Support Queries
		/// <summary>
		/// Sorts by lifecycle and then sequence in SQL; GetLifeCycleXQueues sorts again by sequence
		/// within each group.
		/// </summary>
		private static readonly IQuery _getLifeCycleXQueueQuery = Select
																	.From< Schema.lcxstate >()
																	.OrderAscendingBy
																	.Column( lcxstate.Columns.LCNUM )
																	.OrderAscendingBy
																	.Column( lcxstate.Columns.SEQNUM )
																	.EndQuery;

		#endregion

		#region Queue-Task List Query Support Queries
		/// <summary>
		/// The ordering here is what gives GetQueueXTaskListLists its per-queue sequence order.
		/// </summary>
		private static readonly IQuery _getQueuesToTaskListsQuery = Select
																.From< lcstatextasklist >()
																.OrderAscendingBy
																.Column( lcstatextasklist.Columns.STATENUM )
																.OrderAscendingBy
																.Column( lcstatextasklist.Columns.SEQNUM )
																.EndQuery;
		#endregion

		#region Queue User Option Query Support Queries
		/// <summary>
		/// Returns every option row a user has, across all queues; used by both the read path and
		/// the update path.
		/// </summary>
		private static readonly IQuery _getLifeCycleUserOptionsForUserQuery = Select
			.From< lcuseroptions >()
			.Where
				.Column( lcuseroptions.Columns.USERNUM )
				.Equals
				.Value
			.EndQuery;

		/// <summary>
		/// Arguments bind as flags, then user, then queue.
		/// </summary>
		private static readonly IModifierQuery< lcuseroptions > _updateLifeCycleUserOptionsForUserQuery =
			Update< lcuseroptions >
			.Set
				.Column( lcuseroptions.Columns.FLAGS )
				.Equals
				.Value
			.Where
				.Column( lcuseroptions.Columns.USERNUM )
				.Equals
				.Value
			.And
				.Column( lcuseroptions.Columns.STATENUM )
				.Equals
				.Value
			.EndQuery;

		private static readonly IQuery _getQueueUserOptionsForUser = Select
			.From< lcuseroptions >()
			.Where
				.Column( lcuseroptions.Columns.USERNUM )
				.Equals
				.Value
			.And
				.Column( lcuseroptions.Columns.STATENUM )
				.Equals
				.Value
			.EndQuery;
		#endregion

		#region Auto Open Queue Query Support Queries
		/// <summary>
		/// Placeholders are object type and then user; callers pass ObjectType.LifeCycle as an int.
		/// </summary>
		private static readonly IQuery _getUserAutoOpenQueueQuery = Select
			.From< userautoopen >()
			.Where
				.Column( userautoopen.Columns.OBJECTTYPE )
				.Equals
				.Value
			.And
				.Column( userautoopen.Columns.USERNUM )
				.Equals
				.Value
			.EndQuery;

		/// <summary>
		/// Removes the user's auto-open rows of the given object type only.
		/// </summary>
		private static readonly IModifierQuery< userautoopen > _deleteUserAutoOpenQueue = Delete< userautoopen >
			.Where
				.Column( userautoopen.Columns.OBJECTTYPE )
				.Equals
				.Value
			.And
				.Column( userautoopen.Columns.USERNUM )
				.Equals
				.Value
			.EndQuery;

		/// <summary>
		/// Arguments bind as the new object number, then object type and user.
		/// </summary>
		private static readonly IModifierQuery< userautoopen > _updateUserAutoOpenQueue = Update< userautoopen >
			.Set
				.Column( userautoopen.Columns.OBJECTNUM )
				.Equals
				.Value
			.Where
				.Column( userautoopen.Columns.OBJECTTYPE )
				.Equals
				.Value
			.And
				.Column( userautoopen.Columns.USERNUM )
				.Equals
				.Value
			.EndQuery;
		#endregion

		#region Queues Assigned To Group Queries
		private static readonly IQuery _getQueueIDsForUserQuery = Select
			.Distinct
			.Columns( lcstate.Columns.STATENUM )
			.From< lcstate >()
			.InnerJoin< userglcstate >()
			.On
			.Column( userglcstate.Columns.STATENUM )
			.Equals
			.Column( lcstate.Columns.STATENUM )
			.InnerJoin< userxusergroup >()
			.On
			.Column( userxusergroup.Columns.USERGROUPNUM )
			.Equals
			.Column( userglcstate.Columns.USERGROUPNUM )
			.Where
			.Column( userxusergroup.Columns.USERNUM )
			.Equals
			.Value
			.EndQuery;
		#endregion

		#region Persistent Filter Query Support Queries
		// Match SQL which we should never get a post data longer than currently.
		static readonly long maxPostDataLength = 999;

		/// <summary>
		/// All six columns must match, so a zero argument matches only rows stored with zero in
		/// that column.
		/// </summary>
		private static readonly IQuery _getPersistFilterForContextAndUserQuery = Select
			.From< wfpersistfilter >()
			.Where
				.Column( wfpersistfilter.Columns.CONTEXT )
				.Equals
				.Value
			.And
				.Column( wfpersistfilter.Columns.STATENUM )
				.Equals
				.Value
			.And
				.Column( wfpersistfilter.Columns.LCNUM )
				.Equals
				.Value
			.And
				.Column( wfpersistfilter.Columns.FOLDERTYPENUM )
				.Equals
				.Value
			.And
				.Column( wfpersistfilter.Columns.PORTFOLIORELNUM )
				.Equals
				.Value
			.And
				.Column( wfpersistfilter.Columns.USERNUM )
				.Equals
				.Value
			.EndQuery;

		private static readonly IQuery _getPersistFilterDataQuery = Select
			.From< wfpersistfilterdata >()
			.Where
				.Column( wfpersistfilterdata.Columns.POSTDATAID )
				.Equals
				.Value
			.EndQuery;

		/// <summary>
		/// Uses the same six-column key as the select, so it removes the rows SavePersistentFilter
		/// just looked up.
		/// </summary>
		private static readonly IModifierQuery< wfpersistfilter > _deletePersistFilterQuery = Delete< Schema.wfpersistfilter >
			.Where
				.Column( wfpersistfilter.Columns.CONTEXT )
				.Equals
				.Value
			.And
				.Column( wfpersistfilter.Columns.STATENUM )
				.Equals
				.Value
			.And
				.Column( wfpersistfilter.Columns.LCNUM )
				.Equals
				.Value
			.And
				.Column( wfpersistfilter.Columns.FOLDERTYPENUM )
				.Equals
				.Value
			.And
				.Column( wfpersistfilter.Columns.PORTFOLIORELNUM )
				.Equals
				.Value
			.And
				.Column( wfpersistfilter.Columns.USERNUM )
				.Equals
				.Value
			.EndQuery;

		private static readonly IModifierQuery< wfpersistfilterdata > _deletePersistFilterDataQuery =
			Delete< wfpersistfilterdata >
			.Where
				.Column( wfpersistfilterdata.Columns.POSTDATAID )
				.Equals
				.Value
			.EndQuery;

		/// <summary>
		/// Arguments bind as filter ID, inline text and data row ID, followed by the six key
		/// columns.
		/// </summary>
		private static readonly IModifierQuery< wfpersistfilter > _updatePersistFilterForContextAndUserQuery =
			Update< wfpersistfilter >
			.Set
				.Column( wfpersistfilter.Columns.FILTERID )
				.Equals
				.Value
			.Column( wfpersistfilter.Columns.FILTERPOSTDATA )
			.Equals
			.Value
			.Column(wfpersistfilter.Columns.POSTDATAID)
			.Equals
			.Value
			.Where
			.Column( wfpersistfilter.Columns.CONTEXT )
			.Equals
			.Value
			.And
			.Column( wfpersistfilter.Columns.STATENUM )
			.Equals
			.Value
			.And
			.Column( wfpersistfilter.Columns.LCNUM )
			.Equals
			.Value
			.And
			.Column( wfpersistfilter.Columns.FOLDERTYPENUM )
			.Equals
			.Value
			.And
			.Column( wfpersistfilter.Columns.PORTFOLIORELNUM )
			.Equals
			.Value
			.And
			.Column( wfpersistfilter.Columns.USERNUM )
			.Equals
			.Value
			.EndQuery;

		/// <summary>
		/// Overwrites the long text of one data row, selected by postdataid.
		/// </summary>
		private static readonly IModifierQuery< wfpersistfilterdata > _updatePersistFilterDataQuery =
			Update< Schema.wfpersistfilterdata >
			.Set
				.Column( wfpersistfilterdata.Columns.POSTDATA )
				.Equals
				.Value
			.Where
				.Column( wfpersistfilterdata.Columns.POSTDATAID )
				.Equals
				.Value
			.EndQuery;

		/// <summary>
		/// Returns one row per filter for the user, with the joined long-text columns empty when no
		/// data row matches.
		/// </summary>
		private static readonly IQuery _getAllPersistFilterAndDataForUserQuery = Select
			.Columns( wfpersistfilter.Columns.All, wfpersistfilterdata.Columns.All )
			.From< wfpersistfilter >()
			.LeftOuterJoin< wfpersistfilterdata >()
			.On
			.Column(Schema.wfpersistfilterdata.Columns.POSTDATAID)
			.Equals
			.Column(Schema.wfpersistfilter.Columns.POSTDATAID)
			.Where
			.Column( wfpersistfilter.Columns.USERNUM )
			.Equals
			.Value
			.EndQuery;
		#endregion
	}
}
