/*
 * Error with the code "MISSING_REQUIRED_PARAMETERS" that carries only the caller's message.
 */
using System;
using Meldanix.Types;

namespace Meldanix.ReportingDashboards.Core.ServiceErrors
{
    [Serializable]
    public class MissingRequiredParameterError : MeldanixException
    {
        public MissingRequiredParameterError(string message) : base(message, "MISSING_REQUIRED_PARAMETERS") { }
    }
}
