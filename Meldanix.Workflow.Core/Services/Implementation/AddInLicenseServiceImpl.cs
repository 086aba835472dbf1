using Meldanix.Common.Core.Repository.Services;
using Meldanix.Core.License;
using Meldanix;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Services.Implementation
{
    /// <summary>
    /// Implementation of <see cref="ILicenseService"/> backed by the license manager of a data source.
    /// </summary>
    internal class AddInLicenseServiceImpl : ILicenseService
    {
        private readonly LicenseManager _licenseManager;

        /// <summary>
        /// Constructor taking a data source name.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        public AddInLicenseServiceImpl(string dataSourceName)
        {
            Guard.DoNotVerify(dataSourceName);
            // The license manager is picked once, when the object is built, and used for every
            // check after that.
            _licenseManager =
                LicenseManager.GetLicenseManager(dataSourceName);
        }

        /// <inheritdoc/>
        public bool IsProductLicensed(ProductType productType)
        {
            return _licenseManager.IsProductLicensePresent(productType);
        }

        /// <inheritdoc/>
        public bool IsSessionLicensedForProduct(ISession session, ProductType productType)
        {
            // The session must be an Meldanix.Core.Session; any other ISession makes this cast
            // throw.
            return _licenseManager.IsProductLicenseAccessible((Meldanix.Core.Session)session, productType);
        }
    }
}
