/*
 * Reads every row of the lease lock configuration table once, at construction, and serves
 * per-lock-type heartbeat and lease durations from that in-memory snapshot. The constructor opens
 * a database context from the supplied provider and runs an unfiltered select, keying each row by
 * its locktype cast to LockType. Later changes to the table are not seen by an existing instance.
 */
using BRARENEX.Interop.OnBaseLeaseLocks.DatabaseContextProvider;
using System;
using System.Collections.Generic;
using System.Linq;
using BRARENEX.Interop.LeaseLocks.Configuration;
using BRARENEX.Interop.Utilities;
using Meldanix.Data;
using FenteLor;
using LeaseLock;
using Guard = BRARENEX.Interop.Utilities.Guard;

namespace BRARENEX.Interop.OnBaseLeaseLocks.Configuration
{
    /// <inheritdoc />
    public class ConfigurationProvider : IHeartbeatIntervalConfigurationProvider, ITimeOutConfigurationProvider
    {
        private readonly IDictionary<LockType, leaselockconfig> _config;

        /// <summary>
        /// Creates an instance of a <see cref="ConfigurationProvider"/>
        /// </summary>
        /// <param name="databaseContextProvider">The backing database's <see cref="IDatabaseContextProvider"/></param>
        public ConfigurationProvider(IDatabaseContextProvider databaseContextProvider)
        {
            Guard.VerifyArgumentNotNull(databaseContextProvider, nameof(databaseContextProvider));
            _config = loadConfig(databaseContextProvider.CreateDatabaseContext());
        }

        private static readonly Meldanix.Data.StaticQuery.IQuery loadLeaseLockConfig = Meldanix.Data.StaticQuery.Select.
            From<leaselockconfig>().
            EndQuery;

        /// <summary>
        /// ToDictionary throws if two rows share a locktype, so construction fails instead of
        /// picking one of them.
        /// </summary>
        private static IDictionary<LockType, leaselockconfig> loadConfig(DatabaseContext context) => 
            context.Execute(loadLeaseLockConfig)
                .Select(ado => ado.GetDataObject<leaselockconfig>())
                .ToDictionary(c => (LockType)c.locktype, c => c);

        /// <inheritdoc />
        public long GetConfiguredHeartbeatSeconds(LockType type)
        {
            if (_config.TryGetValue(type, out var config))
            {
                return config.leaseheartbeatseconds;
            }
            // A lock type with no configuration row is an error rather than a default, and the
            // exception names the missing type.
            throw new Exception($"Unable to find configuration row for lock type {type}");
        }

        /// <inheritdoc />
        public long GetConfiguredLeaseTimeSeconds(LockType type)
        {
            if (_config.TryGetValue(type, out var config))
            {
                return config.leasetimeseconds;
            }
            throw new Exception($"Unable to find configuration row for lock type {type}");
        }
    }
}
