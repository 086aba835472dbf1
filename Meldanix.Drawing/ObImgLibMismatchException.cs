using System;

namespace Meldanix.Drawing
{
    /// <summary>
    /// The exception that is thrown when the version of the RMLib is incompatible with the wrapper library.
    /// </summary>
    /// <remarks>
    ///  ErrorCode: OBIMGLIB_MISMATCH
    /// </remarks>
    public class ObImgLibMismatchException : System.Exception
    {
        /// <summary>
        /// The message text is fixed. Both constructors use it, and only the inner exception
        /// differs.
        /// </summary>
        private const String _msg = "ObImgLib mismatch: CM version needed";
        /// <summary>
        /// The code shown never reads this constant. It mirrors the remarks.
        /// </summary>
        private const String _ecode = "OBIMGLIB_MISMATCH";

        /// <summary>
        /// Initializes a new instance of the ObImgLibMismatchException class.
        /// </summary>
        public ObImgLibMismatchException()
            : base(_msg) { }

        /// <summary>
        /// Initializes a new instance of the ObImgLibMismatchException class with a specified inner exception.
        /// </summary>
        /// <param name="e">The inner exception</param>
        public ObImgLibMismatchException(Exception e)
            : base(_msg, e) { }
    }
}
