/*
 * Gates this task type on the WORKINGEIS product. Both checks pass that product type to the
 * supplied license service: one checks the system as a whole, the other a given session.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker;

using Meldanix.Common.Core.Repository.Services;

internal class LicenseService : LicenseServiceBase
{
    public LicenseService(ConfigurationModule module)
        : base(module)
    {
    }

    /// <inheritdoc/>
    public override bool IsLicensed(ILicenseService licenseService)
        => licenseService.IsProductLicensed(Meldanix.ProductType.WORKINGEIS);
    
    /// <inheritdoc/>
    public override bool IsSessionLicensed(Meldanix.ISession session, ILicenseService licenseService)
        => licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.WORKINGEIS);
}
