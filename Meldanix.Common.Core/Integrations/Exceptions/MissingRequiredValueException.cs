using System;

namespace Meldanix.Common.Core.Integrations.Exceptions
{
    /// <summary>
    /// A request that lacks a value the operation needs.
    /// </summary>
    public class MissingRequiredValueException : Exception
    {
        public MissingRequiredValueException(string message)
            : base(message)
        {
        }
    }
}
