namespace Meldanix.Core.Authentication
{
    /// <summary>
    /// A sink into which logging messages can be dumped.
    /// </summary>
    public interface ILoggingSink
    {
        /// <summary>
        /// Logs a message for the given method.
        /// </summary>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="message">Log message.</param>
        void Log(string methodName, string message);
    }
}
