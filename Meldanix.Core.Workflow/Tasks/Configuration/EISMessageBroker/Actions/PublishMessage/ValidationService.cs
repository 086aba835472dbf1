/*
 * Validates the publish-message configuration in one synchronous pass, and each failed check adds
 * its own issue to a single result. The checks do not depend on each other, so a new configuration
 * can report several at once. The property bag type must be Persist, and the message ID holder
 * must be non-blank. The message project and message type must each be present with a DatabaseID
 * above 0.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ValidationIssues;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Actions.PublishMessage
{
    /// <summary>
    /// Validates the publish action. The message project and message type both have to reference a
    /// stored item.
    /// </summary>
    internal class ValidationService
      : ValidationServiceBase
    {
        /// <summary>
        /// These keys match the literals that the report and dependency services read for the same
        /// settings.
        /// </summary>
        private const string MessageIDHolderPropName = "eismsgnum_holder";
        private const string MessageProjectConfigPropName = "msgprojectnum";
        private const string MessageTypeConfigPropName = "eismsgtypenum";

        public ValidationService( ConfigurationModule module )
          : base( module )
        {
        }

        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            Guard.VerifyArgumentNotNull<ValidationArgs>( args, nameof( args ), null );
            IValidationResult result = Create<IValidationResult>();
            if( args.Configuration.WFPropertyBagType != Meldanix.Workflow.PropertyBagType.Persist )
            {
                result.AddIssue( new WorkflowPropertyBagTypeConfigurationIssue( Strings.GetString( "STR_WF_MUST_USE_PERSIST_PROP_SCOPE" ) ) );
            }
            string messageIdHolder;
            // A whitespace-only name such as "  " counts as blank and is reported the same way as
            // a missing key.
            if( !args.Configuration.TryGetValue( MessageIDHolderPropName, out messageIdHolder ) || string.IsNullOrWhiteSpace( messageIdHolder ) )
            {
                result.AddIssue( new PropertyNotConfiguredIssue( MessageIDHolderPropName ) );
            }
            ItemID itemID1;
            // A DatabaseID of 0 or below counts as not configured. This catches the default of 0
            // written for the message type.
            if( !args.Configuration.TryGetValue( MessageProjectConfigPropName, out itemID1 ) || ( itemID1.DatabaseID <= 0L ) )
            {
                // Example: a stored DatabaseID of 0 or -1 fails, while 1 passes.
                // ConfigurationService writes no project default, so a fresh configuration reports
                // this issue until a project is chosen.
                result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_OS_MSG_PROJECT_NOT_CONFIGURED" ), ValidationIssueSeverity.Error, MessageProjectConfigPropName );
            }
            ItemID itemID2;
            if( !args.Configuration.TryGetValue( MessageTypeConfigPropName, out itemID2 ) || ( itemID2.DatabaseID <= 0L ) )
            {
                result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_OS_MSG_TYPE_NOT_CONFIGURED" ), ValidationIssueSeverity.Error, MessageTypeConfigPropName );
            }
            // When every check passes, the result holds no issues, and the cancellation token is
            // not consulted.
            return Task.FromResult<IValidationResult>( result );
        }
    }
}
