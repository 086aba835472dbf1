using System;

using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Engine
{
    /// <summary>
    /// Exposes functionality related to the persisting of handler execution records.
    /// For example, this service would be used to fetch the record for the handler
    /// being executed.
    /// </summary>
    internal abstract class HandlerRecordService : IDisposable
    {
        public abstract HandlerRecord GetRecord(LongID operationID);

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
