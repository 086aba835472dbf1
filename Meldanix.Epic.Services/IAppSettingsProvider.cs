namespace Meldanix.Epic.Services
{
    /// <summary>
    /// Provides access to the application configuration file.
    /// </summary>
    internal interface IAppSettingsProvider
    {
        /// <summary>
        /// Retrieves a value stored in the application configuration.
        /// </summary>
        /// <param name="key">The key of the setting.</param>
        /// <returns>The value stored in the configuration file.</returns>
        string GetSetting(string key);
    }
}
