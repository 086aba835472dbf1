/*
 * Base for execution services bound to one data source name, which is fixed at construction.
 * Dispose runs the virtual overload, which logs and marks the instance disposed, then suppresses
 * finalization.
 */
using System;

namespace Meldanix.Unity.Scripts.Engine
{
    internal abstract class ScriptExecutionService : IDisposable
    {
        private readonly string _dataSourceName;

        public string DataSourceName => _dataSourceName;

        private bool IsDisposed { get; set; }

        protected ScriptExecutionService(string dataSourceName) => _dataSourceName = dataSourceName;

        protected virtual void Dispose(bool disposing)
        {
            UnityScriptTraceLogWriter.Write("Disposed script execution service");

            IsDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
