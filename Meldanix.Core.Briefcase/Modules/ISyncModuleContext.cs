namespace Meldanix.Core.Briefcase.Modules
{
    /// <summary>
    /// A sync module context.
    /// </summary>
    public interface ISyncModuleContext
    {

        /// <summary>
        /// Is the service licensed for the specified client product.
        /// </summary>
        /// <param name="product">The product to test if it is licensed.</param>
        /// <returns>True-the product is licensed. false otherwise.</returns>
        bool IsLicensedForClientProduct(ClientProductCode product);

        /// <summary>
        /// Register's the sync service as a workstation for the specified client product.
        /// </summary>
        /// <param name="product">The client product to register the service to.</param>
        /// <returns>True-succeed.  false-fails.</returns>
        bool TryRegisterWorkstationForClientProduct(ClientProductCode product);

    }
}
