/*
 * License checks for the update-retention-status action. The product check and the per-session
 * check both ask the supplied ILicenseService about RecordsManagement, the same product named by
 * the action's TaskTypeOwner attribute.
 */
using Meldanix.Core.Workflow.Common;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Localization;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentRetention.Actions.UpdateDocumentRetentionStatus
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
    /// The session is passed through unchanged; this class keeps no state, so each answer comes
    /// entirely from licenseService.
    /// </summary>
    public override bool IsSessionLicensed( Meldanix.ISession session, ILicenseService licenseService )
    {
      return licenseService.IsSessionLicensedForProduct( session, ProductType.RecordsManagement );
    }
  }
  #endregion License Service

}
