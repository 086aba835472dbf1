using Meldanix.Localization;
using Meldanix.Types;
using System;

namespace Meldanix.Core.ReportServices.ServiceErrors
{
    /// <summary>
    /// Error upon attempt to find an external database
    /// </summary>
    [Serializable]
    public class ExternalDatabaseNotFoundError : MeldanixException
    {
        /// <summary>
        /// Constructor to is used to create a standardized message given the external database ID requested and the data provider the request was on behalf of
        /// </summary>
        /// <param name="externalDatabaseID">Internal ID of the external database that couldn't be found</param>
        /// <param name="dataProviderID">Internal ID of the data provider for the query in the request</param>
        public ExternalDatabaseNotFoundError(long externalDatabaseID, long dataProviderID)
            : this(Strings.GetString("STR_RS_EXTERNAL_DATABASE_NOT_FOUND_ERR_MSG", externalDatabaseID, dataProviderID))
        {

        }

        /// <summary>
        /// Error construtor with a defined message
        /// </summary>
        /// <param name="message">The message for the error to specify the user visible reason</param>
        public ExternalDatabaseNotFoundError(string message)
            : base(message, "EXTERNAL_DB_NOT_FOUND_ERROR")
        {
        }
    }
}
