namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// Interface to manipulate user settings
    /// </summary>
    public interface IUserSettingsService
    {
        /// <summary>
        /// Adds the or updates settings.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <param name="userID">The user ID.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="objectKey">The object key.</param>
        /// <param name="settingType">Type of the setting.</param>
        /// <param name="value">The value.</param>
        /// <returns>The inserted or updated <see cref="IUserSettings"/>.</returns>
        IUserSettings AddOrUpdateSettings(
            string dataSourceName,
            long userID,
            ObjectType objectType,
            long objectKey,
            string settingType,
            string value);

        /// <summary>
        /// Adds the or updates settings.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="objectKey">The object key.</param>
        /// <param name="settingType">Type of the setting.</param>
        /// <param name="value">The value.</param>
        /// <returns>The inserted or updated <see cref="IUserSettings"/>.</returns>
        IUserSettings AddOrUpdateSettings(
            ISession session,
            ObjectType objectType,
            long objectKey,
            string settingType,
            string value);

        /// <summary>
        /// Deletes the settings.
        /// </summary>
        /// <param name="userSettings">The user settings.</param>
        bool DeleteSettings(IUserSettings userSettings);

        /// <summary>
        /// Deletes the settings.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="userID">The user ID.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="objectKey">The object key.</param>
        /// <param name="settingType">Type of the setting.</param>
        bool DeleteSettings(
            string dataSourceName,
            long userID,
            ObjectType objectType,
            long objectKey,
            string settingType);

        /// <summary>
        /// Deletes the settings.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="objectKey">The object key.</param>
        /// <param name="settingType">Type of the setting.</param>
        bool DeleteSettings(
            ISession session,
            ObjectType objectType,
            long objectKey,
            string settingType);
    }
}
