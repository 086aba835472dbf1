using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core.Providers
{
	/// <summary>
	/// Licensing offline is answered through the current user's permissions, not by a license
	/// check.
	/// </summary>
	internal sealed class LicenseProvider : ILicenseProvider
    {
        private readonly OnBaseDataContext _context;

        internal LicenseProvider(OnBaseDataContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Consumes the client licenses.
        /// </summary>
        public void ConsumeDeferredClientLicense()
        {
            /*
             * This method will be called during updates and document uploads. We don't "consume" licenses in
             * the disconnected scenario, so this is a no-op.
             */
        }

        /// <summary>
        /// Gets a value indicating whether Mirorio Homecare integration is licensed.
        /// </summary>
        /// <value>
        /// Always <c>false</c>.
        /// </value>
        public bool IsLicensedForMirorioHomecareIntegration => false;

        /// <summary>
        /// Determines whether the specified product type is licensed.
        /// </summary>
        /// <param name="productType">Type of the product.</param>
        /// <returns>true if the product type is licensed; false otherwise</returns>
        public bool IsProductLicenseAccessible(long productType)
        {
            // The number is cast to ProductType, and its enum name is checked under the enum's
            // full type name. A number with no named member turns into its digits, so 999 is
            // checked as "999".
            return PermissionHelper.HasPermission(typeof(Meldanix.ProductType).FullName, ((Meldanix.ProductType)productType).ToString());
        }     
    }
}
