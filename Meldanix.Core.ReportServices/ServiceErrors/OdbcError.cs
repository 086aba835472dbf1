using Meldanix.Localization;
using Meldanix.Types;
using System;

namespace Meldanix.Core.ReportServices.ServiceErrors
{
    /// <summary>
    /// Error raised when an ODBC error occurs while executing a data provider
    /// </summary>
    [Serializable]
    public class OdbcError : MeldanixException
    {
        /// <summary>
        /// Constructor is used to create a standardized message given the odbc error message and the data provider attempting execution
        /// </summary>
        /// <param name="message">The ODBC error message</param>
        /// <param name="dataProviderID">The data provider that was being executed when the error was raised</param>
        public OdbcError(string message, long dataProviderID)
            : base(Strings.GetString("STR_RS_ODBC_ERROR_OCCURRED", message, dataProviderID), "ODBC_ERROR")
        {

        }
    }
}
