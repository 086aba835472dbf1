namespace Meldanix.Diagnostics
{
    /// <summary>
    /// Provides logging features applicable to server-side (rather than client-side) scenarios.
    /// </summary>
    public interface IServerDiagnosticsLogger : IDiagnosticsLogger
    {
        /// <summary>
        /// Gets the IP Address of the client WebBrowser that has called the webservice
        /// </summary>
        /// <returns>A string containing the remote user's IP Address.</returns>
        string GetCallerIPAddress();
    }
}
