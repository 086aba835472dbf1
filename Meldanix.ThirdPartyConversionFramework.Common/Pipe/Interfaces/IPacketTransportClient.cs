using System;
namespace Meldanix.ThirdPartyConversionFramework.Common.Pipe.Interfaces
{
    /// <summary>
    /// Check the bool result before sending, since it signals whether a connection was made.
    /// </summary>
    public interface IPacketTransportClient<TPacket>
        : IPacketTransport<TPacket>
    {
        /// <summary>
        /// Initiate a connection to the pipe provider.
        /// </summary>
        bool Connect(TimeSpan timeout);
    }
}
