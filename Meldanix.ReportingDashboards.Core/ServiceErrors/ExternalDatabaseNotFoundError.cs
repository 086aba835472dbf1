/*
 * Error raised when an external database can't be found, with the code
 * "EXTERNAL_DB_NOT_FOUND_ERROR"; the first constructor builds a localized message from the
 * database and data provider IDs and then defers to the message-only one.
 */
using System;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.Types;

namespace Meldanix.ReportingDashboards.Core.ServiceErrors
{
    [Serializable]
    public class ExternalDatabaseNotFoundError : MeldanixException
    {
        public ExternalDatabaseNotFoundError(ICoreAbsStrings coreAbsStrings, long externalDatabaseID, long dataProviderID)
            : this(coreAbsStrings.GetString("STR_RS_EXTERNAL_DATABASE_NOT_FOUND_ERR_MSG", externalDatabaseID, dataProviderID))
        {
        }

        public ExternalDatabaseNotFoundError(string message) : base(message, "EXTERNAL_DB_NOT_FOUND_ERROR") {}
    }
}
