namespace Meldanix.ReportingDashboards.Enumerations
{
    /// <summary>
    /// The types of External Database configurations.
    /// </summary>
    public enum ExternalDatabaseConfigType
    {
        /// <summary>
        /// Error state.
        /// This value should NOT be used outside of the method that determines the config type.
        /// </summary>
        None = 0,

        /// <summary>
        /// The config saved in the configurations.config is for an external system such as a workgroup or enterprise server.
        /// </summary>
        ExternalSystem,

        /// <summary>
        /// The config saved in the configurations.config is for the Reporting Dashboard.
        /// </summary>
        ReportingDashboard,

        /// <summary>
        /// The config saved in the configurations.config is for the Reporting Dashboard viewer account.
        /// </summary>
        ReportingDashboardViewerAccount
    }
}
