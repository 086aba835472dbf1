using System;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Specifies the action of splitting a document set into multiple document sets.
    /// </summary>
    [Flags]
    public enum DocumentSetAction
    {
        /// <summary>
        /// Flags that can be combined. For example, Fusion | Transition = 5.
        /// </summary>
        None = 0x0,
        Fusion = 0x1,
        Mitosis = 0x2,
        Transition = 0x4,
        Repair = 0x8,
        Extraction = 0x10
    }
}
