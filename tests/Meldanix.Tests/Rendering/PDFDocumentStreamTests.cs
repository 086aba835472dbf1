using System.IO;
using System.IO.Compression;
using Meldanix.PDF;
using Xunit;

namespace Meldanix.Tests.Rendering
{
    /// <summary>
    /// Part 070's PDF document opened from a caller's stream that it leaves open.
    /// </summary>
    public class PDFDocumentStreamTests
    {
        [Fact]
        public void ADocumentOpensFromAStreamThatCannotSeek()
        {
            var pdf = new MemoryStream();
            var source = new Datalogics.PDFL.Document();
            source.CreatePage(-1, new Datalogics.PDFL.Rect(0, 0, 612, 792));
            source.Save(Datalogics.PDFL.SaveFlags.Full, pdf);

            // A decompressing stream reads forward only, as a network stream does.
            var packed = new MemoryStream();
            using (var zip = new GZipStream(packed, CompressionMode.Compress, true))
            {
                pdf.WriteTo(zip);
            }
            packed.Position = 0;
            using (var input = new GZipStream(packed, CompressionMode.Decompress))
            using (var document = new PDFDocument(input, true))
            {
                Assert.Equal(1, document.PageCount);
            }
        }
    }
}
