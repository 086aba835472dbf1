using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Meldanix.Rendering.ProxyObjects;
using Xunit;

namespace Meldanix.Tests.Rendering
{
    // The image proxy (part 088) starts the image service (program 023) through the process
    // isolation manager and sends it each command over a named pipe.
    public class IsolatedImageProcessTests
    {
        [Fact]
        public void ProxyImageIsLoadedAndRotatedInTheImageServiceProcess()
        {
            var png = new MemoryStream();
            using (var bmp = new Bitmap(40, 20))
            {
                bmp.Save(png, ImageFormat.Png);
            }
            png.Position = 0;

            using (var image = ProxyImage.FromStream(png, 0, 0, false, null))
            {
                Assert.Equal(new Size(40, 20), image.CurrentSize);
                image.Rotate(9000);
                Assert.Equal(new Size(20, 40), image.CurrentSize);
            }
        }
    }
}
