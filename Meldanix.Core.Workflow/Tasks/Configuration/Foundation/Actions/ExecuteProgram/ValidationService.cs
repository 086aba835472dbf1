/*
 * Validates an execute-program task by checking its command line setting and, when that value is
 * blank, adding a warning to a new validation result that it returns as an already-completed task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository.Exceptions;
using Meldanix.Workflow.Tasks.Actions.ExecuteProgram;
using Meldanix.Common.Core.Workflow.Tasks;
using System.IO;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ExecuteProgram
{
  internal class ValidationService : ValidationServiceBase
  {
    public ValidationService( ConfigurationModule module ) : base( module )
    {
    }

    /// <summary>
    /// An empty command line is only a warning, so the configuration can still be saved.
    /// </summary>
    public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
    {
      // The result starts with no issues, so a configured command line yields an empty result;
      // Convert.ToString turns a null setting into an empty string, which the whitespace check
      // also catches.
      var result = this.Create<IValidationResult>();

      //Confirm command line exists
      if ( string.IsNullOrWhiteSpace( Convert.ToString( args.Configuration[TaskConfiguration.TaskConfigurationConstants.CommandLine] ) ) == true )
      {
        result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_RC_WF_SYSACTION_COMMAND_LINE_NOT_SET" ), ValidationIssueSeverity.Warning, TaskConfiguration.TaskConfigurationConstants.CommandLine );
      }

      // The work is synchronous, and the cancellation token is never observed.
      return Task.FromResult( result );
    }
  }
}
