/*
 * Drives one ImageManager per test instance through DoImageCommand. send fills an ImageProperties
 * with a command and key, runs it and returns the same object with its outputs. Images are kept
 * under Guid keys: load writes a PNG to a temp file and loads it, later commands name that key,
 * and a copy gets a key of its own. Errors are read from Response.Error and Response.Exception.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Meldanix.Rendering.Common;
using Meldanix.Rendering.ImageService;
using Xunit;

// The service logs its errors through the one static Logger that the logging tests configure:
// the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Meldanix.Tests.Rendering
{
    // The image rendering service's commands (program 023), as its pipe handler runs them.
    public class ImageServiceTests
    {
        private readonly ImageManager _manager = new ImageManager();

        /// <summary>
        /// fill runs before the command, so it sets the inputs; the same object then carries the
        /// outputs and response back.
        /// </summary>
        private ImageProperties send(Command command, Guid key, Action<ImageProperties> fill = null)
        {
            var props = new ImageProperties { ImageCommand = command, Key = key };
            fill?.Invoke(props);
            _manager.DoImageCommand(props);
            return props;
        }

        // A 40x20 white PNG with a black top-left pixel, loaded under a new key.
        private Guid load(out string file)
        {
            string path = file = Path.GetTempFileName();
            using (var bmp = new Bitmap(40, 20))
            {
                using (var g = Graphics.FromImage(bmp)) g.Clear(Color.White);
                bmp.SetPixel(0, 0, Color.Black);
                bmp.Save(path, ImageFormat.Png);
            }
            var key = Guid.NewGuid();
            Assert.Equal(new Size(40, 20), send(Command.Load, key, p => p.File = path).Size);
            return key;
        }

        [Fact]
        public void LoadedImageIsTransformedSavedAndDisposedByKey()
        {
            Guid key = load(out string input);
            Assert.False(File.Exists(input)); // the service owns the file it was handed

            // A Rotation of 9000 turns the 40x20 image a quarter turn, to 20x40.
            Assert.Equal(new Size(20, 40), send(Command.Rotate, key, p => p.Rotation = 9000).ImageInformation.CurrentSize);
            string output = Path.GetTempFileName();
            var saved = send(Command.SaveToFile, key, p => { p.File = output; p.ImageFileType = Meldanix.Drawing.ImageFileType.PNG; });
            Assert.False(saved.Response.Error, saved.Response.Exception);
            using (var bmp = new Bitmap(output))
            {
                Assert.Equal(new Size(20, 40), bmp.Size);
                Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(19, 0).ToArgb()); // the black corner, turned a quarter clockwise
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(0, 0).ToArgb());
            }
            File.Delete(output);

            // After Dispose the key is unknown, so the FlipY below answers with an error instead
            // of an image.
            Assert.False(send(Command.Dispose, key).Response.Error);
            var gone = send(Command.FlipY, key);
            Assert.True(gone.Response.Error);
            Assert.Equal("Image not found.", gone.Response.Exception);
        }

        [Fact]
        public void CopyIsCroppedAndMergedBackOntoTheOriginal()
        {
            Guid key = load(out _);
            var copy = send(Command.CreateCopy, key);
            Assert.NotEqual(key, copy.Key);

            // Crops the copy to 5x5 from its top-left corner, and the size query then reports the
            // cropped size.
            send(Command.SetCropRectangle, copy.Key, p => p.CropRectangle = new CropRectangle(0, 0, 5, 5));
            Assert.Equal(new Size(5, 5), send(Command.GetCurrentImageSize, copy.Key).Size);
            // The 5x5 copy placed at (35, 15) ends exactly at the original's bottom-right corner,
            // since 35+5=40 and 15+5=20, so the original keeps its 40x20 size.
            var merged = send(Command.MergeImage, key, p => { p.ParameterImageKey = copy.Key; p.ImageOperation = Meldanix.Drawing.ImageOperation.Copy; p.XPos = 35; p.YPos = 15; });
            Assert.False(merged.Response.Error, merged.Response.Exception);
            Assert.Equal(new Size(40, 20), merged.ImageInformation.CurrentSize);
        }

        [Fact]
        public void LoadOfAFileThatIsNoImageAnswersWithAnError()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "not an image");

            // Text written to a temp file is loaded under a new key and answers with Error set.
            Assert.True(send(Command.Load, Guid.NewGuid(), p => p.File = path).Response.Error);
        }
    }
}
