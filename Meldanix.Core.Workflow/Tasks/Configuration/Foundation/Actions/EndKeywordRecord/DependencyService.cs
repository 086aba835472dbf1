/*
 * Reports which property names an EndKeywordRecord configuration depends on by reading the
 * configured record property name and yielding it as the single dependency.
 */
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository.Exceptions;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.EndKeywordRecord;
using Meldanix.Configuration.Repository;
using System.Collections;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.EndKeywordRecord
{
  internal class DependencyService : DependencyServiceBase
  {
    public DependencyService( ConfigurationModule module ) : base( module )
    {
    }

    public override IEnumerable<string> GetPropertyNames( ITaskConfiguration configuration )
    {
      // Because this is an iterator, the lookup runs only when the result is enumerated; a
      // missing, empty or whitespace name gives an empty sequence, and the IsKwtRecordFromProp
      // flag is not consulted, so a stored name is reported even when the fixed record type is in
      // use.
      if ( configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.KwtRecordPropertyName, out string propertyName ) && !string.IsNullOrWhiteSpace( propertyName ) )
      {
        yield return propertyName;
      }
    }
  }
}
