/*
 * Builds platter retrieval's non-public range streams by reflection and checks that seeks and
 * reads stay within one document of 50 bytes at offset 100. SubRangeReadStream wraps the whole
 * 200-byte file, while SuperRangeReadStream gets a 100-byte host starting at byte 100 and must
 * stop at byte 150.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Meldanix.PlatterManagement.Core;
using Xunit;

namespace Meldanix.Tests.Infrastructure
{
    /// <summary>
    /// The streams that platter retrieval hands out for one document inside a shared file: here
    /// bytes 100 to 149 of a file whose byte n holds the value n.
    /// </summary>
    public class RangeReadStreamTests
    {
        private static readonly Assembly Core = typeof(Production).Assembly;

        /// <summary>
        /// Creates a stream type by its name in the Streams namespace through a non-public
        /// constructor. args must match that constructor's parameters in order.
        /// </summary>
        private static Stream Create(string name, params object[] args)
        {
            Type type = Core.GetType("Meldanix.PlatterManagement.Core.Streams." + name);
            return (Stream)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic, null, args, null);
        }

        /// <summary>
        /// Bytes(a, b) holds the values a to b-1. For example, Bytes(0, 200) has 149 at index 149.
        /// </summary>
        private static MemoryStream Bytes(int from, int to) => new MemoryStream(Enumerable.Range(from, to - from).Select(i => (byte)i).ToArray());

        [Fact]
        public void TheDocumentWindowSeeksAndReadsAsyncWithinTheDocument()
        {
            var buffer = new byte[20];
            using (Stream doc = Create("SubRangeReadStream", Bytes(0, 200), 100L, 50L, null))
            {
                // Position 40 in the document is file byte 140. Only 10 bytes remain before 150,
                // so the 20-byte read returns 10, and the last of them is 149.
                Assert.Equal(40, doc.Seek(40, SeekOrigin.Begin));
                Assert.Equal(10, doc.EndRead(doc.BeginRead(buffer, 0, 20, null, null)));
                Assert.Equal(149, buffer[9]);
                // At the document's end a read returns 0 instead of continuing into byte 150.
                Assert.Equal(0, doc.Read(buffer, 0, 20));
            }
        }

        [Fact]
        public void TheFullFileViewOfAHostLongerThanTheDocumentStopsAtTheDocumentsEnd()
        {
            var buffer = new byte[60];
            object atData = Enum.ToObject(Core.GetType("Meldanix.PlatterManagement.Core.Streams.SuperRangeReadStream+InitialOffset"), 1);
            using (Stream doc = Create("SuperRangeReadStream", 100L, 50L, Bytes(100, 200), atData))
            {
                // Asking for 60 bytes gives the document's 50, and the host's remaining bytes stay
                // hidden.
                Assert.Equal(50, doc.Read(buffer, 0, 60));
                // Positions in this stream are file offsets, so 140 leaves 10 bytes. The read
                // returns those 10, and Position stops at 150.
                doc.Seek(140, SeekOrigin.Begin);
                Assert.Equal(10, doc.EndRead(doc.BeginRead(buffer, 0, 20, null, null)));
                Assert.Equal(150, doc.Position);
            }
        }
    }
}
