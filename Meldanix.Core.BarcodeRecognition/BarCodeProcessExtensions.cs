/*
 * Turns a stored scan barcode process into detector settings and wraps detector calls for byte
 * arrays and patch codes. ToBarCodeDetectorSettings creates empty settings and fills them through
 * ApplyTo. The byte-array overloads wrap the data in a MemoryStream that is disposed once the
 * detector call returns. Patch code searches reuse the general barcode search, with settings whose
 * only types come from the patch exclude value.
 */
using Accusoft.BarcodeXpressSdk;
using Meldanix.BarCodes;
using Meldanix.BarCodes.Detection;
using Meldanix.Common;
using Meldanix.Common.Core.Scanning;
using System;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.Core.BarcodeRecognition
{
    public static class BarCodeProcessExtensions
    {
        public static void ApplyTo(this IScanBarCodeProcess process, BarCodeDetectorSettings settings)
        {
            Guard.VerifyArgumentNotNull(process, nameof(process));
            Guard.VerifyArgumentNotNull(settings, nameof(settings));

            settings.MaximumBarCodesPerPage = Convert.ToInt32(process.MaxBarcodesPerPage);
            settings.Orientation = (BarCodeOrientation)process.RawSearchDirection;
            // Convert.ToInt16 here and below throws OverflowException for values outside
            // -32768..32767.
            settings.BarLength = Convert.ToInt16(process.MinCharactersInCode);

            // Sizes are stored in thousandths, so a BarcodeSizeY of 2500 becomes a BarHeight of
            // 2.5.
            settings.BarHeight = (float)process.BarcodeSizeY / 1000;
            settings.BarWidth = (float)process.BarcodeSizeX / 1000;
            settings.BarQuality = Convert.ToInt16(process.Quality);
            settings.BarHorzMax = Convert.ToInt16(process.MaxBarcodesPerLine);
            settings.BarDensity = Convert.ToInt16(process.Density);
            settings.BarSkew = Convert.ToInt16(process.RawSkewness);
            // Only a positive raw value enables the checksum; zero or a negative value leaves it
            // off.
            settings.BarChecksum = process.RawVerifyCheckSum > 0;

            // Types are added to whatever the settings already hold and nothing is cleared first.
            // Applying two processes to one object therefore merges both sets of types.
            settings.BarCodeTypes.AddRange(BarCodeType.EnumerateBarCodeTypesFromRawValue(process.RawBarcodeType));
        }

        /// <summary>True when the process's stored process type flags hold the option.</summary>
        public static bool HasProcessType(this IScanBarCodeProcess process, BarcodeProcessType processType)
        {
            Guard.VerifyArgumentNotNull(process, nameof(process));

            // Every bit of processType must be set in the raw value. For a raw value of 6,
            // processType 2 gives true and processType 3 gives false; a processType of 0 is always
            // true.
            return (process.RawProcessType & (long)processType) == (long)processType;
        }

        public static BarCodeDetectorSettings ToBarCodeDetectorSettings(this IScanBarCodeProcess process)
        {
            Guard.VerifyArgumentNotNull(process, nameof(process));

            var settings = new BarCodeDetectorSettings();
            process.ApplyTo(settings);
            return settings;
        }

        public static ICollection<BarCode> FindBarCodes(this IBarCodeDetector detector, byte[] imageData,
            BarCodeDetectorSettings settings)
        {
            // The stream is disposed as soon as FindBarCodes returns, so the detector must finish
            // reading before then.
            using (var imageStream = new MemoryStream(imageData))
            {
                return detector.FindBarCodes(imageStream, settings);
            }
        }

        public static ICollection<BarCode> FindPatchCodes(this IBarCodeDetector detector, byte[] imageData,
            long patchExclude)
        {
            using (var imageStream = new MemoryStream(imageData))
            {
                return detector.FindPatchCodes(imageStream, patchExclude);
            }
        }

        public static ICollection<BarCode> FindPatchCodes(this IBarCodeDetector detector, Stream imageStream,
            long patchExclude)
        {
            // All other options stay at the defaults of a new BarCodeDetectorSettings.
            var settings = new BarCodeDetectorSettings();
            settings.BarCodeTypes.AddRange(BarCodeType.EnumeratePatchCodeTypesFromPatchExclude(patchExclude));

            return detector.FindBarCodes(imageStream, settings);
        }

        public static bool ArePatchCodesEnabled(this IBarcodeProcessorSettings settings)
        {
            // There is no null check, so a null settings throws NullReferenceException.
            return settings.DiscardPatchPage
                || settings.DiscardPatchPageBack
                || settings.SeparateOnPatchPage;
        }
    }
}
