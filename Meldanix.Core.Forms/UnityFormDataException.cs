using System;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// An error in reading or writing a Unity Form's data (a template or revision that cannot be loaded, an update that is not supported).
    /// </summary>
    public class UnityFormDataException : Exception
    {
        /// <summary>Initializes an instance with the specified error message.</summary>
        /// <param name="message">The error message.</param>
        public UnityFormDataException(string message)
            : base(message)
        { }
    }
}
