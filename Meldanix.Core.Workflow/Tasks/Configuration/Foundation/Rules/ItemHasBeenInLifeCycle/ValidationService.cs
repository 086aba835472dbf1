/*
 * Validates the life cycle setting of this rule. It reads the LifeCycleID setting and, only when
 * one is set, looks it up in the repository through the base class's TryGetRepositoryItemAsync.
 * The if/else-if chain adds at most one issue, always tagged with the LifeCycleID key.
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
using Meldanix.Workflow.Tasks.Rules.ItemHasBeenInLifeCycle;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ItemHasBeenInLifeCycle
{
   internal class ValidationService : ValidationServiceBase
   {
      public ValidationService( ConfigurationModule module )
         : base( module )
      {
      }

      /// <summary>
      /// An absent or None life cycle is an error issue; a set one that no longer resolves only
      /// raises a warning.
      /// </summary>
      public override async Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
      {
         IValidationResult result = Create<IValidationResult>();

         ItemID lifeCycleID;
         // Because || short-circuits, a missing or None identifier is reported straight away, and
         // the repository lookup below runs only for a set identifier.
         if( !TaskConfigurationExtensionMethods.TryGetValue( args.Configuration, "LifeCycleID", out lifeCycleID ) || lifeCycleID == ItemID.None )
         {
            result.AddIssue( new LifeCycleNotConfiguredIssue( "LifeCycleID" ) );
         }
         else if( await TryGetRepositoryItemAsync( args, lifeCycleID, cancellation ).ConfigureAwait( false ) == null )
         {
            // Since the lookup used ConfigureAwait(false), this line may resume off the caller's
            // synchronization context.
            result.AddIssue( new LifeCycleNotConfiguredIssue( ValidationIssueSeverity.Warning, "LifeCycleID" ) );
         }

         return result;
      }
   }
}
