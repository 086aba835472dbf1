/*
 * Checks licensing by server product code or by product type. It can also try to acquire a server
 * license, reporting success as a boolean.
 */
using Meldanix.Types;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface ILicenseProvider
    {
        bool IsProductLicensed(ServerProductCode productCode);
        bool IsProductLicensed(ProductType productType);
        bool TryAcquireServerLicense(ServerProductCode productCode);
    }
}
