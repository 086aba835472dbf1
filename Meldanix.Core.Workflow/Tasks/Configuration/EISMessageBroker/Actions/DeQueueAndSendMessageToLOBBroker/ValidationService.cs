/*
 * Checks a send-to-broker action's configuration and collects every problem into one result
 * instead of stopping at the first. The settings form a chain: the server URI is required only
 * once a message-ID holder is set, the data source only once a server URI is present, and the
 * operation only once a data source is set. An empty configuration therefore reports the holder,
 * but none of the later fields.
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
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Actions.DeQueueAndSendMessageToLOBBroker
{
    internal class ValidationService
      : ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module )
          : base( module )
        {
        }

        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            Guard.VerifyArgumentNotNull<ValidationArgs>( args, nameof( args ), null );
            IValidationResult result = Create<IValidationResult>();
            // This is checked apart from the settings, and any bag type other than Persist adds an
            // issue.
            if( args.Configuration.WFPropertyBagType != PropertyBagType.Persist )
            {
                result.AddIssue( new WorkflowPropertyBagTypeConfigurationIssue( Strings.GetString( "STR_WF_MUST_USE_PERSIST_PROP_SCOPE" ) ) );
            }
            string messageIdHolder;
            if( !args.Configuration.TryGetValue( "eismsgnum_holder", out messageIdHolder ) || string.IsNullOrWhiteSpace( messageIdHolder ) )
            {
                result.AddIssue( new PropertyNotConfiguredIssue( "eismsgnum_holder" ) );
            }
            ItemID serverUri;
            // Example: holder "<message_id>" with no server URI key adds one server issue; with a
            // blank holder this check is skipped, because the holder issue above already covers
            // it.
            if( args.Configuration.TryGetValue( "eismsgnum_holder", out messageIdHolder ) && ( !string.IsNullOrWhiteSpace( messageIdHolder ) && ( !args.Configuration.TryGetValue( "lobbroker_server_uri", out serverUri ) || serverUri == null ) ) )
            {
                result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "Select LOB Broker Server" ), ValidationIssueSeverity.Error, "lobbroker_server_uri" );
            }
            string dataSourceName;
            if( args.Configuration.TryGetValue( "lobbroker_server_uri", out serverUri ) && serverUri != null && ( !args.Configuration.TryGetValue( "lobbroker_datasourcename", out dataSourceName ) || string.IsNullOrWhiteSpace( dataSourceName ) ) )
            {
                result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_RC_INVALIDDATASOURCE" ), ValidationIssueSeverity.Error, "lobbroker_datasourcename" );
            }
            string operationName;
            // Example: data source "Orders" with operation "" adds the operation issue; a blank
            // data source skips this check even when an operation is set.
            if( args.Configuration.TryGetValue( "lobbroker_datasourcename", out dataSourceName ) && !string.IsNullOrWhiteSpace( dataSourceName ) && ( !args.Configuration.TryGetValue( "lobbroker_operationname", out operationName ) || string.IsNullOrWhiteSpace( operationName ) ) )
            {
                result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_LOBBR_ERROR_INVALID_OPERATION" ), ValidationIssueSeverity.Error, "lobbroker_operationname" );
            }
            // Returned as an already completed task, since nothing here is awaited.
            return Task.FromResult<IValidationResult>( result );
        }
    }
}
