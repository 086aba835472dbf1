using System;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// An <see cref="ISessionEventDelegator"/> represents an object that delegates
    /// Session events to any number of <see cref="ISessionSubscriber"/>s.
    /// </summary>
    public interface ISessionEventDelegator : IDisposable
    {
        /// <summary>
        /// Raised when the session is disconnected.
        /// </summary>
        event EventHandler<SessionDisconnectedEventArgs> SessionDisconnected;
    }
}
