using Accusoft.BarcodeXpressSdk;
using Meldanix.BarCodes;
using Meldanix.ServiceModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Meldanix.BarCodes.Detection
{
    /// <summary>
    /// Represents an object that can find bar codes in images.
    /// </summary>
    public class AccusoftBarCodeDetector : IBarCodeDetector
    {
        /// <summary>
        /// This is shared by every caller, so only one BarcodeXpress instance exists and analyzes
        /// at any time across the process.
        /// </summary>
        private static readonly object _lock = new object();

        ICollection<BarCode> IBarCodeDetector.FindBarCodes(Stream imageStream, BarCodeDetectorSettings settings)
        {
            if (imageStream == null)
            {
                throw new ArgumentNullException(nameof(imageStream));
            }
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }
            // The explicit interface entry checks its arguments here, then hands off to the public
            // stream overload.
            return FindBarCodes(imageStream, settings);
        }

        /// <summary>
        /// Finds the bar codes in the specified image using the specified settings.
        /// </summary>
        /// <param name="imageData">The image data in which to find bar codes.</param>
        /// <param name="settings">The settings to use for bar code detection.</param>
        /// <returns>A list of bar codes in the image.</returns>
        public static List<BarCode> FindBarCodes(byte[] imageData, BarCodeDetectorSettings settings)
        {
            if (imageData == null)
            {
                throw new ArgumentNullException(nameof(imageData));
            }
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            // The byte array is wrapped rather than copied. The stream is disposed once the result
            // list is built, because the bitmap is fully read by then.
            using (var memoryStream = new MemoryStream(imageData))
            {
                return FindBarCodes(memoryStream, settings);
            }
        }

        /// <summary>
        /// Finds the bar codes in the specified image using the specified settings.
        /// </summary>
        /// <param name="imageStream">The stream containing image data in which to find bar codes.</param>
        /// <param name="settings">The settings to use for bar code detection.</param>
        /// <returns>A list of bar codes in the image.</returns>
        public static List<BarCode> FindBarCodes(Stream imageStream, BarCodeDetectorSettings settings)
        {
            if (imageStream == null)
            {
                throw new ArgumentNullException(nameof(imageStream));
            }
            if (!imageStream.CanRead)
            {
                throw new ArgumentException("The stream must be readable.", nameof(imageStream));
            }
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            // The Bitmap constructor throws ArgumentException when the stream holds no image it
            // can decode. The bitmap is disposed only after the result list is built, which
            // happens inside this call.
            using (var image = new Bitmap(imageStream))
            {
                return FindBarCodes(image, settings);
            }
        }
        
        /// <summary>
        /// Finds the bar codes in the specified image using the specified settings.
        /// </summary>
        /// <param name="image">The image on which to find bar codes.</param>
        /// <param name="settings">The settings to use for bar code detection.</param>
        /// <returns>A list of bar codes in the image.</returns>
        public static List<BarCode> FindBarCodes(Bitmap image, BarCodeDetectorSettings settings)
        {
            if (image == null)
            {
                throw new ArgumentNullException(nameof(image));
            }
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            // The original format is captured before any conversion. After conversion it is 24bpp,
            // so grayscale processing is still switched on for converted images.
            var imageFormat = image.PixelFormat;
            var acceptableFormats = new[] {
                PixelFormat.Format1bppIndexed,
                PixelFormat.Format8bppIndexed,
                PixelFormat.Format24bppRgb
            };
            // Formats outside this list, such as 32bpp ARGB or 4bpp indexed, are redrawn into a
            // 24bpp copy and passed through this method again. The copy's format is in the list,
            // so this recursion goes only one level deep.
            if (!acceptableFormats.Contains(image.PixelFormat))
            {
                // Convert to 24bpp RGB
                using (var adjustedImage = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb))
                {
                    // The DPI is copied because result positions are later divided by it. A new
                    // Bitmap would otherwise carry the default resolution and scale positions
                    // wrongly.
                    adjustedImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);
                    using (var graphics = Graphics.FromImage(adjustedImage))
                    {
                        graphics.DrawImage(image, new Rectangle(0, 0, adjustedImage.Width, adjustedImage.Height));
                    }
                    return FindBarCodes(adjustedImage, settings);
                }
            }

            try
            {
                // Lock around the barcode detector. It doesn't seem to like being created on
                // multiple threads at the same time.
                lock (_lock)
                {
                    // All licensing calls must come before Analyze. A new instance is licensed on
                    // every call, so each analysis starts from a freshly configured reader.
                    using (var detector = new BarcodeXpress())
                    {
                        detector.Licensing.SetSolutionName(AccusoftLicense.SolutionName);
                        detector.Licensing.SetSolutionKey(
                            AccusoftLicense.SolutionKey1,
                            AccusoftLicense.SolutionKey2,
                            AccusoftLicense.SolutionKey3,
                            AccusoftLicense.SolutionKey4
                        );
                        detector.Licensing.SetOEMLicenseKey(AccusoftLicense.BarcodeXpress13.LicenseKey);
                        // One requested type can map to several SDK types (EAN becomes EAN128,
                        // EAN13 and EAN8). Any patch type becomes the single Patch type, so
                        // Distinct keeps repeated patch requests from listing Patch twice.
                        detector.reader.BarcodeTypes = settings.BarCodeTypes
                            .SelectMany(type => type.ToAccusoftBarCodeTypes())
                            .Distinct()
                            .ToArray();
                        detector.reader.MaximumBarcodes = settings.MaximumBarCodesPerPage;
                        // This throws InvalidOperationException when the orientation has none of
                        // Up, Down, Left or Right set.
                        detector.reader.Orientation = settings.Orientation.ToOrientationInfo();
                        if (settings.ScanDistance.HasValue)
                        {
                            detector.reader.ScanDistance = settings.ScanDistance.Value;
                        }
                        if (!String.IsNullOrWhiteSpace(settings.DebugLogFilePath))
                        {
                            detector.Debug = true;
                            detector.DebugErrorLevel = ErrorLevelInfo.Detailed;
                            detector.DebugLogFile = settings.DebugLogFilePath;
                        }
                        // Grayscale processing is used for every image that is not 1bpp, including
                        // images converted to 24bpp above.
                        if (imageFormat != PixelFormat.Format1bppIndexed)
                        {
                            detector.reader.GrayscaleProcessing = true;
                        }
                        var imageResolution = new SizeF(image.HorizontalResolution, image.VerticalResolution);
                        // ToList materializes the results here, while the detector and image are
                        // still alive. Results outside the requested directions are dropped,
                        // because the SDK orientation setting only distinguishes horizontal,
                        // vertical or both.
                        return detector.reader.Analyze(image)
                            .Where(result => result.HasCorrectOrientation(settings.Orientation))
                            .Select(result => result.ToBarCode(imageResolution))
                            .ToList();
                    }
                }
            }
            catch (InvalidBitmapException ex)
            {
                // Decode failures surface to callers as ArgumentException, the same type a bad
                // stream raises.
                throw new ArgumentException("Invalid bitmap", ex);
            }
        }
    }
}
