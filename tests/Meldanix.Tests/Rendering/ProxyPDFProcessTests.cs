/*
 * Makes a one-page PDF from a PNG through the PDF proxy, passes it to ProcessPDF with a file
 * stream in and a memory stream out, and counts the pages written to that output.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Meldanix.Rendering.ProxyObjects;
using Xunit;

namespace Meldanix.Tests.Rendering
{
    // The PDF proxy (part 088) hands the processing of a PDF to the PDF service (program 039).
    [Collection("Logging")]
    public class ProxyPDFProcessTests
    {
        public ProxyPDFProcessTests()
        {
            IsolatedImageProcessTests.UseCurrentLogger();
        }

        [Fact]
        public void AProcessedPDFIsWrittenToTheCallersStream()
        {
            string image = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            using (var bmp = new Bitmap(60, 30))
            {
                // The bitmap is saved blank; only its single page matters.
                bmp.Save(image, ImageFormat.Png);
            }

            using (var pdf = new ProxyPDF())
            {
                string made = pdf.CreatePDF(new List<string> { image });
                var output = new MemoryStream();
                using (var stream = File.OpenRead(made))
                {
                    // Both optional arguments are null, and the call must return true.
                    Assert.True(pdf.ProcessPDF(stream, output, null, null));
                }
                // Writing left the output stream at its end, so it is rewound before the page
                // count is read.
                output.Position = 0;
                Assert.Equal(1, pdf.GetPageCount(output));
                File.Delete(made);
            }
            File.Delete(image);
        }
    }
}
