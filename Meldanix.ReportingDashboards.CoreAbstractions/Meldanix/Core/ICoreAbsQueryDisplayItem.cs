namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    /// <summary>
    /// Interface to represent an item that can be used as a display return column for a keyword query.
    /// </summary>
    public interface ICoreAbsQueryDisplayItem
    {
        /// <summary>
        /// Gets a the underlying <see cref="global::Meldanix.Common.Core.Displayable"/> object.
        /// </summary>
        object CoreObject { get; }
    }
}
