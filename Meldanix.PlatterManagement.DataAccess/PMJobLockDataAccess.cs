using Meldanix.Data;
using Meldanix.Data.Exceptions;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.PlatterManagement.DataAccess
{
    /// <summary>
    /// Provides all of the queries and methods for accessing/editing the data for the pmjoblock table in the database.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PMJobLockDataAccess : DataAccessBase, IPMJobLockDataAccess
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PMJobLockDataAccess"/> class.
        /// </summary>
        /// <param name="datasource">The datasource.</param>
        public PMJobLockDataAccess(string datasource)
            : base(datasource)
        {
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Inserts the job lock into the pmjoblock table.
        /// </summary>
        /// <param name="workstationID">The workstation identifier.</param>
        /// <param name="userID">The user identifier.</param>
        /// <param name="sessionID">The session identifier.</param>
        /// <param name="lockKey">The lock key.</param>
        /// <returns></returns>
        public bool InsertJobLock(long workstationID, long userID, long sessionID, JobLockKey lockKey)
        {
            // Taking the lock is a plain insert, so the row key alone decides which workstation
            // wins. There is no read-then-write race, because a second insert for the same key
            // fails on the constraint rather than overwriting.
            try
            {
                // Get the current UTC time in the database
                DateTime utcTime = GetUTCDatabaseTime();

                // Insert a new row for this job lock
                PMJobLock jobLock = new PMJobLock
                {
                    JobKey = lockKey,
                    AcquireTime = utcTime,
                    LastHeartbeat = utcTime,
                    RegisterNum = workstationID,
                    UserNum = userID,
                    SessionID = sessionID
                };
                // Acquire and heartbeat times are both set to the same database UTC time. That way
                // every workstation stamps locks against one clock instead of its own local time.
                return NewDataOperation().Insert<PMJobLock>(jobLock);
            }
            catch (DatabaseException err)
            {
                // Look for the primary key constraint on INSERT - that means
                // the lock is already taken
                if (err.ContainsNativeErrorCode(DatabaseExceptionCode.Integrity))
                {
                    // A constraint violation means another holder owns this key. It is reported as
                    // false so callers can treat it as "lock busy" and not as a failure.
                    return false;
                }

                // let any other exception bubble up
                else
                {
                    // Only the integrity error is translated. Connection or other database errors
                    // still propagate, so a false return always means the lock exists.
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the job lock row for the specified lockkey.
        /// </summary>
        /// <param name="lockKey">The lock key.</param>
        /// <returns></returns>
        public PMJobLock GetJobLock(JobLockKey lockKey)
        {
            // Returns the row for the four-part key, whose values are passed in the same order as
            // the WHERE columns of the query. The caller passes the row to ClaimOrphanedJobLock
            // unchanged.
            return _getJobLock.ExecuteAs<PMJobLock>(NewDataOperation(),
                lockKey.LockType,
                lockKey.DiskGroup,
                lockKey.LogicalPlatter,
                lockKey.PhysicalPlatter);
        }

        /// <summary>
        /// The claim orphaned job lock method.
        /// </summary>
        /// <param name="workstationID">The workstation identifier.</param>
        /// <param name="userID">The user identifier.</param>
        /// <param name="sessionID">The session identifier.</param>
        /// <param name="lockRow">The lock row.</param>
        /// <returns></returns>
        public bool ClaimOrphanedJobLock(long workstationID, long userID, long sessionID, PMJobLock lockRow)
        {
            // The new acquire and heartbeat times come from the database clock, like
            // InsertJobLock. This keeps staleness comparisons consistent across workstations.
            DateTime utcTime = GetUTCDatabaseTime();

            // The update is optimistic. It only matches if UpdateSeq, AcquireTime and
            // LastHeartbeat still equal the values read earlier. If the holder heartbeated, or
            // another workstation claimed the lock first, zero rows match and the claim fails.
            long rows = _updateClaimOrphanedJobLock.Execute(NewDataOperation(),
                utcTime,
                utcTime,
                workstationID,
                userID,
                sessionID,

                // Where values
                lockRow.JobKey.LockType,
                lockRow.JobKey.DiskGroup,
                lockRow.JobKey.LogicalPlatter,
                lockRow.JobKey.PhysicalPlatter,
                lockRow.UpdateSeq,
                lockRow.AcquireTime,
                lockRow.LastHeartbeat);
            // With the full-key WHERE, at most one row can change, so any positive count means
            // this caller now owns the lock.
            return rows > 0;
        }

        /// <summary>
        /// Deletes the job lock.
        /// </summary>
        /// <param name="lockKey">The lock key.</param>
        /// <returns></returns>
        public bool DeleteJobLock(JobLockKey lockKey)
        {
            // The lock is removed by key only, with no owner or sequence check. Whoever calls this
            // releases the lock no matter which workstation holds it.
            long rows = _deleteJobLock.Execute(NewDataOperation(),
                lockKey.LockType,
                lockKey.DiskGroup,
                lockKey.LogicalPlatter,
                lockKey.PhysicalPlatter);
            // False means no row existed for the key, for example because it was already deleted.
            return rows > 0;
        }

        /// <summary>
        /// Heartbeats the update job lock.
        /// </summary>
        /// <param name="lockKey">The lock key.</param>
        /// <returns></returns>
        public bool HeartbeatUpdateJobLock(JobLockKey lockKey)
        {
            // The heartbeat matches on key alone, without UpdateSeq or owner. Any caller holding
            // the key refreshes the row.
            DateTime utcTime = GetUTCDatabaseTime();

            // Bumping UpdateSeq together with LastHeartbeat makes any pending orphan claim that
            // read the older values match zero rows.
            long rows = _heartbeatUpdateJobLock.Execute(NewDataOperation(),
                utcTime,
                lockKey.LockType,
                lockKey.DiskGroup,
                lockKey.LogicalPlatter,
                lockKey.PhysicalPlatter);
            // False means the row is gone, meaning the lock was deleted.
            return rows > 0;
        }

        #endregion Public Methods

        #region Private Fields

        /// <summary>
        /// The parameter order must match the call sites: lock type, then key parts 1 to 3.
        /// </summary>
        private static readonly IQuery _getJobLock = Select.From<pmjoblock>()
            .Where.Column(pmjoblock.Columns.PMLOCKTYPE).Equals.Value
            .And.Column(pmjoblock.Columns.KEYPART1).Equals.Value
            .And.Column(pmjoblock.Columns.KEYPART2).Equals.Value
            .And.Column(pmjoblock.Columns.KEYPART3).Equals.Value
            .EndQuery;

        /// <summary>
        /// The parameters bind in order: the five SET values, then the seven WHERE values.
        /// Reordering columns here requires reordering the arguments in ClaimOrphanedJobLock.
        /// </summary>
        private static readonly IModifierQuery<pmjoblock> _updateClaimOrphanedJobLock = Meldanix.Data.Update<pmjoblock>.Set
            .Column(pmjoblock.Columns.UPDATESEQ).Equals.ThisColumn.Plus.ConstantValue(1)
            .Column(pmjoblock.Columns.ACQUIRETIME).Equals.Value
            .Column(pmjoblock.Columns.LASTHEARTBEAT).Equals.Value
            .Column(pmjoblock.Columns.REGISTERNUM).Equals.Value
            .Column(pmjoblock.Columns.USERNUM).Equals.Value
            .Column(pmjoblock.Columns.SESSIONID).Equals.Value
            .Where.Column(pmjoblock.Columns.PMLOCKTYPE).Equals.Value
            .And.Column(pmjoblock.Columns.KEYPART1).Equals.Value
            .And.Column(pmjoblock.Columns.KEYPART2).Equals.Value
            .And.Column(pmjoblock.Columns.KEYPART3).Equals.Value
            .And.Column(pmjoblock.Columns.UPDATESEQ).Equals.Value
            .And.Column(pmjoblock.Columns.ACQUIRETIME).Equals.Value
            .And.Column(pmjoblock.Columns.LASTHEARTBEAT).Equals.Value
            .EndQuery;

        private static readonly IModifierQuery<pmjoblock> _deleteJobLock = Meldanix.Data.Delete<pmjoblock>
            .Where.Column(pmjoblock.Columns.PMLOCKTYPE).Equals.Value
            .And.Column(pmjoblock.Columns.KEYPART1).Equals.Value
            .And.Column(pmjoblock.Columns.KEYPART2).Equals.Value
            .And.Column(pmjoblock.Columns.KEYPART3).Equals.Value
            .EndQuery;

        /// <summary>
        /// UPDATESEQ is incremented in the database (this column + 1), so concurrent writers never
        /// overwrite each other's sequence value.
        /// </summary>
        private static readonly IModifierQuery<pmjoblock> _heartbeatUpdateJobLock = Meldanix.Data.Update<pmjoblock>.Set
            .Column(pmjoblock.Columns.UPDATESEQ).Equals.ThisColumn.Plus.ConstantValue(1)
            .Column(pmjoblock.Columns.LASTHEARTBEAT).Equals.Value
            .Where.Column(pmjoblock.Columns.PMLOCKTYPE).Equals.Value
            .And.Column(pmjoblock.Columns.KEYPART1).Equals.Value
            .And.Column(pmjoblock.Columns.KEYPART2).Equals.Value
            .And.Column(pmjoblock.Columns.KEYPART3).Equals.Value
            .EndQuery;

        #endregion Private Fields
    }
}
