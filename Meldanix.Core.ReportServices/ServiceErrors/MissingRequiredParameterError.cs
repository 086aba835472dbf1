using Meldanix.Types;
using System;

namespace Meldanix.Core.ReportServices.ServiceErrors
{
    /// <summary>
    /// Error class for when required parameters were not supplied
    /// </summary>
    [Serializable]
    public class MissingRequiredParameterError : MeldanixException
    {
        /// <summary>
        /// Error construtor with a defined message
        /// </summary>
        /// <param name="message">The message for the error to specify the user visible reason</param>
        public MissingRequiredParameterError(string message)
            : base(message, "MISSING_REQUIRED_PARAMETERS")
        {
        }
    }
}
