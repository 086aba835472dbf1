/*
 * Validates the queue setting of this rule. A queue must be chosen, and a chosen queue is resolved
 * through the base class's repository lookup. Only one branch of the if/else-if can run, so the
 * result holds zero or one issue, keyed by QueueID.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.ItemHasBeenInQueue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ItemHasBeenInQueue
{
   internal class ValidationService : ValidationServiceBase
   {
      public ValidationService( ConfigurationModule module )
         : base( module )
      {
      }

      /// <summary>
      /// An absent or None queue is an error issue; a set queue that no longer resolves only raises
      /// a warning.
      /// </summary>
      public override async Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
      {
         IValidationResult result = Create<IValidationResult>();

         ItemID queueID;
         // With || short-circuiting, a missing or None queue is reported without any lookup, so
         // only a set identifier reaches the repository.
         if( !TaskConfigurationExtensionMethods.TryGetValue( args.Configuration, "QueueID", out queueID ) || queueID == ItemID.None )
         {
            result.AddIssue( new QueueNotConfiguredIssue( "QueueID" ) );
         }
         else if( await TryGetRepositoryItemAsync( args, queueID, cancellation ).ConfigureAwait( false ) == null )
         {
            // The Warning severity separates a queue that was set but does not resolve from the
            // error case above.
            result.AddIssue( new QueueNotConfiguredIssue( ValidationIssueSeverity.Warning, "QueueID" ) );
         }

         return result;
      }
   }
}
