/*
 * Declares how to fetch stored settings of a named setting type for an object, either by data
 * source name and user number or through a session.
 */
using Meldanix.Common;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// The members of UserSettingsProvider that its callers use.
    /// </summary>
    public interface IUserSettingsProvider
    {
        IUserSettings GetExistingSettings(string dataSourceName, long userNum, ObjectType objectType, long objectKey, string settingType);
        IUserSettings GetExistingSettings(Meldanix.ISession session, ObjectType objectType, long objectKey, string settingType);
    }
}
