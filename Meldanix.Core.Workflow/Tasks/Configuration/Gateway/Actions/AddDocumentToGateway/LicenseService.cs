/*
 * Ties the add-document-to-gateway action's availability to one product license. The license is
 * checked either for the installation as a whole or for a given session.
 */
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Gateway.Actions.AddDocumentToGateway
{
   /// <summary>
   /// Task license service for AddDocumentToGateway.
   /// </summary>
   internal class LicenseService : LicenseServiceBase
   {
      /// <summary>
      /// Takes only the module and passes it to the base. This class declares no fields of its own.
      /// </summary>
      public LicenseService(ConfigurationModule moduleForService) : base(moduleForService)
      { }

      /// <inheritdoc />
      public override bool IsLicensed(ILicenseService licenseService)
      {
         return licenseService.IsProductLicensed(Meldanix.ProductType.OBXToDocumentGateway);
      }

      /// <inheritdoc />
      public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
      {
         return licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.OBXToDocumentGateway);
      }
   }
}
