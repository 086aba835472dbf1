/*
 * Reads a boolean system setting by name for the session's data source.
 */
using Meldanix.Common;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Core;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class SystemSettingsProvider : ISystemSettingsProvider
    {
        private readonly Session _session;

        public SystemSettingsProvider(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            _session = session;
        }

        public bool GetSetting(string systemSetting)
        {
            // Settings are looked up again by data source name on each call, with false passed as
            // the fallback value.
            return SystemSettings.GetSystemSettings(_session.DataSourceName).GetSetting(systemSetting, false);
        }
    }
}
