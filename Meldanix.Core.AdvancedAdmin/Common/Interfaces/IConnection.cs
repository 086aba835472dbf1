/*
 * A connection opened with Connect and closed with Disconnect, exposing its settings, its session
 * and whether it is open.
 */
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;

namespace Meldanix.Core.AdvancedAdmin.Common.Interfaces
{
    public interface IConnection
    {
        ConnectionType ConnectionType { get; }
        IConnectionProps ConnectionProps { get; }
        ISession Session { get; }
        string SessionGUID { get; }
        bool IsConnected { get; }

        void Connect();
        void Disconnect();
    }
}
