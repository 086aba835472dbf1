using System;
using Meldanix;
using Meldanix.Types;

using Meldanix.Data.Legacy;
using FenteLor;

using Meldanix.Core.Data;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents an OnBase system setting.
    /// </summary>
    /// <remarks>
    /// Objects of this type are created and updated by OnBase.
    /// Use <see cref="SystemSettings.GetSystemSettings(String)">SystemSettings.GetSystemSettings</see>
    /// to access the system settings of a specific data source.
    ///</remarks>
    public class SystemSettings : DataObjectContainer<systemsettings>, IDataIndexed, IDataIndexedById, IDataIndexedByName
    {
        /// <summary>
        /// Create a new instance of the SystemSettings class.
        /// </summary>
        public SystemSettings()
        {

        }

        /// <summary>
        /// Setting name used as a key into the system settings list; the value must match the
        /// stored setting name exactly, since lookup by name is case-sensitive.
        /// </summary>
        internal const string AutoLogonSpecificDomain = "AUTO_LOGON_SPECIFIC_DOMAIN";

        /// <summary>
        /// The challenge logon settings are stored under these names; the constant names, not the
        /// string values, describe what each holds.
        /// </summary>
        internal const string ChallengeLogonUserName = "LOGICALDRIVEMAPPING";
        internal const string ChallengeLogonPassword = "PHYSICALDRIVEMAPPING";
        internal const string ChallengeEncryptionType = "DRIVEMAPPINGENC";
        internal const string ChallengeIV = "DRIVEMAPPINGIV";

        // Cache of 'loadSettings' results (of type SystemSettingsList), per data source:
        private static DatasourceLoader<SystemSettingsList> _loader = new DatasourceLoader<SystemSettingsList>(loadSettings);

        /// <summary>
        /// Get the system settings stored in the database specified.
        /// </summary>
        public static SystemSettingsList GetSystemSettings(string dataSourceName)
        {
            // Returns the cached list for this data source when one exists; otherwise loadSettings
            // runs and its result is cached under the SystemSettingsList key.
            return CoreUtility.GetDatasourceCollection(dataSourceName, _loader, CacheKey.SystemSettingsList);
        }

        /// <summary>
        /// Loader passed to the per-data-source cache. It reads every system setting for the given
        /// data source name in one call.
        /// </summary>
        private static SystemSettingsList loadSettings(string dsn)
        {
            ISystemDataAccess dataAccess = SystemDataAccessRegistry.Instance.GetService().Create(dsn);
            return dataAccess.GetSystemSettings();
        }

        /// <summary>
        /// Gets or sets the numeric identifier corresponding to the setting.
        /// </summary>
        public long ID
        {
            get { return dataObject.settingnum; }
            set { dataObject.settingnum = value; }
        }

        /// <summary>
        /// Gets or sets the name of a setting. 
        /// </summary>
        public string Name
        {
            get { return dataObject.settingname; }
            set { dataObject.settingname = value; }
        }

        /// <summary>
        /// Gets or sets the value of a setting. 
        /// </summary>
        public string Value
        {
            get { return dataObject.settingvalue; }
            set { dataObject.settingvalue = value; }
        }
    }

    /// <summary>
    /// A collection of <see cref="SystemSettings"/> objects.
    /// </summary>
    public class SystemSettingsList : DataObjectList<SystemSettings>
    {
        /// <summary>
        /// Gets the string value of a setting with the specified <see cref="SystemSetting"/> ID.
        /// </summary>
        /// <param name="id">The <see cref="SystemSetting"/> setting ID.</param>
        /// <param name="defaultValue">The value to return if the setting is not found or not set.</param>
        /// <returns>The value of the setting or <paramref name="defaultValue"/> if the setting is not found.</returns>
        public string GetSetting(SystemSetting id, string defaultValue)
        {
            // A null from the indexer means the setting is absent or its value is null; both cases
            // fall back to the default. An empty string is returned as-is.
            string found = this[id];

            if (found != null)
            {
                return found;
            }
            return defaultValue;
        }

        /// <summary>
        /// Gets the long value of a setting with the specified <see cref="SystemSetting"/> ID.
        /// </summary>
        /// <param name="id">The <see cref="SystemSetting"/> setting ID.</param>
        /// <param name="defaultValue">The value to return if the setting is not found or not set.</param>
        /// <returns>The value of the setting or <paramref name="defaultValue"/> if the setting is not found or not a valid long.</returns>
        public long GetSetting(SystemSetting id, int defaultValue)
        {
            // Values that are missing or not parseable as a long return the int default widened to
            // long. For example, "abc" with a default of 5 returns 5.
            string found = this[id];

            Int64 newValue;
            if (found != null && Int64.TryParse(found, out newValue))
            {
                return newValue;
            }
            return defaultValue;
        }

        /// <summary>
        /// Gets the bool value of a setting with the specified <see cref="SystemSetting"/> ID.
        /// </summary>
        /// <param name="id">The <see cref="SystemSetting"/> setting ID.</param>
        /// <param name="defaultValue">The value to return if the setting is not found or not set.</param>
        /// <returns>The value of the setting or <paramref name="defaultValue"/> if the setting is not found or is not a valid boolean.</returns>
        public bool GetSetting(SystemSetting id, bool defaultValue)
        {
            // Non-null values are parsed by GetBoolSetting, so an unrecognised string such as "N"
            // also yields the default.
            string found = this[id];

            if (found != null)
            {
                return GetBoolSetting(found, defaultValue);
            }
            return defaultValue;
        }

        /// <summary>
        /// Gets the long value of a setting with the specified <see cref="SystemSetting"/> ID.
        /// </summary>
        /// <param name="id">The <see cref="SystemSetting"/> setting ID.</param>
        /// <param name="defaultValue">The value to return if the setting is not found or not set.</param>
        /// <returns>The value of the setting or <paramref name="defaultValue"/> if the setting is not found or not a valid long.</returns>
        public long GetSetting(SystemSetting id, long defaultValue)
        {
            // The default is cast to int before the int overload is called, so a default outside
            // the int range wraps. For example, 4294967297 becomes 1.
            return GetSetting(id, (int)defaultValue);
        }

        /// <summary>
        /// Gets the string value of a setting with the specified name.
        /// </summary>
        /// <param name="settingName">The case-sensitive name of the setting.</param>
        /// <param name="defaultValue">The value to return if the setting is not found or not set.</param>
        /// <returns>The value of the setting or <paramref name="defaultValue"/> if the setting is not found.</returns>
        public string GetSetting(string settingName, string defaultValue)
        {
            // Lookup is by setting name through Find, with the same null-means-missing rule as the
            // ID overloads.
            string found = this[settingName];

            if (found != null)
            {
                return found;
            }
            return defaultValue;
        }

        /// <summary>
        /// Gets the long value of a setting with the specified name.
        /// </summary>
        /// <param name="settingName">The case-sensitive name of the setting.</param>
        /// <param name="defaultValue">The value to return if the setting is not found or not set.</param>
        /// <returns>The value of the setting or <paramref name="defaultValue"/> if the setting is not found or not a valid long.</returns>
        public long GetSetting(string settingName, long defaultValue)
        {
            // Int64.TryParse uses the current culture and rejects surrounding text, so "12 min"
            // returns the default.
            string found = this[settingName];

            Int64 newValue;
            if (found != null && Int64.TryParse(found, out newValue))
            {
                return newValue;
            }
            return defaultValue;
        }

        /// <summary>
        /// Gets the bool value of a setting with the specified name.
        /// </summary>
        /// <param name="settingName">The case-sensitive name of the setting.</param>
        /// <param name="defaultValue">The value to return if the setting is not found or not set.</param>
        /// <returns>The value of the setting or <paramref name="defaultValue"/> if the setting is not found or is not a valid boolean.</returns>
        public bool GetSetting(string settingName, bool defaultValue)
        {
            string found = this[settingName];

            if (found != null)
            {
                return GetBoolSetting(found, defaultValue);
            }
            return defaultValue;
        }

        /// <summary>
        /// Gets the boolean value of setting corresponding to the string passed in
        /// </summary>
        /// <param name="value">The input value as a string</param>
        /// <param name="defaultValue">A default value to return if the setting is not found or not set.</param>
        /// <returns>True if the input string was true, Y, ON, or 1, else returns <paramref name="defaultValue"/></returns>
        public static bool GetBoolSetting(string value, bool defaultValue)
        {
            // Null or empty input always returns the default, even when the default is true.
            if (!string.IsNullOrEmpty(value))
            {
                bool result;
                // bool.TryParse accepts "true" and "false" in any letter case, so "FALSE" returns
                // false here instead of falling through.
                if (bool.TryParse(value, out result))
                {
                    return result;
                }

                // InvariantCulture comparison is case-sensitive. "y" and "on" do not match, and
                // any value not matched returns the default, so "0" or "N" do not force false.
                StringComparer comparer = StringComparer.InvariantCulture;
                if (comparer.Equals("Y", value) || comparer.Equals("TRUE", value) || comparer.Equals("ON", value) || comparer.Equals("1", value))
                {
                    return true;
                }
            }

            return defaultValue;
        }

        /// <summary>
        /// Gets the value of a setting with the specified name.
        /// </summary>
        /// <param name="name">The case-sensitive name of the setting.</param>
        /// <returns>The value of the setting or <c>null</c> if the setting is not found.</returns>
        public string this[string name]
        {
            get
            {
                // Returns null both when no setting has this name and when the stored value is
                // null, so callers cannot tell these cases apart.
                var sysSet = Find(name);

                if (sysSet != null)
                {
                    return sysSet.Value;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the value of a setting with the specified ID.
        /// </summary>
        /// <param name="id">The setting ID.</param>
        /// <returns>The value of the setting or <c>null</c> if the setting is not found.</returns>
        public string this[int id]
        {
            get
            {
                // The int ID is widened so that the long Find overload, which matches on setting
                // ID, is used instead of the name overload.
                var sysSet = Find((long)id);

                if (sysSet != null)
                {
                    return sysSet.Value;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the value of a setting with the specified <see cref="SystemSetting"/> ID.
        /// </summary>
        /// <param name="id">The <see cref="SystemSetting"/> setting ID.</param>
        /// <returns>The value of the setting or <c>null</c> if the setting is not found.</returns>
        public string this[SystemSetting id]
        {
            get
            {
                // Convert.ToInt64 on the enum yields its underlying numeric value, which must
                // equal the stored setting number.
                var sysSet = Find(Convert.ToInt64(id));

                if (sysSet != null)
                {
                    return sysSet.Value;
                }
                return null;
            }
        }

        /// <summary>
        /// Determines if the list contains the specified setting.
        /// </summary>
        /// <param name="name">The case-sensitive name of the setting.</param>
        /// <returns>True if the setting exists; otherwise false.</returns>
        public bool Contains(string name)
        {
            // A setting that exists but has a null value counts as not contained.
            return this[name] != null;
        }

        /// <summary>
        /// Determines if the list contains the specified setting.
        /// </summary>
        /// <param name="id">The setting ID.</param>
        /// <returns>True if the setting exists; otherwise false.</returns>
        public bool Contains(int id)
        {
            return this[id] != null;
        }
    }

    /// <summary>
    /// Represents OnBase system setting utility methods.
    /// </summary>
    public static class SystemSettingUtility
    {
        /// <summary>
        /// Gets the handling setting for when an item is deleted.
        /// </summary>
        /// <param name="dataSourceName">The datasource to check the system settings of.</param>
        /// <remarks>True when the item should be sent to the Deleted Items cabinet; false when the item is destroyed.</remarks>
        public static bool GetSendToDelete(string dataSourceName)
        {
            // The setting list comes from the per-data-source cache, so database changes appear
            // only after that cache is refreshed.
            string found = SystemSettings.GetSystemSettings(dataSourceName)[SystemSetting.SendToRecycleBin];

            if (StringUtils.IsNullOrEmpty(found))
            {
                return false;
            }

            long setting;
            if (long.TryParse(found, out setting))
            {
                // Any positive integer enables send-to-delete. Zero, negative, empty or
                // non-numeric values all mean the item is destroyed.
                return setting > 0;
            }

            return false;
        }
    }
}
