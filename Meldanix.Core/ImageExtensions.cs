/*
 * Saves an image into a new PageData, either through a temporary backing file or in memory, then
 * copies the image's current and original size, bit depth and quality-reduced flag onto the page's
 * image properties.
 */
using Meldanix.Common;
using Meldanix.Drawing;

namespace Meldanix.Core
{
    public static class ImageExtensions
    {
        public static PageData SaveToPageData(this IImage image, ImageFileType fileType, string extension, bool useFileStream = false, bool callerOwnsDisposal = false)
        {
            PageData pageData = null;
            // JPEGTIFFSystemSetting is always turned off, while file type and disposal ownership
            // come straight from the arguments.
            ImageSaveProps props = new ImageSaveProps
            {
                FileType = fileType,
                JPEGTIFFSystemSetting = false,
                CallerOwnsDisposal = callerOwnsDisposal
            };

            if (useFileStream)
            {
                // The temp name built from the extension serves as the save target and is then
                // recorded as the page's BackingFile.
                string backingFile = TempFileStorage.GetFullTempFileName(extension);
                props.FileName = backingFile;
                pageData = new PageData(image.SaveToFileStream(props), extension);
                pageData.GeneralProperties.BackingFile = backingFile;
            }
            else
            {
                pageData = new PageData(image.SaveToMemoryStream(props), extension);
            }

            // Bits-per-pixel values are cast to int for the page properties.
            pageData.ImageProperties.CurrentBitDepth = (int)image.CurrentBitsPerPixel;
            pageData.ImageProperties.ImageHeight = image.CurrentSize.Height;
            pageData.ImageProperties.ImageWidth = image.CurrentSize.Width;
            pageData.ImageProperties.OriginalBitDepth = (int)image.OriginalBitsPerPixel;
            pageData.ImageProperties.OriginalHeight = image.OriginalSize.Height;
            pageData.ImageProperties.OriginalWidth = image.OriginalSize.Width;
            pageData.ImageProperties.IsQualityReduced = image.QualityReduced;

            return pageData;
        }
    }
}
