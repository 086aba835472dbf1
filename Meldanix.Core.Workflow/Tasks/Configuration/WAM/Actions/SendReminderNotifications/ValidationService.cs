/*
 * Validates a send-reminder-notifications action by collecting every problem rather than stopping
 * at the first. It checks for a missing lifecycle, a missing approval queue and, when the
 * UserSender flag is set, a blank sender address. For example, a configuration with no QueueID,
 * with UserSender set and with a whitespace SenderAddress yields two issues: one for the queue and
 * one for the address.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.SendReminderNotifications
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module )
            : base( module )
        {
        }

        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            var validationResult = this.Create<IValidationResult>();

            if( !TaskConfigurationExtensionMethods.TryGetValue( args.Configuration, "LifeCycleID", out ItemID lifeCycleID ) )
            {
                validationResult.AddIssue(
                    new LifeCycleNotConfiguredIssue( "LifeCycleID" ) );
            }

            // Unlike the lifecycle check, the queue issue is built directly as an error-severity
            // ValidationIssueImpl with a localized message, keyed to QueueID.
            if( !TaskConfigurationExtensionMethods.TryGetValue( args.Configuration, "QueueID", out ItemID queueID ) )
            {
                validationResult.AddIssue(
                    new ValidationIssueImpl(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString( "STR_APPRQ_NOT_CONFIGURED" ), ValidationIssueSeverity.Error, "QueueID" ) );
            }

            args.Configuration.TryGetValue( "Flags", out long flags );

            // Only the UserSender case reads an address from the configuration. The DistUserSender
            // and default cases use the user's address or the distribution service default
            // instead, as the report shows, so they get no check.
            if( FlagUtility.IsFlagSet( flags, SendNotificationFlags.UserSender ) )
            {
                args.Configuration.TryGetValue( "SenderAddress", out string senderAddress );
                
                // Null, empty and whitespace-only addresses all count as not specified.
                if( string.IsNullOrWhiteSpace( senderAddress ) )
                {
                    validationResult.AddIssue( ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString( "STR_RC_SENDER_ADDRESS_WAS_NOT_SPECIFIED" ),
                        "SenderAddress" );
                }
            }

            return Task.FromResult<IValidationResult>( validationResult );
        }
    }
}
