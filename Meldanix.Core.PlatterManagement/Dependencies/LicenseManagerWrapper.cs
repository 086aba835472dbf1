/*
 * Answers license questions for one data source. The license manager is fetched once by data
 * source name in the constructor. Each property then asks it about one product type every time it
 * is read, with no caching in this class.
 */
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
  /// <summary>
  /// This class is a wrapper around the LicenseManager
  /// </summary>
  class LicenseManagerWrapper : ILicenseManager
  {
    private License.LicenseManager _licenseManager;

    internal LicenseManagerWrapper(string dataSourceName)
    {
      _licenseManager = License.LicenseManager.GetLicenseManager(dataSourceName);
    }

    public bool IsDDSLicensed
    {
      get
      {
        // Each property maps to exactly one ProductType; go by the type passed, not the property
        // name.
        return _licenseManager.IsProductLicensed(ProductType.PlatterManagementDDSIntegrationSupport);
      }
    }
    public bool IsCenteraLicensed
    {
      get
      {
        return _licenseManager.IsProductLicensed(ProductType.Centera);
      }
    }
    public bool IsTivoliLicensed
    {
      get
      {
        return _licenseManager.IsProductLicensed(ProductType.TivoliIntegrationSupport);
      }
    }
    public bool IsFileNetLicensed
    {
      get
      {
        return _licenseManager.IsProductLicensed(ProductType.FileNetIntegrationSupport);
      }
    }
    public bool Is3rdPartyECMLicensed
    {
      get
      {
        return _licenseManager.IsProductLicensed(ProductType.ThirdPartyEcmSystems);
      }
    }
    public bool IsIxosLicensed
    {
      get
      {
        // The product type checked here has a name unlike the property's; this is the check that
        // decides the result.
        return _licenseManager.IsProductLicensed(ProductType.OnBaseImagingSupport);
      }
    }
    public bool IsDiskgroupEncryptionLicensed
    {
      get
      {
        return _licenseManager.IsProductLicensed(ProductType.DiskgroupEncryption);
      }
    }
  }
}
