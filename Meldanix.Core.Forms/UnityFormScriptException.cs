using System;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// A script error that the form's page reported while the form was rendered.
    /// </summary>
    public class UnityFormScriptException : Exception
    {
        /// <summary>Initializes an instance with the specified error message.</summary>
        /// <param name="message">The error message.</param>
        public UnityFormScriptException(string message)
            : base(message)
        { }
    }
}
