using System;
using System.IO;

using Meldanix.Drawing;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// One page image of the image viewer: its bytes, readable from Stream, and what the viewer
    /// asks about it (PageInfo). Resizing and thumbnails give new page images, written as PNG for
    /// bitonal and gray pages or when PNG is asked for, else as JPEG.
    /// </summary>
    internal sealed class PageImage : IDisposable
    {
        private const string PngContentType = "image/png";
        private const string JpegContentType = "image/jpeg";

        internal PageImage(byte[] image)
        {
            using (IImage iImage = Image.FromMemory(image))
            {
                PageInfo = ReadInfo(iImage, iImage.GetInfo().Header.BitCount <= 8 ? PngContentType : JpegContentType);
            }
            _image = image;
            Stream = new MemoryStream(image, false);
        }

        private PageImage(byte[] image, PageImageInfo pageInfo)
        {
            _image = image;
            PageInfo = pageInfo;
            Stream = new MemoryStream(image, false);
        }

        private readonly byte[] _image;

        internal PageImageInfo PageInfo { get; private set; }

        internal Stream Stream { get; private set; }

        /// <summary>A page image that fits in the given size, keeping the page's proportions.</summary>
        internal PageImage GetThumbnail(long width, long height)
        {
            using (IImage iImage = Image.FromMemory(_image))
            {
                iImage.CreateThumbnail(width, height);
                return Save(iImage, PageInfo.ContentType == PngContentType);
            }
        }

        /// <summary>
        /// The page scaled by the factor (1 is the page's own size); a bitonal page is scaled to
        /// gray when asked, and the colours are inverted when asked.
        /// </summary>
        internal PageImage Resize(decimal scale, bool scaleToGray, bool inverted, bool usePNG)
        {
            using (IImage iImage = Image.FromMemory(_image))
            {
                long width = Math.Max(1L, (long)Math.Round(PageInfo.ActualWidth * scale));
                long height = Math.Max(1L, (long)Math.Round(PageInfo.ActualHeight * scale));
                if (scaleToGray && PageInfo.BitsPerPixel == 1)
                {
                    iImage.ResizeToGray(width, height);
                }
                else
                {
                    iImage.Resize(width, height);
                }
                if (inverted)
                {
                    iImage.Invert();
                }
                return Save(iImage, usePNG || PageInfo.ContentType == PngContentType);
            }
        }

        public void Dispose()
        {
            Stream.Dispose();
        }

        private PageImage Save(IImage iImage, bool png)
        {
            ImageSaveProps props = new ImageSaveProps();
            props.FileType = png ? ImageFileType.PNG : ImageFileType.JPG;
            PageImageInfo info = ReadInfo(iImage, png ? PngContentType : JpegContentType);
            info.QualityReduced = info.QualityReduced || PageInfo.QualityReduced;
            return new PageImage(iImage.SaveToMemory(props), info);
        }

        private static PageImageInfo ReadInfo(IImage iImage, string contentType)
        {
            BITMAPINFOHEADER header = iImage.GetInfo().Header;
            return new PageImageInfo
            {
                ActualWidth = header.Width,
                ActualHeight = Math.Abs(header.Height),
                BitsPerPixel = header.BitCount,
                // Pixels per metre to dots per inch.
                Dpi = (long)Math.Round(header.XPelsPerMeter * 0.0254),
                ContentType = contentType,
                QualityReduced = iImage.QualityReduced
            };
        }
    }
}
