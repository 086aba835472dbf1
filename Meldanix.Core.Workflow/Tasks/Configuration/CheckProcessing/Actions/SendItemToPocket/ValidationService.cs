/*
 * Validates a send-item-to-pocket task by requiring a pocket. An empty "SendItemToPocketProperty"
 * value adds one error-severity configuration issue tied to that property name. The work is
 * synchronous, so the result is wrapped in an already completed task and the cancellation token is
 * not consulted.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Configuration;
using Meldanix.Common;

namespace Meldanix.Core.Workflow.Tasks.Configuration.CheckProcessing.Actions.SendItemToPocket
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            string pocket = string.Empty;
            args.Configuration.TryGetValue("SendItemToPocketProperty", out pocket);
            // The test is string equality with string.Empty, so a null value or any non-empty
            // text, even a single space, raises no issue.
            if (pocket == string.Empty)
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Meldanix.Localization.Strings.GetString("STR_WF_POCKET_REQUIRED"), ValidationIssueSeverity.Error, "SendItemToPocketProperty");
            }

            return Task.FromResult(result);
        }

        private bool IsFlagSet(ValidationArgs args, CheckProcessingActionFlags flagToCheck)
        {
            long flags = 0;
            return args.Configuration.TryGetValue("Flags", out flags) && FlagUtility.IsFlagSet(flags, flagToCheck);
        }
    }

}
