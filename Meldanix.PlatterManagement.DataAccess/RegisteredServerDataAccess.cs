/*
 * Keeps one row per server in the registered server table, keyed by workstation number, server
 * type and server name. Starting a server tries an update first and falls back to an insert when
 * no row matched. Heartbeats only refresh the timestamp, and stopping only flips the status.
 * Lookups return the Running rows of one type. The four static queries are built once and shared
 * by every instance; each call binds its arguments to their Value placeholders in order.
 */
using Meldanix.Data;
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
    /// Access to the registered platter management servers database
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RegisteredServerDataAccess : DataAccessBase, IRegisteredServerDataAccess
    {
        /// <summary>
        /// Initialization
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        public RegisteredServerDataAccess(string dataSourceName) : base(dataSourceName)
        {
        }

        /// <summary>
        /// Insert an entry in the database for a starting server
        /// </summary>
        public void UpdateForServerStart(string uri, PlatterManagementServerFlags flags, string version, long workstationNum, RegisteredServerType serverType, string serverName)
        {
            // Arguments fill the placeholders in order: uri, flags, time and version go to the SET
            // columns, and the last three form the WHERE key. The server type is passed as a long
            // to match that column. Status is forced to Running by the query constant. The
            // returned count is the number of rows that matched, so zero means no row exists yet
            // for this workstation, type and name.
            long updated = _updateStartingServer.Execute(NewDataOperation(),
                        uri,
                        flags,
                        DateTime.Now,
                        version,
                        workstationNum,
                        (long)serverType,
                        serverName);

            // Server was not already in database, so insert it now
            if (updated == 0)
            {
                // This only runs when the update touched no rows. The new row carries the same
                // values the update would have written, with Status set to Running to match the
                // update's constant.
                Insert(new RegisteredServer
                {
                    RegServerName = serverName,
                    RegServerType = serverType,
                    WkstationNum = workstationNum,
                    Version = version,
                    RegServerHeartbeat = DateTime.Now,
                    BaseUri = uri,
                    Status = RegisteredServerStatus.Running,
                    Flags = flags
                });
            }
        }

        /// <summary>
        /// Update a local server's heartbeat
        /// </summary>
        /// <param name="workstationNum"></param>
        /// <param name="serverType"></param>
        /// <param name="serverName"></param>
        public void UpdateServerHeartbeat(long workstationNum, RegisteredServerType serverType, string serverName)
        {
            // Only the heartbeat time changes, and the affected-row count is discarded. A server
            // with no row is therefore not created here; only UpdateForServerStart inserts rows.
            _updateHeartbeatServer.Execute(NewDataOperation(),
                        DateTime.Now,
                        workstationNum,
                        (long)serverType,
                        serverName);
        }

        /// <summary>
        /// Mark a server's record as stopped
        /// </summary>
        /// <param name="workstationNum"></param>
        /// <param name="serverType"></param>
        /// <param name="serverName"></param>
        public void UpdateForServerStop(long workstationNum, RegisteredServerType serverType, string serverName)
        {
            // Only the status changes to Stopped. The heartbeat keeps its last value, and nothing
            // reports whether a row matched.
            _updateStoppingServer.Execute(NewDataOperation(),
                        workstationNum,
                        (long)serverType,
                        serverName);
        }

        /// <summary>
        /// Find all the running servers of a specific type
        /// </summary>
        /// <param name="serverType"></param>
        /// <returns></returns>
        public RegisteredServerList FindRunningServers(RegisteredServerType serverType)
        {
            // The type is the only bound value, and the Running status is a constant in the query.
            // Stopped servers are left out however recent their heartbeat.
            return _queryRunningServers.ExecuteListAs<RegisteredServerList>(NewDataOperation(), serverType);
        }

        #region Private Fields

        /// <summary>
        /// The SET placeholders come before the WHERE ones, which fixes the argument order Execute
        /// expects. UpdateSeq-style versioning is not used here, so concurrent starts simply
        /// overwrite each other's values.
        /// </summary>
        private static readonly IModifierQuery<registeredsvr> _updateStartingServer = Meldanix.Data.Update<registeredsvr>.Set
            .Column(registeredsvr.Columns.STATUS).Equals.ConstantValue(RegisteredServerStatus.Running)
                .Column(registeredsvr.Columns.BASEURI).Equals.Value
                .Column(registeredsvr.Columns.FLAGS).Equals.Value
                .Column(registeredsvr.Columns.REGSERVERHEARTBEAT).Equals.Value
                .Column(registeredsvr.Columns.VERSION).Equals.Value
            .Where.Column(registeredsvr.Columns.WKSTATIONNUM).Equals.Value
                .And.Column(registeredsvr.Columns.REGSERVERTYPE).Equals.Value
                .And.Column(registeredsvr.Columns.REGSERVERNAME).Equals.Value
            .EndQuery;

        /// <summary>
        /// Matches on the same three-column key as the start update and binds only the new
        /// heartbeat time before it.
        /// </summary>
        private static readonly IModifierQuery<registeredsvr> _updateHeartbeatServer = Meldanix.Data.Update<registeredsvr>.Set
                .Column(registeredsvr.Columns.REGSERVERHEARTBEAT).Equals.Value
            .Where.Column(registeredsvr.Columns.WKSTATIONNUM).Equals.Value
                .And.Column(registeredsvr.Columns.REGSERVERTYPE).Equals.Value
                .And.Column(registeredsvr.Columns.REGSERVERNAME).Equals.Value
            .EndQuery;

        /// <summary>
        /// Binds only the three key values, because Stopped is a constant in the SET clause.
        /// </summary>
        private static readonly IModifierQuery<registeredsvr> _updateStoppingServer = Meldanix.Data.Update<registeredsvr>.Set
            .Column(registeredsvr.Columns.STATUS).Equals.ConstantValue(RegisteredServerStatus.Stopped)
            .Where.Column(registeredsvr.Columns.WKSTATIONNUM).Equals.Value
                .And.Column(registeredsvr.Columns.REGSERVERTYPE).Equals.Value
                .And.Column(registeredsvr.Columns.REGSERVERNAME).Equals.Value
            .EndQuery;

        // Select all running servers of the given type
        private static readonly IQuery _queryRunningServers =
            Select.From<registeredsvr>()
            .Where.Column(registeredsvr.Columns.REGSERVERTYPE).Equals.Value
            .And.Column(registeredsvr.Columns.STATUS).Equals.ConstantValue(RegisteredServerStatus.Running)
            .EndQuery;

        #endregion Private Fields
    }
}
