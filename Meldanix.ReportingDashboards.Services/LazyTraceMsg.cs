using System.Runtime.CompilerServices;

namespace Meldanix.ReportingDashboards.Services
{

    /// <summary>
    /// Converts the message string format and args into the final string only when converted to a string
    /// </summary>
    public struct LazyTraceMsg
    {
        private string _message;
        private object[] _args;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">message format</param>
        /// <param name="args">args for message</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public LazyTraceMsg(string message, params object[] args)
        {
            // The args array is kept by reference; mutating it before ToString runs changes the
            // formatted result.
            _message = message;
            _args = args;
        }

        /// <summary>
        /// Converts the message format + args into final string only once and prevents future conversions
        /// </summary>
        /// <returns>formatted string</returns>
        public override string ToString()
        {
            // Null args means either no arguments were supplied or formatting already happened, so
            // the stored message is returned unchanged.
            if (_args == null)
                return _message;

            // string.Format throws FormatException if the placeholders exceed the args supplied.
            // The struct caches the result in its own fields, so copies made before this call
            // format again.
            _message = string.Format(_message, _args);
            _args = null; // release object references after one time use
            return _message;
        }


    }
}
