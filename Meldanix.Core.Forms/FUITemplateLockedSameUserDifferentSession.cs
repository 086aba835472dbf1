using System;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// The form template to update is locked by the current user from another session.
    /// </summary>
    public class FUITemplateLockedSameUserDifferentSession : Exception
    {
        /// <summary>Initializes an instance with the specified error message.</summary>
        /// <param name="message">The error message.</param>
        public FUITemplateLockedSameUserDifferentSession(string message)
            : base(message)
        { }
    }
}
