/*
 * Helpers around System.Drawing used by the imaging code: saving any image as TIFF through
 * GdiImageEncoder, mapping formats to MIME types, picking installed GDI+ encoders by MIME type,
 * choosing TIFF compression from the pixel format, judging JPEG suitability, and swapping an array
 * slot while disposing the old value. The encoder lookups feed GdiImageEncoder and
 * GdiMultiImageEncoder, and DetermineCompression sets the compression parameter both of them pass
 * to Image.Save.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Meldanix.ServiceModel;

namespace Meldanix.Scanning.Imaging
{
    public static class DrawingExtensions
    {
        /// <summary>
        /// Saves a bitmap as a TIFF.
        /// </summary>
        /// <param name="image">The bitmap to save.</param>
        /// <param name="target">The output stream.</param>
        public static void SaveAsTiff(this Image image, Stream target)
        {
            if (image == null)
                throw new ArgumentNullException(nameof(image));
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            
            // The chooser ignores the image and always returns the TIFF encoder, so the output is
            // TIFF whatever the input format; quality is fixed at 100 and the returned
            // ImageEncoderResult is discarded.
            var encoder = new GdiImageEncoder(GetCodecForTiff);
            encoder.Put(image, target, new Percent(100.0));
        }

        /// <summary>
        /// Retrieves a string containing the MIME type of a given image format.
        /// </summary>
        /// <param name="format"></param>
        public static string ToMimeType(this ImageFormat format)
        {
            RContract.RequiresNotNull(format, nameof(format));
            
            // Get an array of all decoders, then check each decoder to see if its Guid 
            // matches the specified format.
            var codecs = ImageCodecInfo.GetImageDecoders();
            // Matching is on the format's Guid against the decoder list, while GetCodecForType
            // searches the encoder list; a format with no installed decoder yields
            // "image/unknown".
            var codec = codecs.FirstOrDefault(c => c.FormatID == format.Guid);
        
            return codec?.MimeType ?? "image/unknown";            
        }

        /// <summary>
        /// Gets the codec for jpeg.
        /// </summary>
        public static ImageCodecInfo GetCodecForJpeg()
        {
            return GetCodecForType("image/jpeg");
        }

        public static ImageCodecInfo GetCodecForPng()
        {
            return GetCodecForType("image/png");
        }

        public static ImageCodecInfo GetCodecForTiff()
        {
            return GetCodecForType("image/tiff");
        }

        internal static ImageCodecInfo GetCodecForType(String mimeType)
        {
            RContract.RequiresNotNullOrWhiteSpace(mimeType, nameof(mimeType));
            
            // First throws InvalidOperationException when no installed encoder has the MIME type;
            // the comparison ignores case, so "IMAGE/TIFF" finds the same encoder as "image/tiff".
            return ImageCodecInfo.GetImageEncoders().First(enc => mimeType.Equals(enc.MimeType, StringComparison.InvariantCultureIgnoreCase));
        }

        internal static EncoderValue DetermineCompression(this Image image)
        {
            RContract.RequiresNotNull(image, nameof(image));

            // CCITT Group 4 applies only to bilevel images, so only 1bpp indexed images get it and
            // every other pixel format uses LZW.
            if (image.PixelFormat == PixelFormat.Format1bppIndexed)
            {
                return EncoderValue.CompressionCCITT4;
            }
            else
                return EncoderValue.CompressionLZW;
        }

        public static Boolean CompressesWellWithJpeg(this PixelFormat format)
        {
            // The switch compares the whole enum value, so a flag such as Indexed or Alpha matches
            // only when it is the exact value; Format8bppIndexed carries the Indexed flag yet
            // reaches its own case and returns false.
            switch (format)
            {
                case PixelFormat.Indexed:
                case PixelFormat.Gdi:
                case PixelFormat.Format16bppRgb555:
                case PixelFormat.Format16bppRgb565:
                case PixelFormat.Format24bppRgb:
                case PixelFormat.Format32bppRgb:
                case PixelFormat.Alpha:
                case PixelFormat.Format16bppArgb1555:
                case PixelFormat.PAlpha:
                case PixelFormat.Format32bppPArgb:
                case PixelFormat.Format48bppRgb:
                case PixelFormat.Format64bppPArgb:
                case PixelFormat.Canonical:
                case PixelFormat.Format32bppArgb:
                case PixelFormat.Format64bppArgb:
                    return true;
                case PixelFormat.Format1bppIndexed:
                    return false;
                case PixelFormat.Format4bppIndexed:
                case PixelFormat.Format8bppIndexed:
                case PixelFormat.Format16bppGrayScale:
                    return false;
                case PixelFormat.DontCare:
                case PixelFormat.Max:
                case PixelFormat.Extended:
                default:
                    return false;
            }
        }

        internal static void ReplaceAndDispose<T>(this T[] array, int index, T newValue)
            where T : IDisposable
        {
            // The new value is stored before the old one is disposed, and a null slot is replaced
            // without any dispose call.
            var oldValue = array[index];
            array[index] = newValue;
            if (oldValue != null)
                oldValue.Dispose();
        }
    }
}
