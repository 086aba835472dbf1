/*
 * Error wrapping an ODBC failure, with the code "ODBC_ERROR", whose localized message combines the
 * original message text and the data provider ID.
 */
using System;
using Meldanix.Types;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;

namespace Meldanix.ReportingDashboards.Core.ServiceErrors
{
    [Serializable]
    public class OdbcError: MeldanixException
    {
        public OdbcError(ICoreAbsStrings coreAbsStrings, string message, long dataProviderID)
            : base(coreAbsStrings.GetString("STR_RS_ODBC_ERROR_OCCURRED", message, dataProviderID), "ODBC_ERROR") { }
    }
}
