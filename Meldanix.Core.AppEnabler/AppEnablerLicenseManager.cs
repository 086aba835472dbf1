using System.Collections.Generic;
using Meldanix.Core.AppEnabler.Data;
using Meldanix.Core.License;

namespace Meldanix.Core.AppEnabler
{
    /// <summary>
    /// Checks the configured applications against the application server licenses
    /// </summary>
    public static class AppEnablerLicenseManager
    {
        /// <summary>
        /// Validates that enough application server licenses exist for the configured applications.
        /// A violation is logged when they do not.
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="configuredApps">Names of the configured applications</param>
        public static ValidateApplicationsResult ValidateApplications(Session session, IList<string> configuredApps)
        {
            // Every branch below assigns this, and the two failing branches also log a violation.
            ValidateApplicationsResult result;
            LicenseManager licenseManager = LicenseManager.GetLicenseManager(session.DataSourceName);
            AEDataAccess dataAccess = new AEDataAccess(session);

            // The enterprise server licence takes precedence and is not limited by the number of
            // configured applications.
            if (licenseManager.IsProductLicensed(ProductType.ApplicationEnablerEnterpriseServer))
            {
                result = new ValidateApplicationsResult(0, true);
            }
            else if (licenseManager.IsProductLicensed(ProductType.ApplicationEnablerApplicationServer))
            {
                // Only reached when this product is licensed, so the lookup is expected to find
                // it.
                long licensedCopies = licenseManager.Products.FindByProductType(ProductType.ApplicationEnablerApplicationServer).EffectiveCopiesLicensed;
                // Equal counts pass: 3 licensed copies cover 3 applications, but not 4. An empty
                // list always passes this check.
                if (licensedCopies >= configuredApps.Count)
                {
                    result = new ValidateApplicationsResult(licensedCopies, true);
                }
                else
                {
                    result = new ValidateApplicationsResult(licensedCopies, false);
                    // Logs the full list of configured applications, not only the ones over the
                    // limit.
                    dataAccess.LogAELicenceViolationintoDB(configuredApps);
                }
            }
            else
            {
                // No application server licence of either kind exists, so any configuration is
                // reported, including an empty one.
                result = new ValidateApplicationsResult(0, false);
                dataAccess.LogAELicenceViolationintoDB(configuredApps);
            }

            return result;
        }
    }
}
