using System;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// The form template to update could not be locked.
    /// </summary>
    public class FUITemplateLockedGeneric : Exception
    {
        /// <summary>Initializes an instance with the specified error message.</summary>
        /// <param name="message">The error message.</param>
        public FUITemplateLockedGeneric(string message)
            : base(message)
        { }
    }
}
