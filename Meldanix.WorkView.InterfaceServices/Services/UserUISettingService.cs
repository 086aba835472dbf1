using System;
using Meldanix;
using Meldanix.Common;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView.InterfaceServices.Interfaces;
using Meldanix.WorkView.InterfaceServices.RuleBuilder.OperationTypes;
using System.Globalization;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.InterfaceServices.Services
{
    /// <summary>
    /// User UI Setting Service retrieves a User UI setting
    /// </summary>
    internal class UserUISettingService : IUserUISettingService
    {
        private readonly IUserUISettingProvider _userUISettingProvider;
        private readonly IUserUISettingDataAccess _userUISettingDataAccess;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="userUISettingProvider">UserUISettingProvider</param>
        /// <param name="userUISettingDataAccess">UserUISettingDataAccess</param>
        public UserUISettingService(
            IUserUISettingProvider userUISettingProvider, 
            IUserUISettingDataAccess userUISettingDataAccess)
        {
            Guard.VerifyArgumentNotNull(userUISettingProvider, nameof(userUISettingProvider));
            Guard.VerifyArgumentNotNull(userUISettingDataAccess, nameof(userUISettingDataAccess));

            _userUISettingProvider = userUISettingProvider;
            _userUISettingDataAccess = userUISettingDataAccess;
        }

        /// <summary>
        /// Create instance of UseruiSetting
        /// </summary>
        /// <param name="dataSourceName">Data source name</param>
        /// <returns>Instance of UseruiSetting</returns>
        public IUserUISetting CreateUserUISettingInstance(string dataSourceName)
        {
            // The new instance is unsaved and has no key; SetUserUISetting assigns one before
            // insert.
            var userUiSettingSchema = new rmuseruisettings();
            return new UserUISetting(dataSourceName, userUiSettingSchema);
        }

        /// <summary>
        /// Update setting that currently exists as integer.
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="setting">Setting to update</param>
        /// <param name="value">Value to set</param>
        public void SetUserUISetting(ISession session, UserUiSetting setting, long value)
        {
            // The value is formatted with the current culture.
            SetUserUISetting(session, setting, value.ToString());
        }

        /// <summary>
        /// Update setting that currently exists as bool.
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="setting">Setting to update</param>
        /// <param name="value">Value to set</param>
        public void SetUserUISetting(ISession session, UserUiSetting setting, bool value)
        {
            // Invariant formatting stores "True" or "False" whatever the culture.
            SetUserUISetting(session, setting, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Update setting that currently exists as string.
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="setting">Setting to update</param>
        /// <param name="value">Value to set</param>
        public void SetUserUISetting(ISession session, UserUiSetting setting, string value)
        {
            // create User UI setting object in database
            // get the existing UserUISetting corresponding to the setting
            IUserUISetting existingUiSetting = _userUISettingProvider.GetUserUISetting(session, setting);

            // At most one row per user and setting is expected; the provider lookup decides which
            // row is updated.
            if (existingUiSetting == null)
            {
                existingUiSetting = CreateUserUISettingInstance(session.DataSourceName);
                existingUiSetting.UserNum = session.User.ID;
                // Flags are reset to 0 on both insert and update, so a save always clears earlier
                // flags.
                existingUiSetting.Flags = 0;
                existingUiSetting.Setting = setting;
                existingUiSetting.Value = value;
                existingUiSetting.UserUIID = KeyGenerator.GenerateKey<rmkey>(session.DataSourceName,
                    TableDefinitionManager.GetTableDefinition<rmuseruisettings>().TableName);
                _userUISettingDataAccess.Insert(existingUiSetting);
            }
            else
            {
                existingUiSetting.UserNum = session.User.ID;
                existingUiSetting.Flags = 0;
                existingUiSetting.Setting = setting;
                existingUiSetting.Value = value;
                _userUISettingDataAccess.Update(existingUiSetting);
            }
        }

        /// <summary>
        /// Remove setting.
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="setting">Setting to remove</param>
        /// <param name="value">Value of the setting</param>
        public void RemoveUserUISetting(ISession session, UserUiSetting setting, string value)
        {
            // The value argument is not used; the row is found by setting alone.
            IUserUISetting deleteSetting = _userUISettingProvider.GetUserUISetting(session, setting);
            if (deleteSetting != null)
            {
                _userUISettingDataAccess.Delete(session.DataSourceName, deleteSetting.ID);
            }
        }
    }
}
