/*
 * Abstract lookup from an AssemblyName to its AssemblyRecord, with a Dispose pattern that derived
 * services extend.
 */
using System;
using System.Reflection;

namespace Meldanix.Unity.Scripts.Engine
{
    internal abstract class AssemblyRecordService : IDisposable
    {
        protected virtual void Dispose(Boolean disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public abstract AssemblyRecord GetRecord(AssemblyName name);
    }
}
