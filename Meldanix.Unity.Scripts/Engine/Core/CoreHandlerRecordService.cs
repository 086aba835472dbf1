/*
 * GetRecord serves a handler record from the base cache, and on a miss loads it from the data
 * source by operation ID and offers it to the cache. Loading joins four lookups: the handler rows,
 * the assembly info for the handler's assembly number, and that assembly's configuration items and
 * connection strings. GetConnectionType is shared with CoreConnectionStringService so both map
 * connection types the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenteLor;
using Meldanix.Core.Unity;
using Meldanix.Data.StaticQuery;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Engine.Core
{
    using ConfigurationItem = Meldanix.Unity.Scripts.Runtime.ApplicationConfigurationAccess.ConfigurationItem;
    using ConnectionString = Meldanix.Unity.Scripts.Runtime.ApplicationConfigurationAccess.ConnectionString;

    /// <summary>
    /// Reads a scripted operation's handler (assembly, class, diagnostic level, and the
    /// configuration items and connection strings of its assembly) from the data source, and
    /// caches it until ClearCache.
    /// </summary>
    internal class CoreHandlerRecordService : CachingHandlerRecordService
    {
        private readonly string _dataSourceName;

        public CoreHandlerRecordService( string dataSourceName )
        {
            _dataSourceName = dataSourceName;
        }

        public override HandlerRecord GetRecord( LongID operationID )
        {
            // A cache hit skips all data source queries.
            HandlerRecord record = base.GetRecord( operationID );
            if( record != null ) { return record; }

            record = LoadRecord( operationID );
            // An operation with no handler rows gives null, and null is never cached, so each
            // later call for it queries again.
            if( record == null ) { return null; }

            HandlerRecord existingRecord;
            // If TryCacheRecord returns false, the record cached first under this operation ID is
            // returned and the fresh one is dropped.
            return TryCacheRecord( record, out existingRecord ) ? record : existingRecord;
        }

        private HandlerRecord LoadRecord( LongID operationID )
        {
            // One row per handler category; every row names the same handler, so the first does.
            foreach( AggregateDataObject row in new HandlerDataAccess( _dataSourceName ).GetHandlerInfo( operationID ) )
            {
                // Each row carries both the handler and its scripted operation; the handler's
                // assembly number drives the three lookups below.
                unityhandler handler = row.GetDataObject<unityhandler>();
                unityscriptedoper operation = row.GetDataObject<unityscriptedoper>();
                AssemblyInfo assembly = new AssemblyInfoDataAccess( _dataSourceName ).GetAssemblyInfo( handler.unityassemblynum );

                // A missing assembly info leaves AssemblyName null while ClassName and the other
                // fields are still filled.
                return new HandlerRecord.Builder()
                {
                    OperationID = operationID,
                    AssemblyName = assembly == null ? null : new AssemblyName( assembly.AssemblyName ),
                    ClassName = handler.qualifyclassname,
                    // The stored level uses the same numbers as DiagnosticLevels (0 unknown .. 4 verbose).
                    DiagnosticLevel = (HandlerRecord.DiagnosticLevels)operation.defaultdxlvl,
                    ConfigurationItems = new ConfigurationItemDataAccess( _dataSourceName )
                        .GetConfigurationItemsForScriptAssembly( handler.unityassemblynum )
                        .Select( item => new ConfigurationItem { Name = item.Name, Value = item.Value } )
                        .ToList(),
                    ConnectionStrings = new ConnectionInfoDataAccess( _dataSourceName )
                        .GetConnectionInfosForScriptAssembly( handler.unityassemblynum )
                        .Select( info => new ConnectionString { Name = info.Name, Value = info.ConnectionString, ConnectionType = GetConnectionType( info.ConnectionType ) } )
                        .ToList()
                }.Build();
            }
            // Reached only when the query yields no rows.
            return null;
        }

        internal static global::Meldanix.Unity.Scripts.Runtime.ApplicationConfigurationAccess.ConnectionString.ConnectionTypes GetConnectionType( UnityConnectionInfo.ConnectionTypeEnum type )
        {
            // Only ODBC, Sql and OleDb have counterparts; every other value maps to Unknown rather
            // than throwing.
            switch( type )
            {
                case UnityConnectionInfo.ConnectionTypeEnum.ODBC: return global::Meldanix.Unity.Scripts.Runtime.ApplicationConfigurationAccess.ConnectionString.ConnectionTypes.Odbc;
                case UnityConnectionInfo.ConnectionTypeEnum.Sql: return global::Meldanix.Unity.Scripts.Runtime.ApplicationConfigurationAccess.ConnectionString.ConnectionTypes.Sql;
                case UnityConnectionInfo.ConnectionTypeEnum.OleDb: return global::Meldanix.Unity.Scripts.Runtime.ApplicationConfigurationAccess.ConnectionString.ConnectionTypes.OleDb;
                default: return global::Meldanix.Unity.Scripts.Runtime.ApplicationConfigurationAccess.ConnectionString.ConnectionTypes.Unknown;
            }
        }
    }
}
