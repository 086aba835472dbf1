using System;

namespace Meldanix.Drawing
{
    /// <summary>
    ///  Wrapper exception class for the win32/gdi exceptions.
    /// </summary>
    /// <remarks>
    /// ErrorCode: GDI_ERROR
    /// </remarks>
    public class GDIException : System.Exception
    {
        /// <summary>
        /// The code shown never reads this constant. It mirrors the error code named in the class
        /// remarks.
        /// </summary>
        private const String _errorCode = "GDI_ERROR";

        /// <summary>
        /// Initializes a new instance of the <see cref="GDIException"/> class with a specified error message.
        /// </summary>
        /// <param name="msg">The error message that explains the reason for the exception.</param>
        public GDIException(String msg)
            : base(msg) { }
    }

}
