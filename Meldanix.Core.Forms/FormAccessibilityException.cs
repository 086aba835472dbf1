using System;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// A form template that cannot be reached by the current user: the template or revision is
    /// missing, or the template is hidden from the user.
    /// </summary>
    public class FormAccessibilityException : Exception
    {
        /// <summary>Initializes an instance for the given form template.</summary>
        /// <param name="templateID">The ID of the form template that could not be accessed.</param>
        public FormAccessibilityException(long templateID)
            : base(string.Format("The form template with ID '{0}' could not be accessed.", templateID))
        { }
    }
}
