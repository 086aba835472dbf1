using Meldanix.Common.Core.Repository.Services;

namespace Meldanix.Core.Workflow.Tasks.Configuration.FHIR.Actions.ApplyExternalClinicalDocumentLock
{
  /// <summary>
  /// Unlike the remove lock action, both the system and the session license checks are overridden.
  /// </summary>
  internal class LicenseService :
    LicenseServiceBase
  {
    /// <summary>
    /// Initializes a LicenseService instance.
    /// </summary>
    /// <param name="module">
    /// The instance of the configuration module.
    /// </param>
    public LicenseService (ConfigurationModule module) : base(module)
    {
    }

    /// <inheritdoc />
    public override bool IsLicensed (ILicenseService licenseService)
    {
      // The system must be licensed for the FHIR product.
      return licenseService.IsProductLicensed (ProductIDs.OS_FHIR);
    }

    /// <inheritdoc />
    public override bool IsSessionLicensed (
      ISession session,
      ILicenseService licenseService)
    {
      // Each session must also be licensed for the FHIR product.
      return licenseService.IsSessionLicensedForProduct (session, ProductIDs.OS_FHIR);
    }
  }
}
