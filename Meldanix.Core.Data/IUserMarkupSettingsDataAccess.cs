/*
 * Declares reads of user markup settings, either all of them or one ImageMarkupType, and an
 * insert-or-update save that reports success as a bool. The factory takes a session.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Data
{
    public interface IUserMarkupSettingsDataAccess
    {
        UserMarkupSettingsList GetMarkupSettings();
        UserMarkupSettings GetMarkupSettings(Meldanix.Common.Core.ImageMarkupType type);
        bool InsertOrUpdate(UserMarkupSettings settings);
    }

    public interface IUserMarkupSettingsDataAccessFactory
    {
        IUserMarkupSettingsDataAccess Create(Session session);
    }
}
