#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    /// <summary>
    /// Checklist View As
    /// </summary>
    public enum CheckListViewAs
    {
        /// <summary>
        /// This is the only view mode, so zero and the default value both mean List.
        /// </summary>
        List = 0,
    }
}
