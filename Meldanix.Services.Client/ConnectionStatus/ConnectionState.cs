namespace Meldanix.Services.Client.ConnectionStatus
{
    /// <summary>
    /// The state a service monitor reports for its connection; a monitor starts Disconnected.
    /// </summary>
    public enum ConnectionState
    {
        Disconnected,
        Initializing,
        Connected,
    }
}
