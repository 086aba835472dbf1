/*
 * Rule task that checks who owns a work item in one configured queue. It resolves the target user
 * from configuration, looks up the item's entry in that queue by item ID, class, type and queue
 * ID, and returns True when the entry's owner fits that user; otherwise it returns False.
 */
using Meldanix.Impersonation;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckOwnership;

namespace Meldanix.Workflow.Core.Tasks.Rules.CheckOwnership
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        public Execution()
        {
        }

        public override ExecutionResult Execute(ISession session, IWorkItem content, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(content, "content");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");
            ExecutionResult result = ExecutionResult.False;

            // A queue ID of zero or below is treated as a configuration error, not as a False
            // result.
            if (configuration.QueueID <= 0)
            {
                throw new TaskTypeConfigurationException("Invalid queue configuration");
            }

            long userID = configuration.UserID;
            // -1 stands for the current session user and other negatives are rejected, while 0 is
            // kept and matches any owner that is set.
            if (userID == -1)
            {
                userID = session.User.ID;
            }
            else if (userID < 0)
            {
                throw new TaskTypeConfigurationException("Invalid User configuration");
            }

            IUnityWorkItem unityItem = UnityWorkItem.FindByQueueId(session, content.ID, content.ClassID, content.WorkItemType, configuration.QueueID);
            // When the item is not in the configured queue the lookup gives null and the rule
            // stays False.
            if (unityItem != null)
            {
                // Example: userID 0 with OwnerID 15 gives True, and with OwnerID 0 gives False.
                if (userID == 0)
                {
                    if (unityItem.OwnerID != 0)
                    {
                        result = ExecutionResult.True;
                    }
                }
                else
                {
                    if (unityItem.OwnerID == userID)
                    {
                        result = ExecutionResult.True;
                    }
                }
            }

            return result;
        }
    }
}
