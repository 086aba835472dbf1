/*
 * Records authentication outcomes for Integrations as security audit entries created against the
 * data source name. Failures also write an error-level message through ErrorViewerWriter
 * containing the identity string or the Integration's ToString text. Every method returns a LongId
 * built from 0 rather than the saved entry's id.
 */
using System;
using System.Globalization;
using Meldanix.Core.Audit;
using Meldanix.Core.Unity.Utilities;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.Unity.Integrations
{
    internal class IntegrationSecurityLog
    {
        private readonly String _dataSourceName;

        public String DataSourceName =>
            _dataSourceName;

        public IntegrationSecurityLog(String dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        public LongId LogAuthenticationSuccess(Integration integration)
        {
            var entry = AuditEntry.NewEntry<LogSecurityItem.AuthenticationSuccess>(DataSourceName);
            entry.Integration = integration;
            entry.Save();
            // Unlike IntegrationConfigLog, the saved entry's id is not passed back; callers
            // receive LongId(0) whether or not the entry has an id.
            return new LongId(0);
        }

        public LongId LogAuthenticationFailureUnknownIdentity(String identity)
        {
            var entry = AuditEntry.NewEntry<LogSecurityItem.AuthenticationFailureUnknownIdentity>(DataSourceName);
            // The raw identity string is recorded because no Integration matched it.
            entry.Identity = identity;
            entry.Save();

            var message = String.Format(
                CultureInfo.CurrentCulture,
                "Authentication failed for unknown Unity Integration: {0}",
                identity);
            ErrorViewerWriter.Write(0, message, LogLevel.Error);

            return new LongId(0);
        }

        public LongId LogAuthenticationFailureNotActivated(Integration integration)
        {
            var entry = AuditEntry.NewEntry<LogSecurityItem.AuthenticationFailureNotActivated>(DataSourceName);
            entry.Integration = integration;
            entry.Save();

            // The Integration is formatted through its ToString, giving its name and id, or only
            // the id when the name is empty.
            var message = String.Format(
                CultureInfo.CurrentCulture,
                "Authentication failed for deactivated Unity Integration: {0}",
                integration);
            ErrorViewerWriter.Write(0, message, LogLevel.Error);

            return new LongId(0);
        }
    }
}
