/*
 * Exposes a shared LicenseManagerProvider through the singleton locator; its virtual method
 * forwards to the static LicenseManager lookup, so a subclass instance can be installed with
 * OverrideService.
 */
using Meldanix.Core.License;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.ServiceLocators
{
    public class LicenseManagerServiceLocator : SingletonServiceLocator<LicenseManagerProvider>
    {
        public LicenseManagerServiceLocator()
        {
        }
    }

    public class LicenseManagerProvider
    {
        public virtual ILicenseManager GetLicenseManager(string dataSourceName)
        {
            return LicenseManager.GetLicenseManager(dataSourceName);
        }
    }
}
