/*
 * Frames typed packets over a pipe stream: each packet is a 4-byte big-endian length followed by
 * that many bytes of DataContract XML. Subclasses supply the stream, the serializer and the size
 * limit. ReceivePacket reads the header and then the body, looping because Read may return fewer
 * bytes than asked. SendPacket serializes into a fixed buffer, writes header and body, then waits
 * for the other end to read everything.
 */
using Meldanix.ThirdPartyConversionFramework.Common.Pipe;
using System;
using System.IO;
using System.IO.Pipes;
using System.Runtime.Serialization;
using System.Xml;

namespace Meldanix.ThirdPartyConversionFramework.Common.Pipe.Implementation
{
    public abstract class LocalPipeBase<TPacket>
    {
        protected abstract int MaxPacketSize { get; }
        protected abstract PipeStream TransportStream { get; }
        protected abstract DataContractSerializer Serializer { get; }

        public TPacket ReceivePacket()
        {
            byte[] lengthBytes = new byte[4];
            int lenToRead = lengthBytes.Length;
            int numRead = 0;
            int bytesReadThisPass = 0;

            // A read of zero bytes while waiting for the header means the other end closed between
            // packets, so this returns default rather than throwing.
            while (lenToRead != 0 && TransportStream.IsConnected)
            {
                numRead = TransportStream.Read(lengthBytes, bytesReadThisPass, lenToRead);
                if (numRead == 0)
                    return default(TPacket);

                lenToRead -= numRead;
                bytesReadThisPass += numRead;
            }

            // Disconnecting partway through the header also ends with default instead of an
            // exception.
            if (!TransportStream.IsConnected)
                return default(TPacket);

            int length = BigEndianConverter.GetIntFromBE(lengthBytes);
            // Checked before the body buffer is allocated, so a bad header cannot force a huge
            // allocation.
            if (length > MaxPacketSize)
            {
                throw new Exception($"Packet size: {length} is greater than maximium allowed size of {MaxPacketSize} bytes");
            }
            // A header with its top bit set decodes to a negative int, for example bytes FF FF FF
            // FF give -1.
            if (length < 0)
            {
                throw new Exception($"Invalid packet size: {length} bytes");
            }

            byte[] commandBytes = new byte[length];
            lenToRead = length;
            bytesReadThisPass = 0;

            // Once a header has been read, the sender has promised the body, so a zero-byte read
            // here is an error and not a normal end.
            while (lenToRead != 0 && TransportStream.IsConnected)
            {
                numRead = TransportStream.Read(commandBytes, bytesReadThisPass, lenToRead);
                if (numRead == 0)
                {
                    // Pipe closed
                    throw new Exception("Pipe closed with after signaling command start.");
                }

                lenToRead -= numRead;
                bytesReadThisPass += numRead;
            }

            TPacket packet;

            using (var stream = new MemoryStream(commandBytes))
            using (var xmlReader = XmlReader.Create(stream, new XmlReaderSettings() { DtdProcessing = DtdProcessing.Ignore }))
            {
                // Passing true makes the serializer check that the root element's name matches the
                // type it expects before reading.
                packet = (TPacket)Serializer.ReadObject(xmlReader, true);
            }

            return packet;
        }

        public void SendPacket(TPacket packet)
        {
            // A MemoryStream over a fixed array cannot grow, so a packet whose XML is longer than
            // MaxPacketSize makes WriteObject throw instead of being sent.
            byte[] buffer = new byte[MaxPacketSize];
            int bufferLength = 0;

            using (var stream = new MemoryStream(buffer))
            {
                Serializer.WriteObject(stream, packet);
                // The buffer is larger than the data, so the stream position gives the real byte
                // count that goes into the header.
                bufferLength = (int)stream.Position;
            }

            var lenBytes = BigEndianConverter.GetBytesBE(bufferLength);
            TransportStream.Write(lenBytes, 0, 4);
            TransportStream.Write(buffer, 0, bufferLength);

            // Blocks until the other end has read all written bytes, so a return from SendPacket
            // means the packet was taken off the pipe.
            TransportStream.WaitForPipeDrain();
        }
    }
}
