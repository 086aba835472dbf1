/*
 * Forwards a diskgroup promotion to the platter-management implementation obtained from the
 * production factory for the session.
 */
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.Core;
using Meldanix.Core.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement
{
    class CorePromote : IPromote
    {
        private Meldanix.PlatterManagement.IPromote _impl;

        internal CorePromote(Session session)
        {
            _impl = Production.GetFactory(new DependencyFactory(session)).GetPromote();
        }

        #region IPromote Members

        public void PromoteDiskgroup(long diskgroupId)
        {
            _impl.PromoteDiskgroup(diskgroupId);
        }

        #endregion
    }
}
