/*
 * Links an execution service to its data source's cache. Register puts a Sentinel into that cache
 * under a fixed key, and when the sentinel is disposed it recycles the service's environment.
 * MaybeUnregister removes the sentinel and returns its service, marking the sentinel with
 * DoNotDispose.
 */
using System;

using Core = Meldanix.Core;

using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Engine.Core
{
    internal class DataSourceCacheResetWatch
    {
        private class Sentinel : IDisposable
        {
            public Sentinel( CoreScriptExecutionService executionService )
            {
                _executionService = executionService;
            }

            protected virtual void Dispose( bool disposing )
            {
                // Runs once per sentinel. A failing trace write is swallowed so that it cannot
                // stop the recycle.
                if( !IsDisposed ) {
                    try { UnityScriptTraceLogWriter.Write("Cache sentinel being disposed. Recycling execution service."); }
                    catch { }
                    ExecutionService.RecycleEnvironment(); }
                IsDisposed = true;
            }

            public void Dispose()
            {
                Dispose( true );
                GC.SuppressFinalize( this );
            }

            public CoreScriptExecutionService ExecutionService { get { return ( _executionService ); } }

            private readonly CoreScriptExecutionService _executionService;
            private bool IsDisposed { get; set; }
        }

        public void Register( CoreScriptExecutionService executionService )
        {
            Sentinel sentinel;
            // The factory runs only when no sentinel is stored under the key, and the trace line
            // is written only when one is added.
            if( Core::DataSource.GetCache( executionService.DataSourceName ).TryAddItem<Sentinel>(
                Core::CacheKey.DataSourceCacheResetSentinel, () => new Sentinel( executionService ), out sentinel ) ){
                    UnityScriptTraceLogWriter.Write(
                    "Registered datasource cache reset watch for execution service {0}", executionService.DataSourceName); }
        }

        public bool MaybeUnregister( string dataSourceName, out CoreScriptExecutionService executionService)
        {
            UnityScriptTraceLogWriter.Write(
                "Attempting to unregister datasource cache reset watch for execution service {0}",
                dataSourceName );
            var sentinel = Core::DataSource.GetCache( dataSourceName ).RemoveItem<Sentinel>( Core::CacheKey.DataSourceCacheResetSentinel, true );
            DisposeUtility.DoNotDispose( sentinel );
            // If no sentinel was stored, the method returns false and a null service.
            executionService = (sentinel == null) ? null : sentinel.ExecutionService;
            return ( sentinel != null );
        }
    }
}
