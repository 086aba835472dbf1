/*
 * Configuration service for the remove-exclusion-from-retention action, typed on that namespace's
 * Configuration class. It overrides only GetPages, so all other behaviour comes from
 * ConfigurationServiceBase.
 */
using System.Collections.Generic;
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
  #region Configuration Service

  internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Core.Workflow.Tasks.Configuration.DocumentRetention.Actions.RemoveExclusionFromDocumentRetention.Configuration>
  {
    /// <summary>
    /// The Service class in this namespace passes itself as taskTypeService.
    /// </summary>
    public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
      : base( module, taskTypeService ) { }

    public override IEnumerable<ITaskTypeConfigurationPage> GetPages( ConfigurationArgs args )
    {
      // yield break makes this method an iterator that yields an empty sequence, so the action
      // offers no configuration pages.
      yield break;
    }
  }

  #endregion Configuration Service
}
