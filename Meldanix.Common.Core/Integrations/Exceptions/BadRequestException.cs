using System;

namespace Meldanix.Common.Core.Integrations.Exceptions
{
    /// <summary>
    /// A request the service cannot carry out as sent.
    /// </summary>
    public class BadRequestException : Exception
    {
        public BadRequestException(string message)
            : base(message)
        {
        }
    }
}
