namespace Meldanix.Services.Client.ConnectionStatus
{
    /// <summary>
    /// The state a ServiceMonitor reports for its connection.
    /// </summary>
    public enum ConnectionState
    {
        Disconnected,
        Initializing,
        Connected
    }
}
