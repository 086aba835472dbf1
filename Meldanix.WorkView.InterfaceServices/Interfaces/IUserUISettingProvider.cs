/*
 * Public read side of user UI settings, taking a session in place of the data source name and user
 * ID the data-access layer needs.
 */
namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    public interface IUserUISettingProvider
    {
        IUserUISetting GetUserUISettingWithValue(Meldanix.ISession session, UserUiSetting setting, string value);

        IUserUISetting GetUserUISetting(Meldanix.ISession session, UserUiSetting setting);

        /// <summary>
        /// These typed overloads return a plain value given a caller-supplied default, while the
        /// two above return the setting object itself.
        /// </summary>
        bool GetUserUISetting(Meldanix.ISession session, UserUiSetting setting, bool defaultValue);

        long GetUserUISetting(Meldanix.ISession session, UserUiSetting setting, long defaultValue);

        string GetUserUISetting(Meldanix.ISession session, UserUiSetting setting, string defaultValue);
        bool GetUISettingExists(Meldanix.ISession session, UserUiSetting setting, string value);
    }
}
