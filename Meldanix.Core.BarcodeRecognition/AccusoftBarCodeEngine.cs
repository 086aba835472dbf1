using Accusoft.BarcodeXpressSdk;
using Meldanix.Common;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.BarcodeRecognition
{
    /// <summary>
    /// Represents an implementation of <see cref="IBarCodeEngine"/>.
    /// </summary>
    public class AccusoftBarCodeEngine : IBarCodeEngine
    {
        /// <inheritdoc />
        public Task<ICollection<BarcodeData>> FindBarCodesAsync(BarCodeEngineSettings settings, byte[] imageData, CancellationToken token = default)
        {
            // Runs synchronously on the calling thread and ignores the token; the returned task is
            // already complete.
            return Task.FromResult(AnalyzeImage(settings, imageData) as ICollection<BarcodeData>);
        }

        /// <summary>
        /// Performs barcode detection on the given image data.
        /// </summary>
        /// <param name="settings">The engine settings. Include information related to how the barcodes should be detected.</param>
        /// <param name="imageData">A byte array of data for the image to be analyzed.</param>
        /// <returns>A collection of <see cref="BarcodeData"/> values, one for each barcode detected.</returns>
        public static List<BarcodeData> AnalyzeImage(BarCodeEngineSettings settings, byte[] imageData)
        {
            // The stream must stay open while the Bitmap lives, because a GDI+ bitmap built from a
            // stream can read from it lazily, so both usings wrap the analysis.
            using (MemoryStream ms = new MemoryStream(imageData))
            {
                using (Bitmap tempImage = new Bitmap(ms))
                {
                    return AnalyzeImage(settings, tempImage);
                }
            }
        }

        /// <summary>
        /// Performs barcode detection on the given <see cref="Bitmap"/>.
        /// </summary>
        /// <param name="settings">The engine settings. Include information related to how the barcodes should be detected.</param>
        /// <param name="image">The <see cref="Bitmap"/> to be analyzed.</param>
        /// <returns>A list of <see cref="BarcodeData"/> values, one for each barcode detected.</returns>
        public static List<BarcodeData> AnalyzeImage(BarCodeEngineSettings settings, Bitmap image)
        {
            // Each call gets its own singleton wrapper and disposes it on exit, so reader settings
            // set below do not outlive this call.
            using (BarcodeXpressSingleton bcrSingleton = new BarcodeXpressSingleton())
            {
                BarcodeXpress barcodeXpress = bcrSingleton.BarcodeXpress;
                // Patch-code mode reads patch codes only and ignores the configured type list;
                // otherwise mapped types are de-duplicated, since several mappings can point at
                // the same toolkit type.
                barcodeXpress.reader.BarcodeTypes = settings.PatchCodes
                    ? new BarcodeType[] { BarcodeType.Patch }
                    : settings.BarCodeTypes.Select(mapping => (BarcodeType)mapping.PegasusBarcodeType).Distinct().ToArray();
                barcodeXpress.reader.AppendCheckSum = settings.AppendCheckSum;
                barcodeXpress.reader.MaximumBarcodes = settings.MaximumBarCodesPerPage;
                barcodeXpress.reader.Orientation = ToOrientationInfo(settings.Orientation);

                //setting GrayscaleProcessing true for any non-Black and White image to proper barcode detection
                if(image.PixelFormat != System.Drawing.Imaging.PixelFormat.Format1bppIndexed)
                    barcodeXpress.reader.GrayscaleProcessing = true;

                // Positions and sizes come straight from the result area, in pixels of the
                // analyzed image; an empty result gives an empty list.
                return barcodeXpress.reader.Analyze(image).Select(result => new BarcodeData()
                {
                    BarcodeTypeName = result.BarcodeName,
                    BarcodeValue = result.BarcodeValue,
                    XPosition = result.Area.X,
                    YPosition = result.Area.Y,
                    Height = result.Area.Height,
                    Width = result.Area.Width,
                }).ToList();
            }
        }

        /// <summary>
        /// Left and Right each match their inverse flag too; asking for both sides maps to
        /// Horizontal. A value with neither flag set throws.
        /// </summary>
        private static OrientationInfo ToOrientationInfo(Meldanix.BarCodes.BarCodeOrientation orientation)
        {
            var isLeft = orientation.IsFlagSet(Meldanix.BarCodes.BarCodeOrientation.Left)
                || orientation.IsFlagSet(Meldanix.BarCodes.BarCodeOrientation.LeftInverse);

            var isRight = orientation.IsFlagSet(Meldanix.BarCodes.BarCodeOrientation.Right)
                || orientation.IsFlagSet(Meldanix.BarCodes.BarCodeOrientation.RightInverse);

            // Both checks come first so that a combined request is not narrowed to one side by the
            // single-side branches below.
            if (isLeft && isRight)
                return OrientationInfo.Horizontal;
            if (isLeft)
                return OrientationInfo.Left;
            if (isRight)
                return OrientationInfo.Right;

            throw new System.InvalidOperationException("Unknown orientation: " + orientation.ToString());
        }
    }
}
