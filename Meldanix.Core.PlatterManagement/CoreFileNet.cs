/*
 * Passes FileNet platter checks straight through to the implementation that the production factory
 * returns for this session. Ids and results are forwarded unchanged.
 */
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.Core;
using Meldanix.Core.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement
{
    class CoreFileNet : IFileNet
    {
        private Meldanix.PlatterManagement.IFileNet _impl;

        internal CoreFileNet(Session session)
        {
            _impl = Production.GetFactory(new DependencyFactory(session)).GetFileNet();
        }

        public bool ContainsFileNetPlatter(long diskgroupID, long logicalplatterID)
        {
            return _impl.ContainsFileNetPlatter(diskgroupID, logicalplatterID);
        }

        public bool DiskGroupContainsFileNet(long diskGroupId)
        {
            return _impl.DiskGroupContainsFileNet(diskGroupId);
        }
    }
}
