using System;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Specifies where in a document's pages the blank page or pages should be removed (if any)
    ///  - Before (beginning) of document
    ///  - After (end) of document
    ///  - Both
    /// </summary>
    [Flags]
    public enum RemoveLocation
    {
        /// <summary>
        /// Flags: Both = After | Before = 3. Test with HasFlag or a bit mask, not with equality.
        /// </summary>
        None = 0x0,
        After = 0x1,
        Before = 0x2,
        Both = After|Before
    }
}
