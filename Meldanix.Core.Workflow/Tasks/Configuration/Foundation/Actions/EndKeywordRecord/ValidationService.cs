/*
 * Validates an EndKeywordRecord configuration, which names the keyword record type either directly
 * by ID or through a property: the IsKwtRecordFromProp flag picks which of the two settings must
 * be filled in, and each missing setting adds one issue to a result that is returned as an already
 * completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository.Exceptions;
using Meldanix.Workflow.Tasks.Actions.EndKeywordRecord;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Common.Core.Configuration;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.EndKeywordRecord
{
  internal class ValidationService : ValidationServiceBase
  {
    public ValidationService( ConfigurationModule module ) : base( module )
    {
    }

    public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
    {
      var result = this.Create<IValidationResult>();

      // The return value is ignored, so when the flag is missing the branch follows whatever value
      // TryGetValue assigns to the out argument.
      args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.IsKwtRecordFromProp, out bool isKwtRecordFromProp );
      if ( !isKwtRecordFromProp )
      {
        if ( args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.KeywordRecordTypeID, out ItemID kwtRecordTypeId ) )
        {
          // A present ID whose DatabaseID is 0 is treated the same as an absent one, so both add
          // the same not-configured issue.
          if ( kwtRecordTypeId.DatabaseID == 0 )
          {
            result.AddIssue( new KeywordRecordTypeNotConfiguredIssue( TaskConfiguration.TaskConfigurationConstants.KeywordRecordTypeID ) );
          }
        }
        else
        {
          result.AddIssue( new KeywordRecordTypeNotConfiguredIssue( TaskConfiguration.TaskConfigurationConstants.KeywordRecordTypeID ) );
        }
      }
      else
      {
        args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.KwtRecordPropertyName, out string propertyName );
        // Null, empty and whitespace-only names such as "  " all count as not configured.
        if ( string.IsNullOrWhiteSpace( propertyName ) )
        {
          result.AddIssue( new PropertyNotConfiguredIssue( TaskConfiguration.TaskConfigurationConstants.KwtRecordPropertyName ) );
        }
      }

      return Task.FromResult( result );
    }
  }
}
