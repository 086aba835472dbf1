/*
 * Checks an assign-first-approvers configuration and tells whether the task suspends. Validation
 * requires a ProcessID key and, unless approvers are prompted for, a non-empty Approvers array.
 * Each missing part adds its own issue to a single result. The suspended-type query returns the
 * manager-approval suspension only in prompt mode.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.AssignFirstApprovers;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.AssignFirstApprovers
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            // process
            ItemID processId;
            // Only the presence of the key is checked; the stored ID is not looked up in the
            // repository here.
            if (!args.Configuration.TryGetValue("ProcessID", out processId))
            {
                result.AddIssue(new ApprovalProcessNotConfiguredIssue("ProcessID"));
            }

            long approversTypeValue;
            // A missing ApproverType is treated like prompt, so no approvers are required. For
            // example, a non-prompt type with an empty array gives one Error issue tagged
            // Approvers.
            if (args.Configuration.TryGetValue("ApproverType", out approversTypeValue) &&
                approversTypeValue != (long)ApproverSourceType.Prompt)
            {
                ItemID[] approversIDs;
                // The short-circuit matters: Length is read only when the key was found, so a
                // missing array does not throw.
                if (!args.Configuration.TryGetValue("Approvers", out approversIDs) ||
                    approversIDs.Length == 0)
                {
                    result.AddIssue(new ValidationIssueImpl(ValidationCategories.TaskConfigurationIssue,
                                                            Strings.GetString("STR_APPROVERS_NOT_CONFIG"),
                                                            ValidationIssueSeverity.Error,
                                                            "Approvers"));
                }
            }

            // Nothing here awaits, so the result is wrapped in an already completed task.
            return Task.FromResult(result);
        }

        public override async Task<IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
        {
            List<Meldanix.Workflow.Tasks.SuspendedTaskType> list = new List<Meldanix.Workflow.Tasks.SuspendedTaskType>();
            long value;
            // A missing ApproverType, or any non-prompt value, returns an empty list, so no
            // suspended type is reported.
            if (args.Configuration.TryGetValue("ApproverType", out value) &&
                (ApproverSourceType)value == ApproverSourceType.Prompt)
            {
                list.Add(Meldanix.Workflow.Tasks.SuspendedTaskType.WorkAssignedManagerApproval);
            }
            return list;
        }
    }
}
