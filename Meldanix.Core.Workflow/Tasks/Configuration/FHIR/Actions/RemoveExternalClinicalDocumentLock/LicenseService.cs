using Meldanix.Common.Core.Repository.Services;

namespace Meldanix.Core.Workflow.Tasks.Configuration.FHIR.Actions.RemoveExternalClinicalDocumentLock
{
  /// <summary>
  /// Only the system-wide license check is overridden here, so session licensing is left to the
  /// base class.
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
      // This action is available only where the FHIR product is licensed.
      return licenseService.IsProductLicensed (ProductIDs.OS_FHIR);
    }
  }
}
