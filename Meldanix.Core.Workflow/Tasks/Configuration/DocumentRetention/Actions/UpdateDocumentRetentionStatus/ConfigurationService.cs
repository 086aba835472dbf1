/*
 * Configuration service for the update-retention-status action. It declares property-bag support
 * and seeds new configurations with default values.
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
  #region Configuration Service

  internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Core.Workflow.Tasks.Configuration.DocumentRetention.Actions.UpdateDocumentRetentionStatus.Configuration>
  {
    public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
      : base( module, taskTypeService )
    {
    }

    public override bool SupportsPropertyBags => true;

    public override void SetDefaultConfiguration( ConfigurationArgs args )
    {
      // Stored as long because the Configuration class and the validation service read
      // "UpdateType" as long and cast it to DocumentRetentionUpdateType.
      args.Configuration.Set( "UpdateType", (long) DocumentRetentionUpdateType.MarkDocumentForPurge );

      // "TimeValue" is not seeded, so writing a fresh configuration stores Value 0 with Units set
      // to Days.
      args.Configuration.Set( "TimeUnit", (long) DateTimeUnit.Days );
    }
  }
  #endregion Configuration Service

}
