#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    /// <summary>
    /// The type of event that just occurred on a child window.
    /// </summary>
    public enum ChildWindowEvent
    {
        /// <summary>
        /// These are two separate values; no Flags attribute is declared, so a combined 3 has no
        /// name.
        /// </summary>
        ObjectSaved = 0x1,
        ObjectClosed = 0x2,
    }
}
