/*
 * Validates an append-to-message-text configuration. It first checks the WorkView application and
 * class through the base class. It then requires a non-empty Template in the configuration XML and
 * hands any template found to ValidateTemplatesAsync. Each step receives and returns the result,
 * so issues from every step build up in one object.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.AppendToMessageText
{
    internal class ValidationService : WVValidationServiceBase
    {
        public ValidationService( ConfigurationModule module )
            : base( module)
        {
        }
        public override async Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            var result = Create<IValidationResult>();

            // The base check returns the result object that every later step adds to, so it
            // replaces the freshly created one.
            result = ValidateForApplicationClass( result, args, false );

            var xmlConfig = XMLSimpleConfig.LoadSimpleXMLConfig( args.Configuration );
            // Indexes the loaded XML only when it is not null, as the report and dependency
            // services do.
            var template = xmlConfig != null ? xmlConfig["Template"] : null;
            if ( StringUtils.IsNullOrEmpty( template ) )
            {
                // An empty or missing template, including one from XML that failed to load, is
                // reported as High severity on Template. The deeper template checks are then
                // skipped.
                result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_WV_TEMPLATE_REQUIRED"), ValidationIssueSeverity.High, "Template" );
            }
            else
            {
                // Only a non-empty template reaches the asynchronous template checks, which also
                // receive the cancellation token.
                result = await ValidateTemplatesAsync( result, args, template, "Template", cancellation );
            }

            return result;
        }
    }
}
