/*
 * A connection that starts out connected and changes only when Connect or Disconnect is called.
 * Each call sets the flag and raises StateChanged even when the flag did not change, so listeners
 * can see the same state reported twice in a row.
 */
namespace Meldanix.Services.Client.ConnectionStatus.Implementations
{
    internal class DesktopConnection : Connection
    {
        private bool isConnected = true;

        public override bool IsConnected => isConnected;

        public DesktopConnection(string connectionTypeName, int price)
            : base(connectionTypeName, price)
        {
        }

        public override string GetDetailedInfoString()
        {
            return "Desktop connection";
        }

        public void Connect()
        {
            isConnected = true;
            RaiseStateChanged(new ConnectionStateChangedEventArgs(isConnected));
        }

        public void Disconnect()
        {
            isConnected = false;
            RaiseStateChanged(new ConnectionStateChangedEventArgs(isConnected));
        }
    }
}
