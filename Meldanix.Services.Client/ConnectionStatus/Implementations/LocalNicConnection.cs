namespace Meldanix.Services.Client.ConnectionStatus.Implementations
{
    /// <summary>
    /// A connection to a server on this machine, reached through the loopback interface: always
    /// connected, whatever the state of the network.
    /// </summary>
    internal class LocalNicConnection : Connection
    {
        public override bool IsConnected => true;

        public LocalNicConnection(string connectionTypeName, int price)
            : base(connectionTypeName, price)
        {
        }

        public override string GetDetailedInfoString()
        {
            return "Local connection";
        }
    }
}
