/*
 * Validates the split task's configuration by requiring both a message item type and its XPath to
 * be set.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ValidationIssues;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SplitMessageItemintoChildWorkItems
{
    internal class ValidationService : ChildWorkItemsValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        { }

        protected override async Task<IValidationResult> ValidateOverrideAsync(ValidationArgs args,
            CancellationToken cancellation)
        {
            Guard.VerifyArgumentNotNull(args, nameof(args));
            var validationResult = Create<IValidationResult>();

            IItemID msgItemTypeID;
            // A missing key or an ID of zero or less counts as unset, so an ID of 0 adds the type
            // issue, which carries the key name.
            if (!args.Configuration.TryGetValue("MsgItemTypeID", out msgItemTypeID) || msgItemTypeID.ID <= 0)
            {
                validationResult.AddIssue(
                    new EISMessageItemTypeNotConfiguredIssue("MsgItemTypeID"));
            }

            IItemID msgItemTypeXPathID;
            // Checked independently of the first test, so a configuration with neither value set
            // gets two issues, and one with only the type set gets just the XPath issue.
            if (!args.Configuration.TryGetValue("MsgItemTypeXPathID", out msgItemTypeXPathID) ||
                msgItemTypeXPathID.ID <= 0)
            {
                validationResult.AddIssue(
                    new EISMessageItemTypeXPathNotConfiguredIssue("MsgItemTypeXPathID"));
            }

            return validationResult;
        }
    }
}
