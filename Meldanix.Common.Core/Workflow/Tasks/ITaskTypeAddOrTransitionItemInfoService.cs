using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// Tells which queues a task adds items to or transitions items to.
    /// </summary>
    public interface ITaskTypeAddOrTransitionItemInfoService
    {
        /// <summary>Gets the items (queues) the task adds work items to.</summary>
        IEnumerable<ItemID> GetAddsTo(ConfigurationArgs args);

        /// <summary>Gets the items (queues) the task transitions work items to.</summary>
        IEnumerable<ItemID> GetTransitionsTo(ConfigurationArgs args);
    }
}
