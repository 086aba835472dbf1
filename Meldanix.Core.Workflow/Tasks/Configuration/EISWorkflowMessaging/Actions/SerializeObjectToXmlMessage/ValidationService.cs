/*
 * Validates a message-serializing task's settings: a positive message data type ID is required,
 * and whenever that ID is nonzero a life cycle item must also be set. Issues collect in one
 * result, returned as a completed task because nothing is awaited.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SerializeObjectToXmlMessage
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module) { }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(args, nameof(args));

            IValidationResult result = Create<IValidationResult>();

            // MessageDataTypeItemID cannot be None
            if (!args.Configuration.TryGetValue("eismsgitemtypenum", out long messageDataTypeItemID) || messageDataTypeItemID <= 0L)
            {
                result.AddIssue(new EISMessageItemTypeNotConfiguredIssue("eismsgitemtypenum"));
            }

            //LifeCycleID can only be None when there is no message data type
            if (messageDataTypeItemID != 0L && (!args.Configuration.TryGetValue("lifecycleID", out ItemID lifeCycleItemID) || lifeCycleItemID == ItemID.None))
            {
                // A missing data type key leaves the ID at 0, which skips this check, so only the
                // first issue appears; a negative ID can raise both issues.
                result.AddIssue(new LifeCycleNotConfiguredIssue("lifecycleID"));
            }

            return Task.FromResult(result);
        }
    }
}
