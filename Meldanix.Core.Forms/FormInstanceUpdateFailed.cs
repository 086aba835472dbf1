using System;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// A form instance update that failed; the message is the localized one shown to the user.
    /// </summary>
    public class FormInstanceUpdateFailed : Exception
    {
        /// <summary>Initializes an instance with the specified error message.</summary>
        /// <param name="message">The error message.</param>
        public FormInstanceUpdateFailed(string message)
            : base(message)
        { }
    }
}
