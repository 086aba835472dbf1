/*
 * Server end of a local named pipe that carries serialized packets between processes. The
 * constructor creates the pipe, and Accept blocks until one client connects. Reading and writing
 * are handled by the base class, which uses the stream, restricted serializer and packet size
 * limit exposed here. Dispose closes the pipe.
 */
using System;
using System.IO.Pipes;
using System.Threading;
using System.Runtime.Serialization;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using Meldanix.ThirdPartyConversionFramework.Common.Pipe.Interfaces;
using Meldanix.ThirdPartyConversionFramework.Common.MessageProtocol;

namespace Meldanix.ThirdPartyConversionFramework.Common.Pipe.Implementation
{
    /// <summary>
    /// Provides a local pipe-based implementation of the <see cref="IPacketTransportServer{TPacket}"/> interface for
    /// <see cref="TPCFMessage"/> packets.
    /// </summary>
    public class LocalPipeServer<TPacket> : LocalPipeBase<TPacket>, IPacketTransportServer<TPacket>
    {
        private NamedPipeServerStream _serverStream;
        private IF3WorkerSettings _settings;
        /// <summary>
        /// Built once per instance by the restricted serializer factory, so only types known to
        /// that factory can be read from or written to this pipe.
        /// </summary>
        private DataContractSerializer _serializer = RestrictedSerializerFactory.GetRestrictedSerializer<TPacket>();

        public LocalPipeServer(string pipeName, IF3WorkerSettings settings)
        {
            // Allows only one server instance per pipe name, so creating a second server with the
            // same name fails while this one exists.
            _serverStream = new NamedPipeServerStream(
                pipeName: pipeName,
                direction: PipeDirection.InOut,
                maxNumberOfServerInstances: 1,
                transmissionMode: PipeTransmissionMode.Byte,
                options: PipeOptions.Asynchronous
                );
            _settings = settings;
        }

        protected override PipeStream TransportStream => _serverStream;
        protected override DataContractSerializer Serializer => _serializer;
        protected override int MaxPacketSize => _settings.MaxPacketSize;

        /// <summary>
        /// Blocking call that will not return until a connection occurs or the wait is cancelled.
        /// </summary>
        /// <returns>true when connected, false if cancelled</returns>
        public bool Accept(CancellationToken token)
        {
            try
            {
                // Waits synchronously on the asynchronous call. A cancelled token or a pipe error
                // surfaces as an AggregateException, and the catch below turns it into false.
                _serverStream.WaitForConnectionAsync(token).Wait();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public void Dispose()
        {
            _serverStream.Dispose();
        }

        internal static void Cancel()
        {
        }
    }
}
