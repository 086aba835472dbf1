using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Meldanix.Drawing;
using Meldanix.Rendering.ProxyObjects;
using Xunit;

namespace Meldanix.Tests.Rendering
{
    // The image proxy (part 088) starts the image service (program 023) through the process
    // isolation manager and sends it each command over a named pipe.
    [Collection("Logging")]
    public class IsolatedImageProcessTests
    {
        public IsolatedImageProcessTests()
        {
            UseCurrentLogger();
            // The proxy hands files over under ONBASETEMP or TEMP, which the server's start command sets.
            if (System.Environment.GetEnvironmentVariable("TEMP") == null)
            {
                System.Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath());
            }
        }

        /// <summary>
        /// The pipes' logger keeps the static logger it first read; the tests of this collection
        /// that close the static logger leave it disposed, so each class hands the pipes the
        /// current one.
        /// </summary>
        internal static void UseCurrentLogger()
        {
            typeof(NamedPipeCore.NamedPipeLogger).GetField("_loggy", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, Meldanix.Logging.Logger.ILogger);
        }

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

        [Fact]
        public void ProxyImageTurnedGrayAndResizedComesBackWithItsSizeAndPixels()
        {
            var png = new MemoryStream();
            using (var bmp = new Bitmap(40, 20))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.FillRectangle(Brushes.Red, 0, 0, 20, 20);
                    g.FillRectangle(Brushes.Blue, 20, 0, 20, 20);
                }
                bmp.Save(png, ImageFormat.Png);
            }
            png.Position = 0;

            using (var image = ProxyImage.FromStream(png, 0, 0, false, null))
            {
                image.ColorGray();
                image.Resize(20, 10);
                using (var saved = image.SaveToMemoryStream(new ImageSaveProps { FileType = ImageFileType.PNG }))
                using (var bmp = new Bitmap(saved))
                {
                    Assert.Equal(new Size(20, 10), bmp.Size);
                    // Gray is 0.299 R + 0.587 G + 0.114 B.
                    Assert.Equal(Color.FromArgb(76, 76, 76).ToArgb(), bmp.GetPixel(2, 5).ToArgb());
                    Assert.Equal(Color.FromArgb(29, 29, 29).ToArgb(), bmp.GetPixel(17, 5).ToArgb());
                }
            }
        }
    }
}
