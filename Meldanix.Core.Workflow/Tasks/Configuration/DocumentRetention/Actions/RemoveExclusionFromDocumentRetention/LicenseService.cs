/*
 * License checks for the remove-exclusion-from-retention action, both handed to the supplied
 * ILicenseService. IsLicensed asks whether the RecordsManagement product is licensed at all, and
 * IsSessionLicensed asks the same question for one session.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentRetention.Actions.RemoveExclusionFromDocumentRetention
{
  #region License Service

  internal class LicenseService : LicenseServiceBase
  {
    public LicenseService( ConfigurationModule module )
      : base( module )
    { }

    public override bool IsLicensed( ILicenseService licenseService )
    {
      return licenseService.IsProductLicensed( ProductType.RecordsManagement );
    }

    /// <summary>
    /// Checks RecordsManagement for the given session rather than overall; both methods name the
    /// same product, and any change to one should be made to the other.
    /// </summary>
    public override bool IsSessionLicensed( Meldanix.ISession session, ILicenseService licenseService )
    {
      return licenseService.IsSessionLicensedForProduct( session, ProductType.RecordsManagement );
    }
  }

  #endregion License Service
}
