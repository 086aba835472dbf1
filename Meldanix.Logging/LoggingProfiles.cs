namespace Meldanix.Logging
{ 
    /// <summary>
    /// Commonly used profile names.
    /// </summary>
    public static class LoggingProfiles
    {
        /// <summary>
        /// The default profile.
        /// </summary>
        public const string UNDEFINED = "undefined";

        /// <summary>
        /// Used internally when the logging framework is logging about itself.
        /// </summary>
        public const string LOGGING = "logging";

        /// <summary>
        /// Used when the logging framework logs web requests. Logged at a debug level.  This profile is not logged by default.
        /// Turning it on can be used to turn on logging of the web requests through log5 logger.
        /// </summary>
        public const string REQUEST_LOGGING = "request.logging";

        /// <summary>
        /// Profile used for calls to the .NET Framework Write method in the System.Diagnostics.Trace class
        /// </summary>
        public const string SYSTEM_TRACE = "system.trace";
    }
}
