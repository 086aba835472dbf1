/*
 * Reads and writes the rows that place a document in a life cycle queue (itemlc) and the
 * rules-based assignment rows for users, groups and roles (itemlcxuser), on whichever data source
 * name the caller passes in. Every public method checks its arguments with Guard, opens a new
 * database context through NewDatabaseContext and runs one prebuilt query. The class has no
 * instance fields, only static queries. Work item reads go through TryGetWorkItemDataObject, which
 * the generic column getter wraps, and writes go through one column update helper keyed by life
 * cycle and item number. Values passed to Execute fill the query placeholders by position, so
 * their order must follow each query's column order.
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.ReportingDashboards.Core.Data;
using FenteLor;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.WorkView;
#endregion Using Directives

namespace Meldanix.Workflow.Core.Data
{
   /// <summary>
   /// Registered as a singleton under ILegacyWorkItemDataAccess, so one instance serves every
   /// caller; its only fields are static queries, and each call builds its own context.
   /// </summary>
   [ExcludeFromUnitTestCodeCoverage( "We cannot abstract away Meldanix.Data" )]
   [DependencyInjected( ServiceLifetime.Singleton, typeof( ILegacyWorkItemDataAccess ) )]
   internal class LegacyWorkItemDataAccess : DataAccessBase, ILegacyWorkItemDataAccess
   {
      #region Constructor

      /// <summary>
      /// Takes no dependencies; each method gets its data source from its own arguments.
      /// </summary>
      public LegacyWorkItemDataAccess()
      {
      }
      #endregion Constructor

      #region Data Access Methods - Get/Try Get
      /// <summary>
      /// Finds the single itemlc row for this work item in this life cycle whose status column
      /// equals 0; it returns false and sets dbObject to null when no such row exists.
      /// </summary>
      private bool TryGetWorkItemDataObject( string dataSourceName,
                                             IWorkItem workItem,
                                             ILifeCycle lifeCycle,
                                             out itemlc dbObject )
      {
         Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
         Guard.VerifyArgumentNotNull( workItem, nameof( workItem ) );
         Guard.VerifyArgumentNotNull( lifeCycle, nameof( lifeCycle ) );

         // A new context is created on every call rather than kept in a field, so concurrent
         // callers on the shared singleton never share one.
         var dbContext = NewDatabaseContext( dataSourceName );
         // Arguments fill the placeholders of _getWorkItemInLifeCycleQuery in order (LCNUM,
         // ITEMNUM, STATUS), so for life cycle 4 and item 900 the query matches LCNUM=4,
         // ITEMNUM=900, STATUS=0. If several rows match, only the first is used.
         AggregateDataObject dataObject =
            dbContext.Execute( _getWorkItemInLifeCycleQuery, lifeCycle.ID, workItem.ID, 0 )
               .FirstOrDefault();
         // The null-conditional covers the empty result, where FirstOrDefault yields null.
         dbObject = dataObject?.GetDataObject<itemlc>();
         return dbObject != null;
      }

      /// <summary>
      /// Generic reader that loads the row through TryGetWorkItemDataObject and lets the caller
      /// pick one column with fnGetColumnValue, so each public getter is a single call with a
      /// lambda.
      /// </summary>
      private bool TryGetWorkItemDataObjectColumnValue<Tdatatype>( string dataSourceName,
                                                                  IWorkItem workItem,
                                                                  ILifeCycle lifeCycle,
                                                                  Func<itemlc, Tdatatype> fnGetColumnValue,
                                                                  out Tdatatype result )
      {
         Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
         Guard.VerifyArgumentNotNull( workItem, nameof( workItem ) );
         Guard.VerifyArgumentNotNull( lifeCycle, nameof( lifeCycle ) );
         Guard.VerifyArgumentNotNull( fnGetColumnValue, nameof( fnGetColumnValue ) );

         // The selector runs only when a row was found, so it is never handed a null itemlc.
         if( TryGetWorkItemDataObject( dataSourceName, workItem, lifeCycle, out itemlc dataObject ) )
         {
            result = fnGetColumnValue( dataObject );
            return true;
         }

         // With no row, result is the type's default, such as 0 for long or DateTime.MinValue for
         // DateTime, and callers must check the return value to tell this apart from a stored
         // value.
         result = default( Tdatatype );
         return false;
      }
      #endregion Data Access Methods - Get/Try Get

      #region Data Access Methods - Update
      /// <summary>
      /// Sets one itemlc column to newValue for the rows matching lifeCycleID and workItemID and
      /// reports whether at least one row changed. Unlike the reads, the WHERE clause has no STATUS
      /// condition, so rows of any status are updated.
      /// </summary>
      private bool UpdateWorkItemDataObjectColumnValue<Tdatatype>( string dataSourceName,
                                                                  long lifeCycleID,
                                                                  WorkItemType workItemType,
                                                                  long workItemID,
                                                                  long workItemClassID,
                                                                  DatabaseColumn columnNameToUpdate,
                                                                  Tdatatype newValue )
      {
         Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
         Guard.VerifyArgumentGreaterThanZero( lifeCycleID, nameof( lifeCycleID ) );
         Guard.VerifyArgumentGreaterThanZero( workItemID, nameof( workItemID ) );
         Guard.DoNotVerify( workItemClassID );
         Guard.StringIsNotNullOrWhitespace( columnNameToUpdate, nameof( columnNameToUpdate ) );
         Guard.DoNotVerify( newValue );

         var dbContext = NewDatabaseContext( dataSourceName );
         // Built on every call instead of kept as a static field because the column being set
         // varies; the Set placeholder comes first, then LCNUM, then ITEMNUM.
         IModifierQuery<itemlc> updateQuery = Update<itemlc>.Set.Column( columnNameToUpdate ).Equals.Value
            .Where.Column( itemlc.Columns.LCNUM ).Equals.Value
            .And.Column( itemlc.Columns.ITEMNUM ).Equals.Value.EndQuery;
         // Values follow that placeholder order: the new value, then life cycle ID, then work item
         // ID. Execute returns the affected row count, so zero matching rows gives false rather
         // than an exception.
         return dbContext.Execute( updateQuery, newValue, lifeCycleID, workItemID ) > 0;
      }
      #endregion Data Access Methods - Update

      #region Data Access Methods - Work Item

      /// <summary>
      /// Answers whether the document has an itemlc row with status 0 in the given life cycle,
      /// ignoring the row's content.
      /// </summary>
      public bool ContainsWorkItem( string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle )
      {
         Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
         Guard.VerifyArgumentNotNull( workItem, nameof( workItem ) );
         Guard.VerifyArgumentNotNull( lifeCycle, nameof( lifeCycle ) );
         // Non-document work items are refused with an exception before any database access; the
         // other work item getters and setters below repeat this check.
         if( workItem.WorkItemType != WorkItemType.Document )
         {
            throw new InvalidOperationException( $"Work item {workItem.IdentificationStringShort} is not a document" );
         }

         return TryGetWorkItemDataObject( dataSourceName, workItem, lifeCycle, out itemlc _ );
      }
      /// <summary>
      /// Reads the queue this document sits in within the life cycle; the queue ID comes from the
      /// itemlc statenum column, the same column the load balancing queries below match against
      /// queue.ID.
      /// </summary>
      public bool TryGetQueueIdContainingWorkItem( string dataSourceName,
                                                  IWorkItem workItem,
                                                  ILifeCycle lifeCycle,
                                                  out long queueID )
      {
         Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
         Guard.VerifyArgumentNotNull( workItem, nameof( workItem ) );
         Guard.VerifyArgumentNotNull( lifeCycle, nameof( lifeCycle ) );
         if( workItem.WorkItemType != WorkItemType.Document )
         {
            throw new InvalidOperationException( $"Work item {workItem.IdentificationStringShort} is not a document" );
         }

         // Returns false with queueID 0 when the document has no matching row in the life cycle.
         return TryGetWorkItemDataObjectColumnValue( dataSourceName, workItem, lifeCycle, o => o.statenum, out queueID );
      }

      /// <summary>
      /// Priority is read from the itemlc transitnum column; SetPriorityForWorkItem writes the same
      /// column, so the two stay paired.
      /// </summary>
      public bool TryGetPriorityForWorkItem( string dataSourceName,
                                            IWorkItem workItem,
                                            ILifeCycle lifeCycle,
                                            out long priority )
      {
         Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
         Guard.VerifyArgumentNotNull( workItem, nameof( workItem ) );
         Guard.VerifyArgumentNotNull( lifeCycle, nameof( lifeCycle ) );
         if( workItem.WorkItemType != WorkItemType.Document )
         {
            throw new InvalidOperationException( $"Work item {workItem.IdentificationStringShort} is not a document" );
         }

         return TryGetWorkItemDataObjectColumnValue( dataSourceName, workItem, lifeCycle, o => o.transitnum, out priority );
      }
      /// <summary>
      /// Writes priority into transitnum for every row of this document in this life cycle,
      /// regardless of status; false means no row matched.
      /// </summary>
      public bool SetPriorityForWorkItem( string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, long priority )
      {
         Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
         Guard.VerifyArgumentNotNull( workItem, nameof( workItem ) );
         Guard.VerifyArgumentNotNull( lifeCycle, nameof( lifeCycle ) );
         Guard.DoNotVerify( priority );
         if( workItem.WorkItemType != WorkItemType.Document )
         {
            throw new InvalidOperationException( $"Work item {workItem.IdentificationStringShort} is not a document" );
         }

         return UpdateWorkItemDataObjectColumnValue(
            dataSourceName,
            lifeCycle.ID,
            workItem.WorkItemType,
            workItem.ID,
            workItem.ClassID,
            itemlc.Columns.TRANSITNUM,
            priority );
      }
      /// <summary>
      /// Entry date is read from the itemlc transdate column, the column SetEntryDateForWorkItem
      /// writes.
      /// </summary>
      public bool TryGetEntryDateForWorkItem( string dataSourceName,
                                             IWorkItem workItem,
                                             ILifeCycle lifeCycle,
                                             out DateTime entryDate )
      {
         Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
         Guard.VerifyArgumentNotNull( workItem, nameof( workItem ) );
         Guard.VerifyArgumentNotNull( lifeCycle, nameof( lifeCycle ) );
         if( workItem.WorkItemType != WorkItemType.Document )
         {
            throw new InvalidOperationException( $"Work item {workItem.IdentificationStringShort} is not a document" );
         }

         // On a miss, entryDate is DateTime.MinValue and the method returns false.
         return TryGetWorkItemDataObjectColumnValue( dataSourceName, workItem, lifeCycle, o => o.transdate, out entryDate );
      }
      /// <summary>
      /// Writes entryDate into transdate for the document's rows in the life cycle; returns true
      /// when at least one row changed.
      /// </summary>
      public bool SetEntryDateForWorkItem( string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, DateTime entryDate )
      {
         Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
         Guard.VerifyArgumentNotNull( workItem, nameof( workItem ) );
         Guard.VerifyArgumentNotNull( lifeCycle, nameof( lifeCycle ) );
         if( workItem.WorkItemType != WorkItemType.Document )
         {
            throw new InvalidOperationException( $"Work item {workItem.IdentificationStringShort} is not a document" );
         }

         return UpdateWorkItemDataObjectColumnValue(
            dataSourceName,
            lifeCycle.ID,
            workItem.WorkItemType,
            workItem.ID,
            workItem.ClassID,
            itemlc.Columns.TRANSDATE,
            entryDate );
      }

      #endregion Data Access Methods - Work Item

      #region Data Access Methods - Load Balancing

      /// <summary>
      /// Placeholder order is LCNUM, STATENUM, ITEMNUM, STATUS; GetNonRulesBasedLoadBalancedUserID
      /// passes life cycle, queue, document and 0 in that order.
      /// </summary>
      private static readonly IQuery _getNonRulesBasedLoadBalancedUserIDQuery =
         Select.Columns( new DatabaseColumn[] { itemlc.Columns.ASSIGNEDTOUSER } ).From<itemlc>()
            .Where.Column( itemlc.Columns.LCNUM ).Equals.Value
            .And.Column( itemlc.Columns.STATENUM ).Equals.Value
            .And.Column( itemlc.Columns.ITEMNUM ).Equals.Value
            .And.Column( itemlc.Columns.STATUS ).Equals.Value
         .EndQuery;

      /// <summary>
      /// Same filter as the user query but selects ASSIGNEDTOGROUP; the two must keep the same
      /// placeholder order because their callers pass identical argument lists.
      /// </summary>
      private static readonly IQuery _getNonRulesBasedLoadBalancedUserGroupIDQuery =
         Select.Columns( new DatabaseColumn[] { itemlc.Columns.ASSIGNEDTOGROUP } ).From<itemlc>()
            .Where.Column( itemlc.Columns.LCNUM ).Equals.Value
            .And.Column( itemlc.Columns.STATENUM ).Equals.Value
            .And.Column( itemlc.Columns.ITEMNUM ).Equals.Value
            .And.Column( itemlc.Columns.STATUS ).Equals.Value
         .EndQuery;

      /// <summary>
      /// Placeholder order here is ITEMNUM, LCNUM, STATENUM, unlike the itemlc queries, and rows
      /// whose USERNUM is 0 are filtered out in SQL, so callers never receive 0.
      /// </summary>
      private static readonly IQuery _getRulesBasedLoadBalancedUserIDsQuery =
         Select.Columns( new DatabaseColumn[] { itemlcxuser.Columns.USERNUM } ).From<itemlcxuser>()
            .Where.Column( itemlcxuser.Columns.ITEMNUM ).Equals.Value
            .And.Column( itemlcxuser.Columns.LCNUM ).Equals.Value
            .And.Column( itemlcxuser.Columns.STATENUM ).Equals.Value
            .And.Column( itemlcxuser.Columns.USERNUM ).NotEquals.ConstantValue( 0 )
         .EndQuery;

      /// <summary>
      /// Same shape as the user query, selecting USERGROUPNUM and dropping rows where it is 0.
      /// </summary>
      private static readonly IQuery _getRulesBasedLoadBalancedUserGroupIDsQuery =
         Select.Columns( new DatabaseColumn[] { itemlcxuser.Columns.USERGROUPNUM } ).From<itemlcxuser>()
            .Where.Column( itemlcxuser.Columns.ITEMNUM ).Equals.Value
            .And.Column( itemlcxuser.Columns.LCNUM ).Equals.Value
            .And.Column( itemlcxuser.Columns.STATENUM ).Equals.Value
            .And.Column( itemlcxuser.Columns.USERGROUPNUM ).NotEquals.ConstantValue( 0 )
         .EndQuery;

      /// <summary>
      /// Same shape again for ROLENUM, dropping rows where it is 0.
      /// </summary>
      private static readonly IQuery _getRulesBasedLoadBalancedRoleIDsQuery =
         Select.Columns( new DatabaseColumn[] { itemlcxuser.Columns.ROLENUM } ).From<itemlcxuser>()
            .Where.Column( itemlcxuser.Columns.ITEMNUM ).Equals.Value
            .And.Column( itemlcxuser.Columns.LCNUM ).Equals.Value
            .And.Column( itemlcxuser.Columns.STATENUM ).Equals.Value
            .And.Column( itemlcxuser.Columns.ROLENUM ).NotEquals.ConstantValue( 0 )
         .EndQuery;

      /// <summary>
      /// Returns the user assigned on the document's itemlc row in this queue, matching status 0;
      /// when no row matches, the chain ends in null and the result is 0.
      /// </summary>
      public long GetNonRulesBasedLoadBalancedUserID( string dataSourceName, long documentID, IQueue queue )
      {
         Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
         Guard.VerifyArgumentGreaterThanZero( documentID, nameof( documentID ) );
         Guard.VerifyArgumentNotNull( queue, nameof( queue ) );

         var dbContext = NewDatabaseContext( dataSourceName );
         // Arguments follow the query's order: queue.LifeCycleID, queue.ID, documentID, then 0 for
         // STATUS. Only the first matching row is read.
         return dbContext.Execute( _getNonRulesBasedLoadBalancedUserIDQuery, queue.LifeCycleID, queue.ID, documentID, 0 )
            .FirstOrDefault()?.GetDataObject<itemlc>()
            ?.assignedtouser
            ?? 0;
      }

      /// <summary>
      /// Group counterpart of the user lookup, returning 0 when no row matches.
      /// </summary>
      public long GetNonRulesBasedLoadBalancedUserGroupID( string dataSourceName, long documentID, IQueue queue )
      {
         Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
         Guard.VerifyArgumentGreaterThanZero( documentID, nameof( documentID ) );
         Guard.VerifyArgumentNotNull( queue, nameof( queue ) );

         var dbContext = NewDatabaseContext( dataSourceName );
         return dbContext.Execute( _getNonRulesBasedLoadBalancedUserGroupIDQuery, queue.LifeCycleID, queue.ID, documentID, 0 )
            .FirstOrDefault()?.GetDataObject<itemlc>()
            ?.assignedtogroup
            ?? 0;
      }

      /// <summary>
      /// Lists every non-zero user number from itemlcxuser for the document in this queue's life
      /// cycle and queue; duplicates are not removed.
      /// </summary>
      public IEnumerable<long> GetRulesBasedLoadBalancedUserIDs( string dataSourceName,
                                                                long documentID,
                                                                IQueue queue )
      {
         Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
         Guard.VerifyArgumentGreaterThanZero( documentID, nameof( documentID ) );
         Guard.VerifyArgumentNotNull( queue, nameof( queue ) );

         var dbContext = NewDatabaseContext( dataSourceName );
         // Arguments are ordered document, life cycle, queue to match the itemlcxuser query.
         // Select is deferred, so rows are mapped each time the sequence is enumerated.
         return dbContext.Execute( _getRulesBasedLoadBalancedUserIDsQuery, documentID, queue.LifeCycleID, queue.ID )
            .Select( d => d.GetDataObject<itemlcxuser>().usernum );
      }

      /// <summary>
      /// Group counterpart, with zero group numbers already excluded by the query.
      /// </summary>
      public IEnumerable<long> GetRulesBasedLoadBalancedUserGroupIDs( string dataSourceName,
                                                                     long documentID,
                                                                     IQueue queue )
      {
         Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
         Guard.VerifyArgumentGreaterThanZero( documentID, nameof( documentID ) );
         Guard.VerifyArgumentNotNull( queue, nameof( queue ) );

         var dbContext = NewDatabaseContext( dataSourceName );
         return dbContext.Execute( _getRulesBasedLoadBalancedUserGroupIDsQuery, documentID, queue.LifeCycleID, queue.ID )
            .Select( d => d.GetDataObject<itemlcxuser>().usergroupnum );
      }

      /// <summary>
      /// Role counterpart, with zero role numbers excluded by the query.
      /// </summary>
      public IEnumerable<long> GetRulesBasedLoadBalancedRoleIDs( string dataSourceName, long documentID, IQueue queue )
      {
         Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
         Guard.VerifyArgumentGreaterThanZero( documentID, nameof( documentID ) );
         Guard.VerifyArgumentNotNull( queue, nameof( queue ) );

         var dbContext = NewDatabaseContext( dataSourceName );
         return dbContext.Execute( _getRulesBasedLoadBalancedRoleIDsQuery, documentID, queue.LifeCycleID, queue.ID )
            .Select( d => d.GetDataObject<itemlcxuser>().rolenum );
      }
      #endregion Data Access Methods - Load Balancing

      #region Data Access Methods - Legacy work item
      /// <summary>
      /// Shared by TryGetWorkItemDataObject and therefore by every work item getter; placeholders
      /// are LCNUM, ITEMNUM, STATUS.
      /// </summary>
      private static readonly IQuery _getWorkItemInLifeCycleQuery =
         Select.From<itemlc>()
            .Where.Column( itemlc.Columns.LCNUM ).Equals.Value
            .And.Column( itemlc.Columns.ITEMNUM ).Equals.Value
            .And.Column( itemlc.Columns.STATUS ).Equals.Value
         .EndQuery;

      /// <summary>
      /// Retrieves a collection of queue IDs for a given work item.
      /// Look at itemlc table for queues
      /// </summary>
      /// <param name="dataSourceName"></param>
      /// <param name="contentid"></param>
      public IEnumerable<long> GetQueueIDsForWorkItem( string dataSourceName, long contentid )
      {
         Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
         Guard.VerifyArgumentGreaterThanZero( contentid, nameof( contentid ) );

         // A List with a Contains check drops repeats while keeping first-seen order: rows with
         // statenum 5, 7, 5 give [5, 7].
         var queueIDs = new List<long>();

         DatabaseContext dbContext = NewDatabaseContext( dataSourceName );
         // Only rows with status 0 are read, because the second argument fills the STATUS
         // placeholder of _getLegacyWorkItemsQuery.
         dbContext.Execute( _getLegacyWorkItemsQuery, contentid, 0L )
            .ToList().ForEach( d =>
            {
               itemlc itemlc = d.GetDataObject<itemlc>();

               if( !queueIDs.Contains( itemlc.statenum ) )
               {
                  queueIDs.Add( itemlc.statenum );
               }
            } );

         return queueIDs;
      }

      /// <summary>
      /// Retrieves a collection of lifecycle IDs for a given work item.
      /// Look at itemlc table for queues
      /// </summary>
      /// <param name="dataSourceName"></param>
      /// <param name="contentid"></param>
      public IEnumerable<long> GetLifeCycleIDsForWorkItem( string dataSourceName, long contentid )
      {
         Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
         Guard.VerifyArgumentGreaterThanZero( contentid, nameof( contentid ) );

         // Same scan as GetQueueIDsForWorkItem but collects lcnum, so a document in queues 5 and 7
         // of life cycle 2 yields just [2].
         var lifeCycleIDs = new List<long>();

         DatabaseContext dbContext = NewDatabaseContext( dataSourceName );
         // The 0L matches the STATUS placeholder; rows with other status values are not counted.
         dbContext.Execute( _getLegacyWorkItemsQuery, contentid, 0L )
            .ToList().ForEach( d =>
            {
               itemlc itemlc = d.GetDataObject<itemlc>();

               if( !lifeCycleIDs.Contains( itemlc.lcnum ) )
               {
                  lifeCycleIDs.Add( itemlc.lcnum );
               }
            } );

         return lifeCycleIDs;
      }
      /// <summary>
      /// Placeholders are ITEMNUM then STATUS, which is why both callers pass the document ID first
      /// and 0L second.
      /// </summary>
      private static readonly IQuery _getLegacyWorkItemsQuery =
         Select.From<itemlc>()
            .Where.Column(itemlc.Columns.ITEMNUM).Equals.Value
            .And.Column( itemlc.Columns.STATUS ).Equals.Value
         .EndQuery;

      /// <summary>
      /// Deletes itemlc rows for one document in one life cycle regardless of status; placeholder
      /// order is ITEMNUM, LCNUM.
      /// </summary>
      private static readonly IModifierQuery<itemlc> _deleteDocumentFromSpecificLegacyLifecycleQuery =
         Delete<itemlc>
            .Where.Column( itemlc.Columns.ITEMNUM ).Equals.Value
            .And.Column( itemlc.Columns.LCNUM ).Equals.Value
         .EndQuery;
      /// <summary>
      /// Removes the specified document from the specified lifecycle.
      /// </summary>
      /// <param name="dataSourceName"></param>
      /// <param name="documentid"></param>
      /// <param name="lifecycleid"></param>
      public long RemoveFromLegacyLifecycle( string dataSourceName, long documentid, long lifecycleid )
      {
         // Removes the document's itemlc rows in one life cycle and returns the row count from
         // Execute; itemlcxuser rows are left alone, and
         // RemoveLoadBalanceAssignmentsForDocumentInLegacyLC deletes those.
         Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
         Guard.VerifyArgumentGreaterThanZero( documentid, nameof( documentid ) );
         Guard.VerifyArgumentGreaterThanZero( lifecycleid, nameof( lifecycleid ) );

         DatabaseContext dbContext = NewDatabaseContext( dataSourceName );
         // documentid goes before lifecycleid to match the query's ITEMNUM, LCNUM order; swapping
         // them would delete another document's rows without error.
         return dbContext.Execute( _deleteDocumentFromSpecificLegacyLifecycleQuery, documentid, lifecycleid );
      }

      /// <summary>
      /// Deletes all itemlcxuser rows for one document in one life cycle, across every queue of
      /// that life cycle.
      /// </summary>
      private static readonly IModifierQuery<itemlcxuser> _deleteAllAssignmentsForDocumentInLegacyLCQuery =
         Delete<itemlcxuser>
            .Where.Column( itemlcxuser.Columns.ITEMNUM )
            .Equals.Value
            .And.Column( itemlcxuser.Columns.LCNUM )
            .Equals.Value
         .EndQuery;
      /// <summary>
      /// This is to remove the rows in itemlcxuser for the specified lifecycle queues.
      /// It is to emulate the default legacy's RemoveDocFromLifeCycle in WorkFlow.sql.
      /// </summary>
      /// <param name="dataSourceName"></param>
      /// <param name="documentID"></param>
      /// <param name="lifecycleID"></param>
      public long RemoveLoadBalanceAssignmentsForDocumentInLegacyLC( string dataSourceName, long documentID, long lifecycleID )
      {
         Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
         Guard.VerifyArgumentGreaterThanZero( documentID, nameof( documentID ) );
         Guard.VerifyArgumentGreaterThanZero( lifecycleID, nameof( lifecycleID ) );

         DatabaseContext dbContext = NewDatabaseContext( dataSourceName );
         // Returns the number of deleted assignment rows; 0 means the document had no rules-based
         // rows in that life cycle.
         return dbContext.Execute( _deleteAllAssignmentsForDocumentInLegacyLCQuery, documentID, lifecycleID );
      }
      #endregion Data Access Methods

      #region Data Access Methods - Retrieval
      /// <summary>
      /// Every itemlcxuser row for the item, with no status or non-zero filter, so any row counts
      /// as a rules-based assignment.
      /// </summary>
      private static readonly IQuery _getAllLegacyRBAssignmentsForItemQuery =
            Select.From<itemlcxuser>()
               .Where.Column( itemlcxuser.Columns.ITEMNUM )
               .Equals.Value
            .EndQuery;

      /// <summary>
      /// itemlc rows for the item where either the group or the user assignment is non-zero;
      /// BeginScope and EndScope bracket the OR so it binds inside the ITEMNUM condition.
      /// </summary>
      private static readonly IQuery _getAllLegacyLBAssignmentsForItemQuery =
         Select.From<itemlc>()
            .Where.Column( itemlc.Columns.ITEMNUM )
            .Equals.Value
            .And.BeginScope
               .Column( itemlc.Columns.ASSIGNEDTOGROUP )
               .NotEquals.ConstantValue( 0 )
               .Or.Column( itemlc.Columns.ASSIGNEDTOUSER )
               .NotEquals.ConstantValue( 0 )
            .EndScope
         .EndQuery;
      /// <summary>
      /// This gets us all queues where the document is assigned by load balancing or rules based
      /// </summary>
      /// <param name="dataSourceName"></param>
      /// <param name="documentID"></param>
      public List<long> GetAllLegacyQueuesWhereItemIsAssigned( string dataSourceName, long documentID )
      {
         Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
         Guard.VerifyArgumentGreaterThanZero( documentID, nameof( documentID ) );

         // A HashSet merges both sources, so a queue holding both a rules-based row and a load
         // balanced row appears once: itemlcxuser statenums 3 and 4 plus an itemlc row in queue 4
         // give {3, 4}. The list returned at the end comes from the set and has no defined order.
         var legacyQueueIDs = new HashSet<long>();

         var dbContext = NewDatabaseContext( dataSourceName );

         // Look for document in rules based
         dbContext.Execute( _getAllLegacyRBAssignmentsForItemQuery, documentID )
            .ToList()
            .ForEach( d =>
            {
               // The type pattern skips any row whose data object comes back null instead of
               // throwing.
               if( d.GetDataObject<itemlcxuser>() is itemlcxuser itemlcxuser )
               {
                  legacyQueueIDs.Add( itemlcxuser.statenum );
               }
            } );

         // Second pass covers queues where the assignment is kept on the itemlc row itself rather
         // than in itemlcxuser.
         dbContext.Execute( _getAllLegacyLBAssignmentsForItemQuery, documentID )
            .ToList().ForEach( d =>
            {
               if( d.GetDataObject<itemlc>() is itemlc itemlc )
               {
                  legacyQueueIDs.Add( itemlc.statenum );
               }
            } );

         return legacyQueueIDs.ToList();
      }
      #endregion Data Access Methods - Retrieval

      #region Data Access Methods - Delete

      /// <summary>
      /// Matches only ITEMNUM, so it removes the document's itemlcxuser rows in every life cycle
      /// and queue.
      /// </summary>
      private static readonly IModifierQuery<itemlcxuser> _deleteAllLegacyQueueAssignmentsForDocumentQuery =
         Delete<itemlcxuser>.
            Where.Column( itemlcxuser.Columns.ITEMNUM ).Equals.Value
         .EndQuery;
      /// <summary>
      /// Removes the specified document from all lifecycle queue assignments.
      /// This is essentially RemoveDocFromAllLifeCycles on Lifecycle.sql
      /// </summary>
      /// <param name="dataSourceName"></param>
      /// <param name="documentID"></param>
      public long DeleteAllLegacyRuleBasedAssignmentsForItem( string dataSourceName, long documentID )
      {
         Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
         Guard.VerifyArgumentGreaterThanZero( documentID, nameof( documentID ) );

         var dbContext = NewDatabaseContext( dataSourceName );
         // Returns the deleted row count; itemlc rows stay, so pair this with
         // DeleteDocumentFromAllLegacyLifeCycles to clear both tables.
         return dbContext.Execute( _deleteAllLegacyQueueAssignmentsForDocumentQuery, documentID );
      }

      /// <summary>
      /// Matches only ITEMNUM, so every itemlc row of the document goes, whatever its life cycle or
      /// status.
      /// </summary>
      private static readonly IModifierQuery<itemlc> _deleteDocumentFromAllLegacyLifecyclesQuery =
         Delete<itemlc>
            .Where.Column( itemlc.Columns.ITEMNUM )
            .Equals.Value
         .EndQuery;

      /// <summary>
      /// Removes the specified document to all lifecyclies.
      /// It is to emulate the default legacy's RemoveDocFromAllLifecycle in WorkFlow.sql.
      /// </summary>
      /// <param name="dataSourceName"></param>
      /// <param name="documentID"></param>
      public long DeleteDocumentFromAllLegacyLifeCycles( string dataSourceName,
                                                             long documentID )
      {
         Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
         Guard.VerifyArgumentGreaterThanZero( documentID, nameof( documentID ) );

         DatabaseContext dbContext = NewDatabaseContext( dataSourceName );
         // Returns how many itemlc rows were deleted; 0 when the document was in no life cycle.
         return dbContext.Execute( _deleteDocumentFromAllLegacyLifecyclesQuery, documentID );
      }
      #endregion Data Access Methods - Delete

      #region Data Access Methods - Legacy Work Items

      /// <summary>
      /// No STATUS condition, so every itemlc row of the document is returned.
      /// </summary>
      private static IQuery _getWorkItemForDocumentQuery =
        Select.From<itemlc>()
            .Where.Column( itemlc.Columns.ITEMNUM ).Equals.Value
         .EndQuery;

      /// <summary>
      /// Builds one LegacyWorkItem per itemlc row of the document, so a document in three queues
      /// yields three objects; the data source comes from the session rather than a separate
      /// argument.
      /// </summary>
      public IEnumerable<ILegacyWorkItem> GetWorkItemsForDocument( ISession session, long documentID )
      {
         Guard.VerifyArgumentNotNull( session, nameof( session ) );
         Guard.VerifyArgumentGreaterThanZero( documentID, nameof( documentID ) );

         var workItems = new List<ILegacyWorkItem>();

         DatabaseContext dbContext = NewDatabaseContext( session.DataSourceName );
         dbContext.Execute( _getWorkItemForDocumentQuery, documentID )
            .ToList().ForEach( d =>
            {
               itemlc itemlc = d.GetDataObject<itemlc>();
               // Each work item receives the same session along with its own row.
               workItems.Add( new LegacyWorkItem( session, itemlc ) );
            } );

         return workItems;
      }
      #endregion Data Access Methods - Legacy Work Items
   }
}
