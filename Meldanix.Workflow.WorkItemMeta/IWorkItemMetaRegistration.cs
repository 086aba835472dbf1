#pragma warning disable 1591 

using System.Collections.Generic;

namespace Meldanix.Workflow.WorkItemMeta
{
    /// <summary>
    /// Used to register all implementations of IWorkItemMeta with the workflow engine.
    /// Do not use in client applications - only for registering implementors.
    /// </summary>
    public interface IWorkItemMetaRegistration
    {
        /// <summary>
        /// Each registered meta handles a single WorkItemType.
        /// </summary>
        IEnumerable<IWorkItemMeta> WorkItemMetas { get; }
    }
}
