/*
 * Internal data-access contract for user UI settings: inserts and updates through rmuseruisettings
 * containers, deletes by id, finds a user's setting by kind, optionally matched on a value, and
 * checks whether such a value exists.
 */
using FenteLor;

namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    internal interface IUserUISettingDataAccess
    {
        void Insert(IDataObjectContainer<rmuseruisettings> settingsContainer);

        void Update(IDataObjectContainer<rmuseruisettings> settingsContainer);

        void Delete(string dataSourceName, long id);

        IUserUISetting GetUISettingsForUserWithValue(string dataSourceName, UserUiSetting setting, long userID, string value);

        IUserUISetting GetUISettingsForUser(string dataSourceName, UserUiSetting setting, long userID);

        bool GetUISettingExists(string dataSourceName, UserUiSetting setting, long userID, string value);
    }
}
