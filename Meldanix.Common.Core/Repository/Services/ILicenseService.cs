namespace Meldanix.Common.Core.Repository.Services
{
    /// <summary>
    /// Tells whether the connected system, or a given session, holds the licence for a product.
    /// The repository answers it from the server's licence data.
    /// </summary>
    public interface ILicenseService
    {
        bool IsProductLicensed(ProductType productType);

        bool IsSessionLicensedForProduct(ISession session, ProductType productType);
    }
}
