using Meldanix.Types;
using System;

namespace Meldanix.Core.ReportServices.ServiceErrors
{
    /// <summary>
    /// Error thrown when a desired query engine for a report data source is not found
    /// </summary>
    [Serializable]
    public class QueryEngineNotFoundError : MeldanixException
    {
        /// <summary>
        /// Error constructor
        /// </summary>
        /// <param name="message">Exception message to describe the fault that occurred.</param>
        public QueryEngineNotFoundError(string message)
            : base(message, "QUERY_ENGINE_NOT_FOUND")
        {
        }
    }
}
