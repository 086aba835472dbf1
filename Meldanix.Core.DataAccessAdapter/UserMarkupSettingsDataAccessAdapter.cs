/*
 * Reads and writes markup settings, converting between the context's usermarkupsettings rows and
 * UserMarkupSettings objects for one data source and session.
 */
using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Core.DataAccessAdapter
{
  internal class UserMarkupSettingsDataAccessAdapter : IUserMarkupSettingsDataAccess
  {
    private string _dataSourceName;
    private Session _session;
    private IUserMarkupSettingsContext _context;

    internal UserMarkupSettingsDataAccessAdapter(Session session, IUserMarkupSettingsContext context)
    {
      _dataSourceName = session.DataSourceName;
      _session = session;
      _context = context;
    }

    public UserMarkupSettingsList GetMarkupSettings()
    {
      // Filters by the session user's ID, so the session must carry a User.
      return _context.GetMarkupSettings(_session.User.ID).ConvertTo<usermarkupsettings, UserMarkupSettingsList>(_dataSourceName, _session);
    }

    public UserMarkupSettings GetMarkupSettings(ImageMarkupType type)
    {
      // The markup type enum is cast to long to match the context's key, and the lookup is limited
      // to the session user.
      return _context.GetMarkupSettings((long)type, _session.User.ID).ConvertTo<usermarkupsettings, UserMarkupSettings>(_dataSourceName, _session);
    }

    public bool InsertOrUpdate(UserMarkupSettings settings)
    {
      // Counts existing rows for the settings' own UserID and MarkupType, not the session user, to
      // choose update or insert.
      var existingSettingCount = _context.GetCountForUserAndMarkup(settings.UserID, (long)settings.MarkupType);
      if (existingSettingCount > 0)
      {
        // Reports success only when Update affects more than zero rows. The insert branch returns
        // the context's own bool.
        return _context.Update(settings.As<UserMarkupSettings, usermarkupsettings>()) > 0;
      }
      return _context.Insert(settings.As<UserMarkupSettings, usermarkupsettings>());
    }
  }
}
