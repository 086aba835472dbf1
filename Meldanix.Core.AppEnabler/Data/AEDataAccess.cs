using System.Collections.Generic;
using System.Text;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogSecurityItem;

namespace Meldanix.Core.AppEnabler.Data
{
    public class AEDataAccess
    {
        private Session _session;

        public AEDataAccess(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Builds a list of application names (comma-seperated) that were found to be configured in the system.
        /// The list is written to the error viewer log and a license audit entry is saved.
        /// </summary>
        /// <param name="ConfiguredApps">List of application names to write to log.</param>
        public void LogAELicenceViolationintoDB(IList<string> ConfiguredApps)
        {
            // The initial capacity is only a size hint: about 72 characters for the prefix plus
            // roughly 8 per application. Longer names simply grow the buffer.
            StringBuilder sb = new StringBuilder(72 + (ConfiguredApps.Count * 8));
            sb.Append("Not Enough Application Server Licenses found. List of Configured Apps:{ ");
            foreach (string app in ConfiguredApps)
            {
                // Each name is written as " name," so the text keeps a trailing comma before the
                // closing brace. An empty list gives "{ }".
                sb.Append(string.Format(" {0},", app));
            }
            sb.Append("}");

            // Two records are written: one to the error viewer log and one as an audit entry. The
            // audit entry does not include the application names.
            Meldanix.Logging.ErrorViewerWriter.Write(
                0,
                sb.ToString(),
                LogLevel.Error);

            AuditEntry.NewEntry<LicenseApplicationEnablerExcededApplications>(_session).Save();
        }
    }
}
