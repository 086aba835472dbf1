/*
 * Abstract source of an assembly's raw image and symbol data as streams, looked up by
 * AssemblyRecord; its Dispose pattern has nothing of its own to release.
 */
using System;
using System.IO;

namespace Meldanix.Unity.Scripts.Engine
{
    internal abstract class AssemblyDataService : IDisposable
    {
        protected virtual void Dispose(Boolean disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public abstract Stream GetAssemblyStream(AssemblyRecord record);

        public abstract Stream GetSymbolStoreStream(AssemblyRecord record);
    }
}
