using System;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Tells the request manager whether a connection to the service is available, and when
    /// that changes.
    /// </summary>
    public interface IConnectionMonitor
    {
        bool IsConnected { get; }

        event EventHandler ConnectionStatusChanged;
    }
}
