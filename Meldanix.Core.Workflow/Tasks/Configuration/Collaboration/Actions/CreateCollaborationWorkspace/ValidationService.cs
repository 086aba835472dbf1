/*
 * Validates a create-collaboration-workspace task by requiring a template. A missing "TemplateID",
 * or one equal to None or with a zero database ID, adds one error-severity issue tied to that key.
 * The checks run synchronously, and the result is returned as an already completed task.
 */
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Diagnostics;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Collaboration.Actions.CreateCollaborationWorkspace
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = this.Create<IValidationResult>();
            // The || conditions are evaluated left to right and stop at the first true one, so the
            // None and DatabaseID checks run only after the lookup has succeeded.
            if (!args.Configuration.TryGetValue("TemplateID", out ItemID templateId) || templateId == ItemID.None || templateId.DatabaseID == 0)
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_COLLABORATION_TEMPLATE_WAS_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "TemplateID");
            }

            return Task.FromResult(result);
        }
    }
}
