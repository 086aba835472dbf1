using Meldanix.PlatterManagement.Core.PlatterAccess;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.PlatterManagement.Core.Processors.IncompleteDeleteQueue
{
    /// <summary>
    /// Manages resources for the incomplete delete queue.  Currently used only for per-thread resources
    /// (since writing to the platter requires a lock).
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class IncompleteDeletePerThreadResources
    {
        /// <summary>The IncompleteDeleteFileProcessor used for the incomplete delete queue.</summary>
        internal IIncompleteDeleteFileProcessor FileProcessor { get; }
        internal IPMLogger Logger { get; }
        
        internal IncompleteDeletePerThreadResources(IPMSessionContext context, IMountedPlatterAccess platterAccess)
        {
            // Each instance clones the context, so each thread gets its own logger and file-tab
            // data instead of sharing the parent's.
            var cloned = context.Clone("Incomplete Delete - ");
            FileProcessor = cloned.Factory.IncompleteDelete.GetFileProcessor(platterAccess);
            Logger = cloned.Logger;
        }
    }
}
