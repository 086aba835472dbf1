using System;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// The form template to update is locked by another user.
    /// </summary>
    public class FUITemplateLockedOtherUserFailed : Exception
    {
        /// <summary>Initializes an instance with the specified error message.</summary>
        /// <param name="message">The error message.</param>
        public FUITemplateLockedOtherUserFailed(string message)
            : base(message)
        { }
    }
}
