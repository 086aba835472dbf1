/*
 * Reads the existing user settings for one object and setting type straight from data access, with
 * no caching. The session overload takes the data source name from the session, and the session's
 * UserID as the user number, in place of explicit arguments.
 */
using Meldanix.Common;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Providers
{
    public class UserSettingsProvider : IUserSettingsProvider
    {
        private IUserSettingsDataAccess _userSettingsDataAccess;
        public UserSettingsProvider(IUserSettingsDataAccess userSettingsDataAccess)
        {
            Guard.VerifyArgumentNotNull(userSettingsDataAccess, "userSettingsDataAccess");
            _userSettingsDataAccess = userSettingsDataAccess;
        }

        public IUserSettings GetExistingSettings(string dataSourceName, long userNum, ObjectType objectType, long objectKey, string settingType)
        {
            return _userSettingsDataAccess.GetUserSettings(dataSourceName, userNum, objectType, objectKey, settingType);
        }

        public IUserSettings GetExistingSettings(Meldanix.ISession session, ObjectType objectType, long objectKey, string settingType)
        {
            IUserSettings settings = _userSettingsDataAccess.GetUserSettings(session.DataSourceName, session.UserID, objectType, objectKey, settingType);

            return settings;
        }
    }
}
