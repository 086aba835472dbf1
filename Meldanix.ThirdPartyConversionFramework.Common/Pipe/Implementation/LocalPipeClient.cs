using System;
using System.IO.Pipes;
using System.Runtime.Serialization;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using Meldanix.ThirdPartyConversionFramework.Common.Pipe.Interfaces;
using Meldanix.ThirdPartyConversionFramework.Common.MessageProtocol;

namespace Meldanix.ThirdPartyConversionFramework.Common.Pipe.Implementation
{
    /// <summary>
    /// Provides a local pipe-based implementation of the <see cref="IPacketTransportClient{TPacket}"/>
    /// interface for <see cref="TPCFMessage"/> packets.
    /// </summary>
    public class LocalPipeClient<TPacket> : LocalPipeBase<TPacket>, IPacketTransportClient<TPacket>
    {
        private NamedPipeClientStream _clientStream;
        private IF3WorkerSettings _settings;
        /// <summary>
        /// Each instance gets its own serializer, limited to the known types from
        /// RestrictedSerializerFactory.
        /// </summary>
        private DataContractSerializer _serializer = RestrictedSerializerFactory.GetRestrictedSerializer<TPacket>();

        public LocalPipeClient(string pipeName, IF3WorkerSettings settings)
        {
            // The server name "." limits the connection to a pipe on the local machine.
            _clientStream = new NamedPipeClientStream(
                serverName: ".",
                pipeName: pipeName,
                direction: PipeDirection.InOut,
                options: PipeOptions.Asynchronous
                );
            _settings = settings;
        }

        protected override PipeStream TransportStream => _clientStream;
        protected override DataContractSerializer Serializer => _serializer;
        protected override int MaxPacketSize => _settings.MaxPacketSize;

        /// <summary>
        /// Attempts to connect to pipe server for a limited amount of time before giving up.
        /// </summary>
        /// <param name="timeout">Amount of time to wait</param>
        /// <returns>true on success, false on failure or cancellation</returns>
        public bool Connect(TimeSpan timeout)
        {
            try
            {
                // Fractional milliseconds are dropped, so 300 seconds becomes 300000. The value
                // must fit in an int. A negative value other than -1 makes Connect throw, which is
                // reported as false.
                _clientStream.Connect((int)timeout.TotalMilliseconds);
            }
            catch (Exception)
            {
                // A timeout, a bad timeout value or any other failure leaves the stream
                // unconnected and returns false.
                return false;
            }

            return true;
        }

        public void Dispose()
        {
            _clientStream.Dispose();
        }
    }
}
