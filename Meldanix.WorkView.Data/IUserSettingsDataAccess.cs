/*
 * Declares reading, inserting, updating and deleting a user's settings, identified by data source,
 * user, object type, object key and a setting type string.
 */
namespace Meldanix.WorkView.Data
{
    public interface IUserSettingsDataAccess
    {
        bool DeleteUserSettings(IUserSettings userSetting);
        bool DeleteUserSettings(string dataSourceName, long userNum, ObjectType type, long itemKey, string settingType);
        void InsertUserSettings(IUserSettings userSetting);
        void UpdateUserSettings(IUserSettings userSetting);
        IUserSettings GetUserSettings(string dataSourceName, long userNum, ObjectType objectType, long objectKey,
            string settingType);
    }
}
