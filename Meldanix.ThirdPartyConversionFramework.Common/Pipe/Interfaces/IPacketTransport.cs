using System;
namespace Meldanix.ThirdPartyConversionFramework.Common.Pipe.Interfaces
{
    /// <summary>
    /// Disposable, so the owner must dispose it to release the endpoint. Each send or receive moves
    /// one whole packet.
    /// </summary>
    public interface IPacketTransport<TPacket>
        : IDisposable
    {
        /// <summary>
        /// Send a packet to the transport endpoint.
        /// </summary>
        void SendPacket(TPacket packet);

        /// <summary>
        /// Receive a packet from the transport endpoint.
        /// </summary>
        TPacket ReceivePacket();
    }
}
