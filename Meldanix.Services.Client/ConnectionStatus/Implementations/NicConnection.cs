using System.Linq;
using System.Net.NetworkInformation;

namespace Meldanix.Services.Client.ConnectionStatus.Implementations
{
    /// <summary>
    /// A connection over the machine's network interfaces: connected while any network is
    /// available, and raises StateChanged whenever the availability changes.
    /// </summary>
    internal class NicConnection : Connection
    {
        public override bool IsConnected => NetworkInterface.GetIsNetworkAvailable();

        public NicConnection(string connectionTypeName, int price)
            : base(connectionTypeName, price)
        {
            NetworkChange.NetworkAvailabilityChanged += (sender, e) =>
                RaiseStateChanged(new ConnectionStateChangedEventArgs(e.IsAvailable));
        }

        public override string GetDetailedInfoString()
        {
            string[] upInterfaces = NetworkInterface.GetAllNetworkInterfaces()
                .Where(o => o.OperationalStatus == OperationalStatus.Up)
                .Select(o => o.Name)
                .ToArray();
            return "Network connection: " + (upInterfaces.Length == 0 ? "no interface up" : string.Join(", ", upInterfaces));
        }
    }
}
