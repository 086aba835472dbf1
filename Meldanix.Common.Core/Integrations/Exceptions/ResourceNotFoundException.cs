using System;

namespace Meldanix.Common.Core.Integrations.Exceptions
{
    /// <summary>
    /// A request for a project, service or operation that does not exist.
    /// </summary>
    public class ResourceNotFoundException : Exception
    {
        public ResourceNotFoundException(string message)
            : base(message)
        {
        }
    }
}
