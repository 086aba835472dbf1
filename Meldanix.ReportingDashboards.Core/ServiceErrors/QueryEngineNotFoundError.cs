/*
 * Error with the code "QUERY_ENGINE_NOT_FOUND" that carries only the caller's message.
 */
using System;
using Meldanix.Types;

namespace Meldanix.ReportingDashboards.Core.ServiceErrors
{
        [Serializable]
        public class QueryEngineNotFoundError : MeldanixException
        {
            public QueryEngineNotFoundError(string message) : base(message, "QUERY_ENGINE_NOT_FOUND") {}
        }
}
