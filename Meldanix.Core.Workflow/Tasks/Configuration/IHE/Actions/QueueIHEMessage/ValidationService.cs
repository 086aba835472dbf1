/*
 * Validates QueueIHEMessage by requiring an XDREndpointID item in the configuration.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Localization;

#nullable disable

namespace Meldanix.Core.Workflow.Tasks.Configuration.IHE.Actions.QueueIHEMessage
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();
            // The endpoint is required without reading IsXDSDocument or IsXDRDocument, so the
            // default configuration, which sets only the XDS flag, gets this error until an
            // endpoint is chosen.
            if (!args.Configuration.TryGetValue("XDREndpointID", out ItemID _))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_OS_WF_IHE_ENDPOINT_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "XDREndpointID");
            }
            // Nothing here awaits, so the result is returned as a completed task.
            return Task.FromResult(result);
        }

    }
}
