/*
 * Keeps one CoreScriptExecutionService per data source name and creates it on first request; names
 * are compared case-insensitively in the current culture. LockToken guards each dictionary read
 * and add, as well as the snapshot and clear done on disposal. CreationLockToken serializes
 * creation so that concurrent first requests for a name recheck the cache and build only one
 * service. Each GetExecutionService call also registers the service with the data source cache
 * reset watch and the session disconnect watch.
 */
using System;
using System.Collections.Generic;

using Core = Meldanix.Core;

using Meldanix.Unity.Scripts.Runtime;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Engine.Core
{
    internal class CoreScriptExecutionServiceCache : IDisposable
    {
        protected virtual void Dispose( bool disposing )
        {
            List<CoreScriptExecutionService> toDispose;
            lock( LockToken )
            {
                // The services are copied and the dictionary cleared under the lock, and each
                // service is disposed outside it, so slow disposal does not block other lookups.
                toDispose = new List<CoreScriptExecutionService>( ExecutionServiceCache.Values );
                ExecutionServiceCache.Clear();
            }

            for( int i = 0; i < toDispose.Count; i++ )
            {
                toDispose[i].Dispose();
            }
            IsDisposed = true;
        }

        public CoreScriptExecutionService GetExecutionService(Core::Session session)
        {
            // The key is the data source name alone, so sessions on "Sales" and "SALES" share one
            // service.
            string key = GenerateScriptExecutionServiceCacheKey( session ); 
            CoreScriptExecutionService executionService;
            // A fast lookup runs without the creation lock. On a miss,
            // GetCachedOrNewExecutionService checks again under that lock before creating
            // anything.
            if( !TryGetExecutionServiceCacheValue( key, out executionService ) ) {
                executionService = GetCachedOrNewExecutionService( key, session.DataSourceName ); }
            // Registration runs on cache hits too. The reset watch adds a sentinel only when the
            // data source cache has none, so repeated calls do not stack sentinels.
            DataSourceCacheResetWatch.Register( executionService );
            SessionDisconnectWatch.Register( session, executionService );
            return ( executionService );
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        #region private

        private readonly object _lockToken = new object();
        private readonly Dictionary<string, CoreScriptExecutionService> _executionServiceCache =
            new Dictionary<string, CoreScriptExecutionService>( StringComparer.CurrentCultureIgnoreCase );
        private readonly object _creationLockToken = new object();
        private readonly DataSourceCacheResetWatch _dataSourceCacheResetWatch = new DataSourceCacheResetWatch();
        private readonly SessionDisconnectWatch _sessionDisconnectWatch = new SessionDisconnectWatch();

        private object LockToken { get { return ( _lockToken ); } }
        private Dictionary<string, CoreScriptExecutionService> ExecutionServiceCache { get { return ( _executionServiceCache ); } }
        private object CreationLockToken { get { return ( _creationLockToken ); } }
        private DataSourceCacheResetWatch DataSourceCacheResetWatch { get { return ( _dataSourceCacheResetWatch ); } }
        private SessionDisconnectWatch SessionDisconnectWatch { get { return ( _sessionDisconnectWatch ); } }
        private bool IsDisposed { get; set; }

        /// <summary>
        /// Double-checked creation: two threads that miss together both wait on CreationLockToken,
        /// and the second finds the service that the first added.
        /// </summary>
        private CoreScriptExecutionService GetCachedOrNewExecutionService(string cacheKey,
            string dataSourceName)
        {
            CoreScriptExecutionService executionService;
            lock( CreationLockToken )
            {
                if( !TryGetExecutionServiceCacheValue( cacheKey, out executionService ) )
                {
                    UnityScriptTraceLogWriter.Write(
                        "Creating CoreScriptExecutionService for datasource {0}. CacheKey = {1}" ,
                        dataSourceName, cacheKey );
                    executionService = CreateExecutionService( dataSourceName );
                    // Dictionary.Add throws on a duplicate key. The recheck under the creation
                    // lock prevents duplicates among callers of this method.
                    AddExecutionServiceCacheValue( cacheKey, executionService );
                }
                else
                {
                    UnityScriptTraceLogWriter.Write(
                        "Using cached CoreScriptExecutionService for datasource {0}. CacheKey = {1}" ,
                        dataSourceName, cacheKey );
                }
            }
            return ( executionService );
        }

        private static string GenerateScriptExecutionServiceCacheKey( Core::Session session )
        {
            return ( session.DataSourceName );
        }

        private bool TryGetExecutionServiceCacheValue( string cacheKey ,
            out CoreScriptExecutionService executionService )
        {
            lock( LockToken ) {
                return ExecutionServiceCache.TryGetValue( cacheKey, out executionService ); }
        }

        private void AddExecutionServiceCacheValue( string cacheKey ,
            CoreScriptExecutionService executionService )
        {
            lock( LockToken ) { ExecutionServiceCache.Add( cacheKey, executionService ); }
        }

        private CoreScriptExecutionService CreateExecutionService( string dataSourceName )
        {
            return ( new CoreScriptExecutionService( dataSourceName ) );
        }
        #endregion private
    }
}
