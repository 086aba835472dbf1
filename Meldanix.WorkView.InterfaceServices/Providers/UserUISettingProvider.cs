/*
 * Reads per-user UI settings for the session's user and data source through the UI setting data
 * access. The typed overloads fetch the setting record through GetUserUISetting. If no record
 * comes back they return the caller's default; otherwise the record's GetValue applies the
 * default. Other methods fetch a setting by a given value or only ask whether one exists.
 */
using Meldanix.WorkView.InterfaceServices.Interfaces;
using Meldanix.WorkView.Enumerations;
using Meldanix.Common;

namespace Meldanix.WorkView.InterfaceServices.Providers
{
    internal class UserUISettingProvider : IUserUISettingProvider
    {
        #region Fields

        private readonly IUserUISettingDataAccess _userUISettingDataAccess;

        #endregion

        #region Constructor

        public UserUISettingProvider(IUserUISettingDataAccess userUISettingDataAccess)
        {
            _userUISettingDataAccess = userUISettingDataAccess;
        }

        #endregion

        #region Public Methods

        public IUserUISetting GetUserUISettingWithValue(ISession session, UserUiSetting setting, string value)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            return _userUISettingDataAccess.GetUISettingsForUserWithValue(session.DataSourceName, setting, session.UserID, value);
        }

        /// <summary>
        /// The result may be null, and the typed overloads below treat null as "no stored setting".
        /// </summary>
        public IUserUISetting GetUserUISetting(ISession session, UserUiSetting setting)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            return _userUISettingDataAccess.GetUISettingsForUser(session.DataSourceName, setting, session.UserID);
        }

        public string GetUserUISetting(ISession session, UserUiSetting setting, string defaultValue)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            // For example, with no stored setting and a defaultValue of "grid", dbSetting is null
            // and "grid" is returned without calling GetValue.
            IUserUISetting dbSetting = GetUserUISetting(session, setting);
            return dbSetting != null ? dbSetting.GetValue(defaultValue) : defaultValue;
        }

        public long GetUserUISetting(ISession session, UserUiSetting setting, long defaultValue)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            // Follows the same null check as the string overload, so a missing record yields
            // defaultValue unchanged.
            IUserUISetting dbSetting = GetUserUISetting(session, setting);
            return dbSetting != null ? dbSetting.GetValue(defaultValue) : defaultValue;

        }

        public bool GetUserUISetting(ISession session, UserUiSetting setting, bool defaultValue)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            IUserUISetting dbSetting = GetUserUISetting(session, setting);
            // When a record exists, the default is handed to GetValue to use.
            return dbSetting != null ? dbSetting.GetValue(defaultValue) : defaultValue;
        }

        public bool GetUISettingExists(ISession session, UserUiSetting setting, string value)
        {
            // Returns the data access's answer unchanged, looking up by setting, session.UserID
            // and value.
            return _userUISettingDataAccess.GetUISettingExists(session.DataSourceName, setting, session.UserID, value);
        }

        #endregion
    }
}
