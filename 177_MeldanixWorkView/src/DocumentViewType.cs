#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    /// <summary>
    /// Specifies how the document should be opened
    /// </summary>
    public enum DocumentViewType
    {
        /// <summary>
        /// The values are bits 1 and 2, but the type has no Flags attribute; only one view type is
        /// meant at a time.
        /// </summary>
        Embedded = 0x1,

        Floating = 0x1 << 1,
    }
}
