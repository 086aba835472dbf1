using System;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// The form template to update is already locked by the current user in this session.
    /// </summary>
    public class FUITemplateLockedSameUserSameSession : Exception
    {
        /// <summary>Initializes an instance with the specified error message.</summary>
        /// <param name="message">The error message.</param>
        public FUITemplateLockedSameUserSameSession(string message)
            : base(message)
        { }
    }
}
