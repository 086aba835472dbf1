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

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        EmbeddedViewer = 3,
        Hyperlink = 4,
        Image = 5,
        Native = 6,
        OpenWithNativeViewer = 7,
        Viewer = 8,
    }
}
