/*
 * Answers whether a product is licensed for a data source by fetching that data source's license
 * manager and asking it through ILicenseManager.
 */
using Meldanix.Core.License;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions.Meldanix.Core;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core
{
	public class CoreAbsLicenseManager : ICoreAbsLicenseManager
	{
		public bool IsProductLicensed(string dataSourceName, ProductType productType)
		{
			var licenseManager = (ILicenseManager)LicenseManager.GetLicenseManager(dataSourceName);
			return licenseManager.IsProductLicensed(productType);
		}
	}
}
