/*
 * Reports which property the update-retention-status action depends on: the name held in
 * "TimeValuePropName", if there is one.
 */
using System.Collections.Generic;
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
  internal class DependencyService : DependencyServiceBase
  {
    public DependencyService( ConfigurationModule module )
      : base( module ) { }


    /// <summary>
    /// Yields at most one name, and absent, null, empty or whitespace-only names give an empty
    /// sequence. ReadOverride stores this key only for the by-property update type, but this check
    /// does not look at "UpdateType".
    /// </summary>
    public override IEnumerable<string> GetPropertyNames( ITaskConfiguration configuration )
    {
      string optionalPropertyName;
      if( configuration.TryGetValue( "TimeValuePropName", out optionalPropertyName ) && !string.IsNullOrWhiteSpace( optionalPropertyName ) )
      {
        yield return optionalPropertyName;
      }
    }
  }
}
