/*
 * Validates a configured "item has been owned longer than" rule by checking two settings, the
 * queue and the period count. It collects every issue into a single result instead of stopping at
 * the first one, so a rule with neither setting reports both problems.
 */
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ItemHasBeenOwnedLongerThan
{
   internal class ValidationService : ValidationServiceBase
   {
      public ValidationService( ConfigurationModule module )
         : base( module )
      {
      }

      public override async Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
      {
         IValidationResult result = Create<IValidationResult>();

         ItemID queueID;
         // The ItemID overload is called as a static method. A missing QueueID and one equal to
         // ItemID.None both give an error-level issue tied to the QueueID setting.
         if( !TaskConfigurationExtensionMethods.TryGetValue( args.Configuration, "QueueID", out queueID ) || queueID == ItemID.None )
         {
            result.AddIssue( new QueueNotConfiguredIssue( "QueueID" ) );
         }
         else
         {
            // The repository lookup is skipped only for an ID whose Type is System and whose
            // DatabaseID is -1. Any other ID must resolve, or it gives a warning. That warning,
            // unlike the error above, does not say that the setting is missing.
            if( ( queueID.Type != RepositoryItemType.System || queueID.DatabaseID != -1 ) &&
                  await TryGetRepositoryItemAsync( args, queueID, cancellation ).ConfigureAwait( false ) == null )
            {
               result.AddIssue( new QueueNotConfiguredIssue( ValidationIssueSeverity.Warning, "QueueID" ) );
            }
         }

         long timeValue = 0;
         // A missing TimeValue and a zero TimeValue add the same error, tied to the TimeValue
         // setting. Any other value passes this check. For example, the default of 1 passes, while
         // a stored 0 is reported.
         if( !args.Configuration.TryGetValue( "TimeValue", out timeValue ) )
         {
            result.AddIssue(
               ValidationCategories.TaskConfigurationIssue,
               Strings.GetString( "STR_NUMBER_OF_PERIODS_N_NOT_CONFIGURED" ),
               Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error,
               "TimeValue" );
         }
         else if( timeValue == 0 )
         {
            result.AddIssue(
               ValidationCategories.TaskConfigurationIssue,
               Strings.GetString( "STR_NUMBER_OF_PERIODS_N_NOT_CONFIGURED" ),
               Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error,
               "TimeValue" );
         }

         return result;
      }
   }
}
