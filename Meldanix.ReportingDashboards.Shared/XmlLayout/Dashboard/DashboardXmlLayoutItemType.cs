namespace Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard
{
    /// <summary>
    /// Specifies the type of dashboard item.
    /// </summary>
    public enum DashboardXmlLayoutItemType
    {
        /// <summary>
        /// Names of the item kinds a dashboard layout can hold. Adding a kind here does not by
        /// itself make it readable.
        /// </summary>
        Pivot,
        Pie,
        Chart,
        Grid,
        Image,
        Text,
        Gauge,
        Card,
        RangeFilter,
        ChoroplethMap,
        GeoPointMap,

    }
}
