namespace Meldanix.Core.Configuration
{
    /// <summary>
    /// Defines the logging stream names used by this library.
    /// </summary>
    public static class LoggingStreamName
    {
        // Static stream names are defined here.
        public const string Config          = "configuration";
    }
}
