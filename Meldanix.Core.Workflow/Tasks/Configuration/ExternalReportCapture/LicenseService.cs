/*
 * Gates the task type on the REPORTCAPTURE product, answering both whether the product is licensed
 * at all and whether a given session is licensed for it.
 */
using Meldanix.Common.Core.Repository.Services;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture
{
  internal class LicenseService : LicenseServiceBase
  {
    public LicenseService(ConfigurationModule module) : base(module)
    {
    }

    public override bool IsLicensed(ILicenseService licenseService)
    {
      return licenseService.IsProductLicensed(ProductIDs.REPORTCAPTURE);
    }

    public override bool IsSessionLicensed(Meldanix.ISession session, ILicenseService licenseService)
    {
      return licenseService.IsSessionLicensedForProduct(session, ProductIDs.REPORTCAPTURE);
    }
  }
}
