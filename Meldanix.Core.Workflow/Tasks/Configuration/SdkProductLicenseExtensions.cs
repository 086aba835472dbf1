using Meldanix.Common.Core.Repository.Services;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    /// <summary>
    /// Licence checks by the licensing SDK's product names: each asks the licence service for the
    /// product code the name stands for, so the check is the service's own.
    /// </summary>
    internal static class SdkProductLicenseExtensions
    {
        public static bool IsProductLicensed(this ILicenseService licenseService, ProductTypes.ProductTypes sdkProductType)
        {
            return licenseService.IsProductLicensed((global::Meldanix.ProductType)(long)sdkProductType);
        }

        public static bool IsSessionLicensedForProduct(this ILicenseService licenseService, global::Meldanix.ISession session, ProductTypes.ProductTypes sdkProductType)
        {
            return licenseService.IsSessionLicensedForProduct(session, (global::Meldanix.ProductType)(long)sdkProductType);
        }
    }
}
