namespace Meldanix.ReportingDashboards.Providers
{

    /// <summary>
    /// Get the IModuleSettings default implementer.
    /// </summary>
    public interface IModuleSettingsProvider
    {
        /// <summary>
        /// Get the IModuleSettings registerd as transient instances from the service collection provided by the interface
        /// Note: The TypeBagExtension class contains extension methods for these settings.
        /// </summary>
        /// <param name="dataSourceName">The data source name.</param>
        /// <returns>The IModuleSettings as a transient.</returns>
        IModuleSettings GetModuleSettings(string dataSourceName);
    }
}
