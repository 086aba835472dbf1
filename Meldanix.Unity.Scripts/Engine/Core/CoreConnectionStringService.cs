/*
 * GetConnectionStrings loads the global connection infos on first use, converting each type with
 * CoreHandlerRecordService.GetConnectionType so global and per-assembly strings map alike;
 * ClearCache drops the list so the next call reloads.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Unity;

namespace Meldanix.Unity.Scripts.Engine.Core
{
    using ConnectionString = Meldanix.Unity.Scripts.Runtime.ApplicationConfigurationAccess.ConnectionString;

    /// <summary>
    /// Reads the data source's global connection strings once and keeps them until ClearCache;
    /// the connection strings of one script assembly come with its handler record.
    /// </summary>
    internal class CoreConnectionStringService : ConnectionStringService
    {
        private readonly string _dataSourceName;
        private volatile ICollection<ConnectionString> _connectionStrings;

        public CoreConnectionStringService( string dataSourceName )
        {
            _dataSourceName = dataSourceName;
        }

        public override ICollection<ConnectionString> GetConnectionStrings()
        {
            // Reading the volatile field once into a local means a ClearCache between the check
            // and the return cannot make this return null.
            ICollection<ConnectionString> connectionStrings = _connectionStrings;
            if( connectionStrings == null )
            {
                connectionStrings = new ConnectionInfoDataAccess( _dataSourceName ).GetGlobalConnectionInfos()
                    .Select( info => new ConnectionString { Name = info.Name, Value = info.ConnectionString,
                        ConnectionType = CoreHandlerRecordService.GetConnectionType( info.ConnectionType ) } )
                    .ToList();
                // Two callers on an empty cache may both load; each gets its own list and the
                // later write stays cached.
                _connectionStrings = connectionStrings;
            }
            return connectionStrings;
        }

        public void ClearCache()
        {
            _connectionStrings = null;
        }
    }
}
