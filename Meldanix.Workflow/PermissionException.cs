using System;

using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow
{
    /// <summary>
    /// Exception that is thrown when a user does not have access to the requested resource.
    /// </summary>
    /// <since>13.0</since>
    public class PermissionException : Exception
    {
        /// <summary>
        /// Creates a new Permission exception with the specified message.
        /// </summary>
        /// <param name="message">Message the user sees.</param>
        public PermissionException(string message)
            : base(message)
        {
            // The message is not checked, so it may be null or empty.
            Guard.DoNotVerify(message);
        }
    }
}
