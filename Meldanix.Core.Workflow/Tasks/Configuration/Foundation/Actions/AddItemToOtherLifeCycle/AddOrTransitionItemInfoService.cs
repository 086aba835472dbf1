/*
 * Decides which fixed target the add-to-other-life-cycle action adds a work item to. A fixed queue
 * takes priority over a fixed life cycle. When both targets are read from properties, no target is
 * reported, because the actual item is known only from the property value.
 */
using System.Collections.Generic;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AddItemToOtherLifeCycle
{
    internal class AddOrTransitionItemInfoService : AddOrTransitionItemInfoServiceBase
    {
        public AddOrTransitionItemInfoService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Returns at most one ID. For example, with GetQueueFromProperty true,
        /// GetLifeCycleFromProperty false and a stored LifeCycleID, the queue branch is skipped and
        /// the life cycle ID is returned.
        /// </summary>
        public override IEnumerable<ItemID> GetAddsTo(ConfigurationArgs args)
        {
            // The result of TryGetValue is ignored, so only the out value decides whether the
            // queue comes from a property.
            args.Configuration.TryGetValue("GetQueueFromProperty", out bool getQueueFromProperty);
            if (!getQueueFromProperty && args.Configuration.TryGetValue("QueueID", out ItemID queueID))
            {
                return new[] { queueID };
            }

            bool getLifeCycleFromProperty = false;
            args.Configuration.TryGetValue("GetLifeCycleFromProperty", out getLifeCycleFromProperty);
            if (!getLifeCycleFromProperty && args.Configuration.TryGetValue("LifeCycleID", out ItemID lifeCycleID))
            {
                return new[] { lifeCycleID };
            }

            // Reached when neither a fixed queue nor a fixed life cycle ID is configured.
            return new ItemID[0];
        }
    }
}
