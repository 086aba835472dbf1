/*
 * Public write side of user UI settings: creates a setting instance for a data source, removes a
 * setting matching a value, and stores bool, long or string values for a session.
 */
namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    public interface IUserUISettingService
    {
        IUserUISetting CreateUserUISettingInstance(string dataSourceName);

        void RemoveUserUISetting(Meldanix.ISession session, UserUiSetting setting, string value);

        /// <summary>
        /// Overloads are chosen by the value's type; an int argument picks the long form.
        /// </summary>
        void SetUserUISetting(Meldanix.ISession session, UserUiSetting setting, bool value);

        void SetUserUISetting(Meldanix.ISession session, UserUiSetting setting, long value);

        void SetUserUISetting(Meldanix.ISession session, UserUiSetting setting, string value);
    }
}
