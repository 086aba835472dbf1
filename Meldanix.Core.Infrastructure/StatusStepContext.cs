using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// An object containing methods to access the WorkFlow StatusStep table
    /// </summary>
    public class StatusStepContext: IStatusStepContext
    {
        private DatabaseContext _context;

        /// <summary>
        /// Compared against scanprocessxsq.active, so only process rows flagged 1 count as active
        /// in the queue and import-step lookups.
        /// </summary>
        private const long ACTIVE = 1;
        /// <summary>
        /// Action number matched against statusstep.actionnum to pick out import steps in the
        /// nested user query below.
        /// </summary>
        private const long _actionImport = 3;
        
        /// <summary>
        /// The constructor of this class is internal; use Create to get a new StatusStepContext.
        /// </summary>
        /// <param name="context">The DatabaseContext to use.</param>
        internal StatusStepContext( DatabaseContext context ) 
        {
            // The context is shared, not owned: Create(DatabaseContext) hands the same instance to
            // several contexts, so this class never disposes it.
            _context = context;
        }
        
        /// <summary>
        /// A static method to create a new StatusStepContext
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <returns>The new StatusStepContext</returns>
        public static IStatusStepContext Create( string dataSourceName )
        {
            return Create( new DatabaseContext( dataSourceName ) );
        }
        
        /// <summary>
        /// A static method to create a new StatusStepContext that shares the DatabaseContext
        /// of another BaseDatabaseContext
        /// </summary>
        /// <param name="context">The DatabaseContext to use.</param>
        /// <returns>The new StatusStepContext</returns>
        public static IStatusStepContext Create( DatabaseContext context )
        {
            return new StatusStepContext( context );
        }

        //SELECT statusstepnum, actionnum, statusname, scanprocessxsqnum
        //FROM statusstep
        //WHERE scanprocessxsqnum = @0
        private static IQuery _getStepsByScanProcessIDQuery =
            Select.From<statusstep>()
                .Where.Column( statusstep.Columns.SCANPROCESSXSQNUM ).Equals.Value
                .EndQuery;

        /// <summary>
        /// Gets a IEnumerable of all the Status Step ids with the scanProcessID
        /// </summary>
        /// <param name="scanProcessID">the scanprocess id to get status steps for</param>
        /// <returns>A list of found status steps for that process</returns>
        public IEnumerable<statusstep> GetStepsByScanProcessID( long scanProcessID )
        {
            // The projection is lazy, so the query runs each time the result is enumerated, and it
            // runs on the shared context.
            return _context.Execute( _getStepsByScanProcessIDQuery, scanProcessID )
                .Select( x => x.GetDataObject<statusstep>() );
        }

        //SELECT statusstepnum, actionnum, statusname, statusstep.scanprocessxsqnum
        //FROM statusstep INNER JOIN scanprocessxsq
        //     ON statusstep.scanprocessxsqnum = scanprocessxsq.scanprocessxsqnum
        //WHERE scanqueuenum = @0 AND active = 1
        private static IQuery _getStepsByScanQueueIDQuery =
            Select.From<statusstep>()
                .InnerJoin<scanprocessxsq>()
                .On
                .Column( statusstep.Columns.SCANPROCESSXSQNUM )
                .Equals
                .Column( scanprocessxsq.Columns.SCANPROCESSXSQNUM )
                .Where.Column( scanprocessxsq.Columns.SCANQUEUENUM ).Equals.Value
                .And.Column( scanprocessxsq.Columns.ACTIVE ).Equals.ConstantValue( ACTIVE )
                .EndQuery;

        /// <summary>
        /// Gets a IEnumerable of all the Status Step ids with the specified Scan Queue ID
        /// </summary>
        /// <param name="scanQueueID">The scan queue id.</param>
        /// <returns>A list of found status steps for that scan queue id</returns>
        public IEnumerable<statusstep> GetStepsByScanQueueID( long scanQueueID )
        {
            // Steps whose process link is inactive are left out; a queue with no active processes
            // gives an empty sequence.
            return _context.Execute( _getStepsByScanQueueIDQuery, scanQueueID )
                .Select( x => x.GetDataObject<statusstep>() );
        }

        //SELECT DISTINCT statusstep.statusstepnum, actionnum, statusname, statusstep.scanprocessxsqnum
        //FROM statusstep INNER JOIN scanprocessxsq
        //     ON statusstep.scanprocessxsqnum = scanprocessxsq.scanprocessxsqnum 
        //INNER JOIN usergstatusstep
        //     ON statusstep.statusstepnum = usergstatusstep.statusstepnum 
        //INNER JOIN userxusergroup
        //     ON usergstatusstep.usergroupnum = userxusergroup.usergroupnum 
        //WHERE scanqueuenum = @0 AND usernum = @1
        //     AND active = 1
        private static IQuery _getStepsByScanQueueIDAndUserQuery =
            Select.Distinct.From<statusstep>()
                .InnerJoin<scanprocessxsq>()
                .On
                .Column( statusstep.Columns.SCANPROCESSXSQNUM )
                .Equals
                .Column( scanprocessxsq.Columns.SCANPROCESSXSQNUM )
                .InnerJoin<usergstatusstep>()
                .On
                .Column( statusstep.Columns.STATUSSTEPNUM )
                .Equals
                .Column( usergstatusstep.Columns.STATUSSTEPNUM )
                .InnerJoin<userxusergroup>()
                .On
                .Column( usergstatusstep.Columns.USERGROUPNUM )
                .Equals
                .Column( userxusergroup.Columns.USERGROUPNUM )
                .Where.Column( scanprocessxsq.Columns.SCANQUEUENUM ).Equals.Value
                .And.Column( userxusergroup.Columns.USERNUM ).Equals.Value
                .And.Column( scanprocessxsq.Columns.ACTIVE ).Equals.ConstantValue( ACTIVE )
                .EndQuery;
        /// <summary>
        /// Gets a IEnumerable of all the Status Step ids with the specified Scan Queue ID and UserID
        /// </summary>
        /// <param name="scanQueueID">The scan queue id.</param>
        /// <param name="userID">The user id.</param>
        /// <returns>A list of found status steps for that scan queue id and user id</returns>
        public IEnumerable<statusstep> GetStepsByScanQueueIDAndUser( long scanQueueID, long userID )
        {
            // DISTINCT is needed because a user in two groups that both hold rights to one step
            // would otherwise get that step twice from the join.
            return _context.Execute( _getStepsByScanQueueIDAndUserQuery, scanQueueID, userID )
                .Select( x => x.GetDataObject<statusstep>() );
        }

        //SELECT DISTINCT statusstepnum, statusstep.actionnum, statusname, statusstep.scanprocessxsqnum
        //FROM statusstep INNER JOIN usergstatusstep
        //     ON statusstep.statusstepnum = usergstatusstep.statusstepnum 
        //INNER JOIN userxusergroup
        //     ON usergstatusstep.usergroupnum = userxusergroup.usergroupnum 
        //WHERE statusstep.scanprocessxsqnum = @0 AND usernum = @1
        private static IQuery _getStepsByProcessAndUserIDQuery =
            Select.Distinct.From<statusstep>()
                .InnerJoin<usergstatusstep>()
                .On
                .Column( statusstep.Columns.STATUSSTEPNUM )
                .Equals
                .Column( usergstatusstep.Columns.STATUSSTEPNUM )
                .InnerJoin<userxusergroup>()
                .On
                .Column( userxusergroup.Columns.USERGROUPNUM )
                .Equals
                .Column( usergstatusstep.Columns.USERGROUPNUM )
                .Where.Column( statusstep.Columns.SCANPROCESSXSQNUM ).Equals.Value
                .And.Column( userxusergroup.Columns.USERNUM ).Equals.Value
                .EndQuery;
        /// <summary>
        /// Gets a IEnumerable of all the Status Step ids with the specified Process ID and UserID
        /// </summary>
        /// <param name="processID">The process id.</param>
        /// <param name="userID">The user id.</param>
        /// <returns>A list of found status steps for that process id and user id</returns>
        public IEnumerable<statusstep> GetStepsByProcessAndUserID( long processID, long userID )
        {
            // Unlike the queue lookups, this does not filter on the active flag, so steps of
            // inactive processes are returned too.
            return _context.Execute( _getStepsByProcessAndUserIDQuery, processID, userID )
                .Select( x => x.GetDataObject<statusstep>() );
        }

        //SELECT statusstepnum, actionnum, statusname, scanprocessxsqnum 
        //FROM statusstep
        //WHERE statusstepnum = @0
        private static IQuery _getStepByIDQuery =
            Select.From<statusstep>()
                .Where.Column( statusstep.Columns.STATUSSTEPNUM ).Equals.Value
                .EndQuery;
        /// <summary>
        /// Gets the Status Step with the specified ID
        /// </summary>
        /// <param name="statusStepID">The statusStepID to find</param>
        /// <returns>A status step for the given id</returns>
        public statusstep GetStepByID( long statusStepID )
        {
            // Returns null when no step has this id.
            return _context.Execute( _getStepByIDQuery, statusStepID )
                .Select( x => x.GetDataObject<statusstep>() )
                .FirstOrDefault();
        }

        //SELECT statusstepnum, actionnum, statusname, scanprocessxsqnum
        //FROM statusstep
        //WHERE scanprocessxsqnum = @0
        //    AND statusnum = @1
        private static IQuery _getStepByScanProcessIDAndStatusIDQuery = 
            Select.From<statusstep>()
                .Where.Column( statusstep.Columns.SCANPROCESSXSQNUM ).Equals.Value 
                .And.Column( statusstep.Columns.STATUSNUM ).Equals.Value
                .EndQuery;
        /// <summary>
        /// Gets the first Status Step that has the given scan process id and status id.
        /// Note: this returns a statusstep with the specified id and not a status step to go to 
        /// to get to this state.
        /// </summary>
        /// <param name="scanProcessID">The scanProcessID to find</param>
        /// <param name="statusID">The status id of the status step</param>
        /// <returns>A status step for the given id</returns>
        public statusstep GetStepByScanProcessIDAndStatusID( long scanProcessID, long statusID )
        {
            // If several steps share the process and status, only the first row the database
            // returns is used, and that order is not fixed.
            return _context.Execute( _getStepByScanProcessIDAndStatusIDQuery, scanProcessID, statusID )
                .Select( x => x.GetDataObject<statusstep>() )
                .FirstOrDefault();
        }

        //SELECT DISTINCT statusstepnum, actionnum, statusname, statusstep.scanprocessxsqnum
        //FROM statusstep INNER JOIN usergstatusstep 
        //     ON statusstep.statusstepnum = usergstatusstep.statusstepnum 
        //INNER JOIN userxusergroup
        //     ON usergstatusstep.usergroupnum = userxusergroup.usergroupnum 
        //WHERE statusstep.statusstepnum = @0 AND usernum = @1
        private static IQuery _getStepsByStepIDAndUserQuery =
            Select.Distinct.From<statusstep>()
                .InnerJoin<usergstatusstep>()
                .On
                .Column( statusstep.Columns.STATUSSTEPNUM )
                .Equals
                .Column( usergstatusstep.Columns.STATUSSTEPNUM )
                .InnerJoin<userxusergroup>()
                .On
                .Column( userxusergroup.Columns.USERGROUPNUM )
                .Equals
                .Column( usergstatusstep.Columns.USERGROUPNUM )
                .Where.Column( statusstep.Columns.STATUSSTEPNUM ).Equals.Value
                .And.Column( userxusergroup.Columns.USERNUM ).Equals.Value
                .EndQuery;

        /// <summary>
        /// Gets the Status Step with the specified ID if the specified user has access to it
        /// </summary>
        /// <param name="statusStepID">The statusStepID to find</param>
        /// <param name="userID">The user id.</param>
        /// <returns>A status step for the given id</returns>
        public statusstep GetStepsByStepIDAndUser( long statusStepID, long userID )
        {
            // Returns null both when the step does not exist and when none of the user's groups
            // has rights to it, so callers cannot tell these cases apart.
            return _context.Execute( _getStepsByStepIDAndUserQuery, statusStepID, userID )
                .Select( x => x.GetDataObject<statusstep>() )
                .FirstOrDefault();
        }

        //SELECT *
        //FROM scanqueue 
        //INNER JOIN scanprocessxsq 
        //     ON scanqueue.queuenum = scanprocessxsq.scanqueuenum 
        //INNER JOIN statusstep
        //     ON statusstep.scanprocessxsqnum = scanprocessxsq.scanprocessxsqnum 
        //WHERE statusstepnum = @0
        private static IQuery _getScanQueueByStatusStepIDQuery =
            Select.Columns( scanqueue.Columns.All, scanprocessxsq.Columns.All, statusstep.Columns.All )
                .From<scanqueue>()
                .InnerJoin<scanprocessxsq>()
                .On
                .Column( scanqueue.Columns.QUEUENUM )
                .Equals
                .Column( scanprocessxsq.Columns.SCANQUEUENUM )
                .InnerJoin<statusstep>()
                .On
                .Column( statusstep.Columns.SCANPROCESSXSQNUM )
                .Equals
                .Column( scanprocessxsq.Columns.SCANPROCESSXSQNUM )
                .Where.Column( statusstep.Columns.STATUSSTEPNUM ).Equals.Value
                .EndQuery;
        /// <summary>
        /// Gets the scanqueue object from the id of the statusStep that is in the scan queue.
        /// </summary>
        /// <param name="statusStepID">The statusStepID to find</param>
        /// <returns>The scanqueue object that has the give status step</returns>
        public scanqueue GetScanQueueByStatusStepID( long statusStepID )
        {
            // All three tables' columns are selected so the joined row can be mapped, but only the
            // scanqueue part is returned; null when the step is not linked to a queue.
            return _context.Execute( _getScanQueueByStatusStepIDQuery, statusStepID )
                .Select( x => x.GetDataObject<scanqueue>() )
                .FirstOrDefault();
        }
        
        //SELECT statusstepnum
        //FROM statusstep 
        //WHERE actionnum = @0
        private static readonly IQuery _getStepsByActionIDQuery =
            Select.Columns( statusstep.Columns.STATUSSTEPNUM )
                .From<statusstep>()
                .Where.Column( statusstep.Columns.ACTIONNUM ).Equals.Value
                .EndQuery;
        /// <summary>
        /// Gets a list of all the Status Step ids with the specified Action
        /// </summary>
        /// <param name="action">The action to filter status ids by</param>
        /// <returns>A list of found status steps for that action</returns>
        public IEnumerable<statusstep> GetStepsByActionID( long action )
        {
            // Only statusstepnum is selected, so the returned objects carry just the id and their
            // other fields keep default values. Use GetStatusStepsByActionID when full rows are
            // needed.
            return _context.Execute( _getStepsByActionIDQuery, action )
                .Select( x => x.GetDataObject<statusstep>() );
        }
        
        //SELECT statusstepnum, actionnum, statusname, scanprocessxsqnum
        //FROM statusstep
        //WHERE actionnum = @0
        private static readonly IQuery _getStatusStepsByActionIDQuery =
            Select.From<statusstep>()
                .Where.Column( statusstep.Columns.ACTIONNUM ).Equals.Value
                .EndQuery;
        /// <summary>
        /// Gets a list of all the Status Step ids with the specified Action
        /// </summary>
        /// <param name="action">The action to filter status ids by</param>
        /// <returns>A list of found status steps for that action</returns>
        public IEnumerable<statusstep> GetStatusStepsByActionID( long action )
        {
            // Same filter as GetStepsByActionID but returns complete rows.
            return _context.Execute( _getStatusStepsByActionIDQuery, action )
                .Select( x => x.GetDataObject<statusstep>() );
        }
        
        //SELECT statusstepnum, actionnum, statusname, scanprocessxsqnum 
        //FROM statusstep
        //WHERE scanprocessxsqnum IN ( @0, @1, ..., @N )
        private static IQuery _getStepsByScanProcessListQuery =
            Select.Columns( statusstep.Columns.STATUSSTEPNUM, statusstep.Columns.ACTIONNUM, 
                           statusstep.Columns.STATUSNAME, statusstep.Columns.SCANPROCESSXSQNUM )
                .From<statusstep>()
                .Where.Column( statusstep.Columns.SCANPROCESSXSQNUM ).In.Values
                .EndQuery;
        /// <summary>
        /// Returns a IEnumerable of statusstep objects from the list of scanprocess ids
        /// </summary>
        /// <param name="scanProcessIDs">The scan process ids.</param>
        /// <returns>A List of found status steps for those scan process ids</returns>
        public IEnumerable<statusstep> GetStepsByScanProcessList( InClauseList scanProcessIDs )
        {
            // Each id in the list becomes one IN parameter; the columns are named so the row maps
            // onto statusstep.
            return _context.Execute( _getStepsByScanProcessListQuery, scanProcessIDs )
                .Select( x => x.GetDataObject<statusstep>() );
        }

        //SELECT active, scanprocessxsq.scanqueuenum, statusstepnum,
        //    actionnum, statusname, statusstep.scanprocessxsqnum, SQLDistinct(documentsetnum)
        //FROM statusstep
        //INNER JOIN scanprocessxsq
        //    ON statusstep.scanprocessxsqnum = scanprocessxsq.scanprocessxsqnum 
        //INNER JOIN usergstatusstep 
        //    ON statusstep.statusstepnum = usergstatusstep.statusstepnum 
        //INNER JOIN userxusergroup
        //    ON usergstatusstep.usergroupnum = userxusergroup.usergroupnum 
        //LEFT OUTER JOIN itemdataxstatus
        //    ON statusstep.statusstepnum = itemdataxstatus.statusstepnum 
        //WHERE userxusergroup.usernum = @0
        //    AND scanprocessxsq.scanqueuenum IN ( @1, @2, ..., @N )
        private static IQuery _getAllDocStepsForUserWithCountsQuery =
            Select.Columns( scanprocessxsq.Columns.ACTIVE, scanprocessxsq.Columns.SCANQUEUENUM, statusstep.Columns.STATUSSTEPNUM,
                           statusstep.Columns.ACTIONNUM, statusstep.Columns.STATUSNAME, statusstep.Columns.SCANPROCESSXSQNUM, itemdataxstatus.Columns.DOCUMENTSETNUM.SQLDistinctCountOf() )
                .From<statusstep>()
                .InnerJoin<scanprocessxsq>()
                .On
                .Column( statusstep.Columns.SCANPROCESSXSQNUM )
                .Equals
                .Column( scanprocessxsq.Columns.SCANPROCESSXSQNUM )
                .InnerJoin<usergstatusstep>()
                .On
                .Column( statusstep.Columns.STATUSSTEPNUM )
                .Equals
                .Column( usergstatusstep.Columns.STATUSSTEPNUM )
                .InnerJoin<userxusergroup>()
                .On
                .Column( usergstatusstep.Columns.USERGROUPNUM )
                .Equals
                .Column( userxusergroup.Columns.USERGROUPNUM )
                .LeftOuterJoin<itemdataxstatus>()
                .On
                .Column( statusstep.Columns.STATUSSTEPNUM )
                .Equals
                .Column( itemdataxstatus.Columns.STATUSSTEPNUM )
                .Where.Column( userxusergroup.Columns.USERNUM ).Equals.Value
                .And.Column( scanprocessxsq.Columns.SCANQUEUENUM ).In.Values
                .EndQuery;
        /// <summary>
        /// Gets all the unactioned documents for this user in the specified scan queue 
        /// </summary>
        /// <returns>The number of doc steps for the specified user and the document type</returns>
        public IEnumerable<StatusStepCount> GetAllDocStepsForUserWithCounts( long ID, InClauseList scanQueueIDs )
        {
            List<StatusStepCount> stepCounts = new List<StatusStepCount>();
            // The left outer join keeps steps that have no itemdataxstatus rows, and a distinct
            // count over only null documentsetnum values is 0. Such steps therefore still appear,
            // with a count of 0. Only steps the user reaches through a group are returned, in any
            // of the listed queues, active or not.
            foreach( AggregateDataObject resultSet in _context.Execute( _getAllDocStepsForUserWithCountsQuery, ID, scanQueueIDs ) )
            {
                statusstep step = resultSet.GetDataObject<statusstep>();
                scanprocessxsq spxsq = resultSet.GetDataObject<scanprocessxsq>();
                // For steps with no document rows the itemdataxstatus part of the row comes from
                // the outer join's empty side.
                long substatus = resultSet.GetDataObject<itemdataxstatus>().substatus;
                // Counts distinct document sets, so a set with several items in one step is
                // counted once. For example, items in sets 7, 7 and 9 give 2.
                long count = resultSet.GetSqlDistinctCount( itemdataxstatus.Columns.DOCUMENTSETNUM ).Value;
                // One entry is added per result row, so a step can appear more than once if the
                // row set splits it, for instance by active flag or substatus.
                stepCounts.Add( new StatusStepCount( step, spxsq, substatus, count ) );
            }

            return stepCounts;
        }
        
        //SELECT active, scanprocessxsq.scanqueuenum, statusstepnum, 
        //    actionnum, statusname, statusstep.scanprocessxsqnum, substatus, SQLDistinct(documentsetnum)
        //FROM statusstep INNER JOIN scanprocessxsq
        //    ON statusstep.scanprocessxsqnum = scanprocessxsq.scanprocessxsqnum 
        //INNER JOIN usergstatusstep
        //    ON statusstep.statusstepnum = usergstatusstep.statusstepnum 
        //INNER JOIN userxusergroup
        //    ON usergstatusstep.usergroupnum = userxusergroup.usergroupnum 
        //LEFT JOIN itemdataxstatus
        //    ON statusstep.statusstepnum = itemdataxstatus.statusstepnum 
        //WHERE userxusergroup.usernum = @0 
        //    AND scanprocessxsq.scanqueuenum IN ( @1, @2, ..., @N )
        private static IQuery _getAllDocStepsAndSubStepsForUserWithCountsQuery =
            Select.Columns( scanprocessxsq.Columns.ACTIVE, scanprocessxsq.Columns.SCANQUEUENUM, statusstep.Columns.STATUSSTEPNUM, 
                           statusstep.Columns.ACTIONNUM, statusstep.Columns.STATUSNAME, statusstep.Columns.SCANPROCESSXSQNUM,
                           itemdataxstatus.Columns.SUBSTATUS, itemdataxstatus.Columns.DOCUMENTSETNUM.SQLDistinctCountOf() )
                .From<statusstep>()
                .InnerJoin<scanprocessxsq>()
                .On
                .Column( statusstep.Columns.SCANPROCESSXSQNUM )
                .Equals
                .Column( scanprocessxsq.Columns.SCANPROCESSXSQNUM )
                .InnerJoin<usergstatusstep>()
                .On
                .Column( statusstep.Columns.STATUSSTEPNUM )
                .Equals
                .Column( usergstatusstep.Columns.STATUSSTEPNUM )
                .InnerJoin<userxusergroup>()
                .On
                .Column( usergstatusstep.Columns.USERGROUPNUM )
                .Equals
                .Column( userxusergroup.Columns.USERGROUPNUM )
                .LeftOuterJoin<itemdataxstatus>()
                .On
                .Column( statusstep.Columns.STATUSSTEPNUM )
                .Equals
                .Column( itemdataxstatus.Columns.STATUSSTEPNUM )
                .Where.Column( userxusergroup.Columns.USERNUM ).Equals.Value
                .And.Column( scanprocessxsq.Columns.SCANQUEUENUM ).In.Values
                .EndQuery;
        /// <summary>
        /// Gets all the unactioned documents for this user in the specified scan queue and any counts
        /// that are grouped by substatus.
        /// </summary>
        /// <returns>The number of doc steps for the specified user and the document type</returns>
        public IEnumerable<StatusStepCount> GetAllDocStepsAndSubStepsForUserWithCounts( long ID, InClauseList scanQueueIDs )
        {
            List<StatusStepCount> stepCounts = new List<StatusStepCount>();

            // Substatus is selected here, so each step can yield one row per substatus, each with
            // its own distinct document-set count. For example, sets 1 and 2 in substatus 0 and
            // set 3 in substatus 5 give two entries, with counts 2 and 1.
            foreach( AggregateDataObject resultSet in _context.Execute( _getAllDocStepsAndSubStepsForUserWithCountsQuery, ID, scanQueueIDs ) )
            {
                statusstep step = resultSet.GetDataObject<statusstep>();
                scanprocessxsq spxsq = resultSet.GetDataObject<scanprocessxsq>();
                long substatus = resultSet.GetDataObject<itemdataxstatus>().substatus;
                long count = resultSet.GetSqlDistinctCount( itemdataxstatus.Columns.DOCUMENTSETNUM ).Value;
                stepCounts.Add( new StatusStepCount( step, spxsq, substatus, count ) );
            }

            return stepCounts;
        }

        //SELECT DISTINCT active, scanprocessxsq.scanqueuenum, statusstepnum,
        //     actionnum, statusname, statusstep.scanprocessxsqnum
        //FROM statusstep INNER JOIN scanprocessxsq
        //     ON statusstep.scanprocessxsqnum = scanprocessxsq.scanprocessxsqnum 
        //INNER JOIN usergstatusstep 
        //     ON statusstep.statusstepnum = usergstatusstep.statusstepnum 
        //INNER JOIN userxusergroup 
        //     ON usergstatusstep.usergroupnum = userxusergroup.usergroupnum 
        //WHERE userxusergroup.usernum = @0
        //     AND scanprocessxsq.scanqueuenum IN ( @1, @2, ..., @N )
        private static IQuery _getAllDocStepsAndSubStepsForUserWithoutCountsQuery =
            Select.Distinct.Columns( scanprocessxsq.Columns.ACTIVE, scanprocessxsq.Columns.SCANQUEUENUM, statusstep.Columns.STATUSSTEPNUM,
                                    statusstep.Columns.ACTIONNUM, statusstep.Columns.STATUSNAME, statusstep.Columns.SCANPROCESSXSQNUM )
                .From<statusstep>()
                .InnerJoin<scanprocessxsq>()
                .On
                .Column( statusstep.Columns.SCANPROCESSXSQNUM )
                .Equals
                .Column( scanprocessxsq.Columns.SCANPROCESSXSQNUM )
                .InnerJoin<usergstatusstep>()
                .On
                .Column( statusstep.Columns.STATUSSTEPNUM )
                .Equals
                .Column( usergstatusstep.Columns.STATUSSTEPNUM )
                .InnerJoin<userxusergroup>()
                .On
                .Column( usergstatusstep.Columns.USERGROUPNUM )
                .Equals
                .Column( userxusergroup.Columns.USERGROUPNUM )
                .Where.Column( userxusergroup.Columns.USERNUM ).Equals.Value
                .And.Column( scanprocessxsq.Columns.SCANQUEUENUM ).In.Values
                .EndQuery;
        /// <summary>
        /// Gets all the steps in the given scan queues where the given user has access to 
        /// peform a document action.
        /// </summary>
        /// <returns>The doc steps for the specified user and scan queues</returns>
        public IEnumerable<AggregateDataObject> GetAllDocStepsAndSubStepsForUserWithoutCounts( long ID, InClauseList scanQueueIDs ) 
        {
            // Raw joined rows are returned without mapping; callers read the statusstep and
            // scanprocessxsq parts themselves. DISTINCT removes duplicates that come from
            // overlapping group membership.
            return _context.Execute( _getAllDocStepsAndSubStepsForUserWithoutCountsQuery, ID, scanQueueIDs );
        }

        /// <summary>
        /// Gets a count of the statustep with the specified ID
        /// </summary>
        /// <param name="ID">The statusstepID to find</param>
        /// <returns>A count of the statustep with that id. This should only be "0" or "1"</returns>
        //SELECT COUNT(*)
        //FROM statusstep
        //WHERE statusstepnum = @0
        private static IQuery _getStatusStepCountQuery =
            Select.From<statusstep>()
                .Where.Column( statusstep.Columns.STATUSSTEPNUM ).Equals.Value
                .EndQuery;
        /// <summary>
        /// The count is meant to be 0 or 1 because statusstepnum identifies a single step.
        /// </summary>
        public long GetStatusStepCount( long ID )
        {
            return _context.ExecuteCount( _getStatusStepCountQuery, ID );
        }

        //UPDATE statusstep
        //SET statusstepnum = @0, actionnum = @1, statusname = @2, scanprocessxsqnum = @3
        //WHERE statusstepnum = @4
        /// <summary>
        /// Updates the given StatusStep object in the database.
        /// </summary>
        /// <param name="step">The status step to update.</param>
        /// <returns>The status result of the update</returns>
        public long UpdateStatusStep( FenteLor.statusstep step ) 
        {
            // The whole object is written, including statusstepnum itself, and the row is matched
            // on that same id, so the id cannot be changed through this method.
            var sqlQuery = Update<statusstep>
                .Set.DataObject( step )
                .Where.Column( statusstep.Columns.STATUSSTEPNUM ).Equals.Value
                .EndQuery;
            // Returns the result of the update from the context; when no row has this id, nothing
            // is changed.
            return _context.Execute( sqlQuery, step.statusstepnum );
        }

        /// <summary>
        /// Inserts the given StatusStep object into the database.
        /// </summary>
        /// <param name="step">The status step to insert.</param>
        /// <returns>True if the insert is successfull</returns>
        public bool InsertStatusStep( FenteLor.statusstep step )
        {
            // No check for an existing id happens here; callers can use GetStatusStepCount first.
            return _context.Insert<statusstep>( step );
        }

        //SELECT COUNT(*)
        //FROM usergstatusstep
        //WHERE statusstepnum = @0 AND usergroupnum = @1
        private static IQuery _getUsergStatusStepCountQuery =
            Select.From<usergstatusstep>()
                .Where.Column( usergstatusstep.Columns.STATUSSTEPNUM ).Equals.Value
                .And.Column( usergstatusstep.Columns.USERGROUPNUM ).Equals.Value
                .EndQuery;
        /// <summary>
        /// Gets the count of how many usergroup and statusstep tuples there are in the database
        /// </summary>
        /// <param name="statusQueueID">The status step id.</param>
        /// <param name="groupID">The user group id.</param>
        /// <returns>The number of usergroup and statusstep tuples in the database. This should only be 0 or 1.</returns>
        public long GetUsergStatusStepCount( long statusQueueID, long groupID ) 
        {
            // Used to tell whether a group already has rights to a step before choosing between
            // insert and update.
            return _context.ExecuteCount( _getUsergStatusStepCountQuery, statusQueueID, groupID );
        }

        //UPDATE usergstatusstep
        //SET statusstepnum = @0, usergroupnum = @1
        //WHERE statusstepnum = @0 AND usergroupnum = @1
        /// <summary>
        /// Updates the given UserGStatusStep object in the database
        /// </summary>
        /// <param name="step">The usergstatusstep object to update</param>
        /// <returns>Should be return 1, which means it succeeded, or a zero, which
        /// means that it failed to find the usergstatusstep to update.</returns>
        public long UpdateUsergStatusStep( FenteLor.usergstatusstep step )
        {
            var sqlQuery = Update<usergstatusstep>
                .Set.DataObject( step )
                .Where.Column( usergstatusstep.Columns.STATUSSTEPNUM ).Equals.Value
                .And.Column( usergstatusstep.Columns.USERGROUPNUM ).Equals.Value
                .EndQuery;
            // The key columns are both set and matched, so the update only rewrites the same pair.
            // It serves to confirm that the row exists (1) or not (0).
            return _context.Execute( sqlQuery, step.statusstepnum, step.usergroupnum );
        }

        /// <summary>
        /// Inserts the given UserGStatusStep object into the database.
        /// </summary>
        /// <param name="step">The usergstatusstep to insert.</param>
        /// <returns>True if the insert was successful</returns>
        public bool InsertUsergStatusStep( usergstatusstep step )
        {
            // Inserting a pair that already exists is not checked here; GetUsergStatusStepCount
            // exists for that.
            return _context.Insert<usergstatusstep>( step );
        }

        //SELECT statusstepnum, statusname, scanprocessxsqnum 
        //FROM statusstep LEFT OUTER JOIN scanprocessxsq 
        //     ON statusstep.scanprocessxsqnum = scanprocessxsq.scanprocessxsqnum
        //WHERE scanprocessxsq.scanprocessxsqnum IS NULL
        private static IQuery _getOrphanedStepsQuery =
            Select.Columns( statusstep.Columns.STATUSSTEPNUM, statusstep.Columns.STATUSNAME, 
                           scanprocessxsq.Columns.SCANPROCESSXSQNUM )
                .From<statusstep>()
                .LeftOuterJoin<scanprocessxsq>()
                .On
                .Column( statusstep.Columns.SCANPROCESSXSQNUM )
                .Equals
                .Column( scanprocessxsq.Columns.SCANPROCESSXSQNUM )
                .Where.Column( scanprocessxsq.Columns.SCANPROCESSXSQNUM ).Is.Null
                .EndQuery;
        /// <summary>
        /// Finds steps whose scanprocessxsqnum points to no process row: the outer join leaves the
        /// process side null exactly for those steps.
        /// </summary>
        public IEnumerable<statusstep> GetOrphanedSteps()
        {
            return _context.Execute( _getOrphanedStepsQuery )
                .Select( x => x.GetDataObject<statusstep>() );
        }

        //DELETE
        //FROM  statusevaluator
        //WHERE sourcenodenum = @0
        private static IModifierQuery _deleteStatusEvaluatorWithSourceQuery =
            Delete<statusevaluator>.Where.Column( statusevaluator.Columns.SOURCENODENUM ).Equals.Value
                .EndQuery;
        /// <summary>
        /// Removes transition rules that start at this step. Together with
        /// DeleteStatusEvaluatorWithTarget, this clears every rule that refers to a step before the
        /// step itself is deleted.
        /// </summary>
        public long DeleteStatusEvaluatorWithSource( long statusstepnum )
        {
            return _context.Execute( _deleteStatusEvaluatorWithSourceQuery, statusstepnum );
        }

        //DELETE
        //FROM  statusevaluator
        //WHERE targetnodenum = @0
        private static IModifierQuery _deleteStatusEvaluatorWithTargetQuery =
            Delete<statusevaluator>.Where.Column( statusevaluator.Columns.TARGETNODENUM ).Equals.Value
                .EndQuery;
        /// <summary>
        /// Removes transition rules that lead into this step.
        /// </summary>
        public long DeleteStatusEvaluatorWithTarget( long statusstepnum )
        {
            return _context.Execute( _deleteStatusEvaluatorWithTargetQuery, statusstepnum );
        }

        //DELETE
        //FROM statusstep
        //WHERE statusstepnum = @0
        private static IModifierQuery _deleteStatusStepQuery =
            Delete<statusstep>.Where.Column( statusstep.Columns.STATUSSTEPNUM ).Equals.Value
                .EndQuery;
        /// <summary>
        /// Only the statusstep row is removed; group rights and transition rules that refer to it
        /// are left untouched here.
        /// </summary>
        public long DeleteStatusStep( long statusstepnum )
        {
            return _context.Execute( _deleteStatusStepQuery, statusstepnum );
        }

        //SELECT usergroupnum
        //FROM userxusergroup
        //WHERE usernum = @0
        private static ISubQuery _getUserGroupIDsforUser =
            Select.Columns( userxusergroup.Columns.USERGROUPNUM )
                .From<userxusergroup>()
                .Where.Column( userxusergroup.Columns.USERNUM ).Equals.Value
                .EndQuery;
        
        //SELECT usergstatusstep.statusstepnum 
        //FROM usergstatusstep 
        //WHERE usergroupnum IN
        //( SELECT usergroupnum
        //    FROM userxusergroup
        //    WHERE usernum = @0)
        private static ISubQuery _getStepNumsForUserGroup =
            Select.Columns( usergstatusstep.Columns.STATUSSTEPNUM )
                .From<usergstatusstep>()
                .Where.Column( usergstatusstep.Columns.USERGROUPNUM ).InQuery( _getUserGroupIDsforUser )
                .EndQuery;

        //SELECT statusstep.scanprocessxsqnum 
        //FROM statusstep 
        //WHERE statusstep.actionnum = 3
        //    AND statusstep.statusstepnum IN
        //(SELECT usergstatusstep.statusstepnum 
        //    FROM usergstatusstep 
        //    WHERE usergstatusstep.usergroupnum IN
        //(SELECT usergroupnum
        //    FROM userxusergroup
        //    WHERE usernum = @0))
        private static ISubQuery _getProcessIDForStatusSteps =
            Select.Columns( statusstep.Columns.SCANPROCESSXSQNUM )
                .From<statusstep>()
                .Where.Column( statusstep.Columns.ACTIONNUM ).Equals.ConstantValue( _actionImport )
                .And.Column( statusstep.Columns.STATUSSTEPNUM ).InQuery( _getStepNumsForUserGroup )
                .EndQuery;

        //SELECT DISTINCT scanprocessxsq.scanqueuenum
        //FROM scanprocessxsq
        //WHERE scanprocessxsq.active = 1
        //    AND scanprocessxsq.scanprocessxsqnum IN 
        //(SELECT statusstep.scanprocessxsqnum 
        //    FROM statusstep 
        //    WHERE statusstep.actionnum = 3
        //        AND statusstep.statusstepnum IN
        //    (SELECT usergstatusstep.statusstepnum 
        //        FROM usergstatusstep 
        //        WHERE usergstatusstep.usergroupnum IN
        //    (SELECT usergroupnum
        //        FROM userxusergroup
        //        WHERE usernum = @0)))
        private static IQuery _getScanQueueIDsContainingImportStepByUserIDQuery =
            Select.Distinct.Columns( scanprocessxsq.Columns.SCANQUEUENUM )
                .From<scanprocessxsq>()
                .Where.Column( scanprocessxsq.Columns.ACTIVE ).Equals.ConstantValue( ACTIVE )
                .And.Column( scanprocessxsq.Columns.SCANPROCESSXSQNUM ).InQuery( _getProcessIDForStatusSteps )
                .EndQuery;
        /// <summary>
        /// Returns the distinct queue numbers of active processes that contain an import step one
        /// of the user's groups has rights to. Only scanqueuenum is selected, so the other fields
        /// of each object keep default values.
        /// </summary>
        public IEnumerable<scanprocessxsq> GetScanQueueIDsContainingImportStepByUserID( long ID )
        {
            return _context.Execute( _getScanQueueIDsContainingImportStepByUserIDQuery, ID )
                .Select( x => x.GetDataObject<scanprocessxsq>() );
        }

        //SELECT COUNT(*)
        //FROM scanprocessxss
        //WHERE statusstepnum = @0
        //    AND scanprocessxsqnum = @1
        private static IQuery _getScanprocessxssCountQuery =
            Select.From<scanprocessxss>()
                .Where.Column( scanprocessxss.Columns.STATUSSTEPNUM ).Equals.Value
                .And.Column( scanprocessxss.Columns.SCANPROCESSXSQNUM ).Equals.Value
                .EndQuery;
        public long GetScanprocessxssCount( long statusStepID, long scanProcessID )
        {
            // Used to check whether the step-to-process link already exists before
            // InsertScanprocessxss; it should be 0 or 1.
            return _context.ExecuteCount( _getScanprocessxssCountQuery, statusStepID, scanProcessID );
        }

        ///<summary>
        /// Inserts the given ScanProcessXSS object into the database.
        ///</summary>
        ///<returns>True if the insert is successfull</returns>
        public bool InsertScanprocessxss( scanprocessxss spss )
        {
            // No duplicate check happens here; see GetScanprocessxssCount.
            return _context.Insert<scanprocessxss>( spss );
        }
    }
}
