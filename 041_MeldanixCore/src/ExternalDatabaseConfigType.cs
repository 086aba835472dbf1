namespace Meldanix.Core
{
    /// <summary>
    /// Zero is None, so an unset field defaults to no external database.
    /// </summary>
    public enum ExternalDatabaseConfigType
    {
        None = 0,
        ExternalSystem = 1,
        ReportingDashboard = 2,
        ReportingDashboardViewerAccount = 3,
    }
}
