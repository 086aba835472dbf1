/*
 * Creates a new one-shot document lock per adapter, each sharing this factory's locker; the method
 * is virtual so a derived factory can return other locks.
 */
using Meldanix.PlatterManagement;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3DocumentLockFactory : IF3DocumentLockFactory
    {
        private IF3DocumentLocker _f3Locker;

        public F3DocumentLockFactory(IF3DocumentLocker f3Locker)
        {
            _f3Locker = f3Locker;
        }

        public virtual IF3DocumentLock CreateF3DocumentLock(ILockHandlerConversionDocumentAdapter adapter)
        {
            return new F3DocumentLock(_f3Locker, adapter);
        }
    }
}
