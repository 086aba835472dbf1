/*
 * Answers licence questions for one session's data source through its licence manager, and can
 * acquire a server licence for that session.
 */
using Meldanix.Common;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Core;
using Meldanix.Core.License;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class LicenseProvider : Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces.ILicenseProvider
    {
        private readonly LicenseManager _licenseManager;
        private readonly Session _session;

        public LicenseProvider(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // The manager is resolved once by data source name and reused for every check.
            _licenseManager = Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName);

            _session = session;
        }

        public bool IsProductLicensed(ServerProductCode productCode)
        {
            return _licenseManager.IsProductLicensePresent(productCode);
        }

        public bool IsProductLicensed(ProductType productType)
        {
            return _licenseManager.IsProductLicensePresent(productType);
        }

        public bool TryAcquireServerLicense(ServerProductCode productCode)
        {
            LicenseBase iLicense;
            // The acquired licence object is discarded, so callers only learn whether acquisition
            // succeeded.
            return _licenseManager.TryAcquireServerLicense(_session, productCode, out iLicense);
        }
    }
}
