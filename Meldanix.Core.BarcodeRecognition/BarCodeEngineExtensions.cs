/*
 * Builds BarCodeEngineSettings from a stored scan barcode process. Checksum, per-page limit and
 * orientation come from its raw values. Barcode types are picked from
 * BarcodeManager.BarcodeMappings by testing each mapping's KofaxBarcodeType flag against
 * RawBarcodeType.
 */
using Meldanix.BarCodes;
using Meldanix.Common;
using Meldanix.Common.Core.Scanning;
using System.Linq;

namespace Meldanix.Core.BarcodeRecognition
{
    public static class BarCodeEngineExtensions
    {
        public static BarCodeEngineSettings ToBarCodeEngineSettings(this IScanBarCodeProcess barCodeProcess)
        {
            var settings = new BarCodeEngineSettings()
            {
                AppendCheckSum = barCodeProcess.RawVerifyCheckSum > 0L,
                MaximumBarCodesPerPage = System.Convert.ToInt32(barCodeProcess.MaxBarcodesPerPage),
                Orientation = (BarCodeOrientation)barCodeProcess.RawSearchDirection
            };

            settings.BarCodeTypes.AddRange(
                BarcodeManager.BarcodeMappings
                    .Where(mapping => barCodeProcess.RawBarcodeType.IsFlagSet(mapping.KofaxBarcodeType))
            );

            return settings;
        }
    }
}
