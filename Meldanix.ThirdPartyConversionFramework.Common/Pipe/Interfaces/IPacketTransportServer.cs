using System.Threading;
namespace Meldanix.ThirdPartyConversionFramework.Common.Pipe.Interfaces
{
    /// <summary>
    /// Accept ends by token cancellation, unlike the client's Connect, which takes a timeout.
    /// </summary>
    public interface IPacketTransportServer<TPacket>
        : IPacketTransport<TPacket>
    {
        /// <summary>
        /// Await a connection to be established from the pipe client.
        /// </summary>
        bool Accept(CancellationToken token);
    }
}
