/*
 * Licenses document transfer actions such as mark-as-ready by asking the supplied ILicenseService
 * about the AuthentiSignPackage product, both overall and for a given session.
 */
using Meldanix.Common.Core.Repository.Services;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentTransfer
{
  internal class LicenseService : LicenseServiceBase
  {
    /// <inheritdoc/>
    public LicenseService( ConfigurationModule module )
      : base( module )
    { }

    /// <inheritdoc/>
    public override bool IsLicensed( ILicenseService licenseService )
    {
      return licenseService.IsProductLicensed( ProductType.AuthentiSignPackage );
    }

    /// <inheritdoc/>
    public override bool IsSessionLicensed( ISession session, ILicenseService licenseService )
    {
      // Uses the same product as IsLicensed, so the two checks stay aligned.
      return licenseService.IsSessionLicensedForProduct( session, ProductType.AuthentiSignPackage );
    }

  }
}
