/*
 * Hands out the data access's lock as an IDisposable handle; holding the handle and disposing it
 * are left to the caller.
 */
using System;
using Meldanix.Workflow.Cca.Data;

namespace Meldanix.Workflow.Cca
{
    internal class SystemLock
    {
        public SystemLock(ISystemLockDataAccess dataAccess)
        {
            _dataAccess = dataAccess;
        }

        public IDisposable Lock()
        {
            return _dataAccess.Lock();
        }

        private readonly ISystemLockDataAccess _dataAccess;
    }
}
