/*
 * Carries out license checks for one session against the license manager of the session's data
 * source. A check discards the license handed back and returns only whether one was acquired. A
 * failed workstation registration also writes and saves a license-out-of-workstation audit entry
 * naming the session, workstation and product, and then returns false.
 */
using Meldanix.Core.Audit;
using Meldanix.Core.License;
using Meldanix.Types;

namespace Meldanix.Core.Briefcase.Modules
{
    public sealed class SyncModuleContext : ISyncModuleContext
    {
        private readonly Session _session;

        internal SyncModuleContext(Session session)
        {
            _session = session;
        }

        public bool IsLicensedForClientProduct(ClientProductCode product)
        {
            return LicenseManager.GetLicenseManager(_session.DataSourceName).TryAcquireClientLicense(_session, product, out _);
        }

        public bool TryRegisterWorkstationForClientProduct(ClientProductCode product)
        {
            bool success = LicenseManager.GetLicenseManager(_session.DataSourceName)
                 .TryRegisterWorkstationProduct(_session, product, out _);
            if (!success)
            {
                LogSecurityItem.LicenseOutOfWorkstation log = AuditEntry.NewEntry<LogSecurityItem.LicenseOutOfWorkstation>(_session);
                log.Session = _session;
                log.WorkstationName = _session.Workstation.Name;
                log.ProductType = product.ToString();
                log.Save();
            }
            return success;
        }
    }
}
