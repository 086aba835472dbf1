/*
 * Plain settable implementation of IScanBarCodeProcess. The extension methods in
 * BarCodeProcessExtensions and BarCodeEngineExtensions read its values to build detector and
 * engine settings.
 */
using Meldanix.Common.Core.Scanning;

namespace Meldanix.Core.BarcodeRecognition
{
    public class ScanBarcodeProcess : IScanBarCodeProcess
    {
        /// <summary>
        /// Sizes are stored in thousandths: ApplyTo divides BarcodeSizeX and BarcodeSizeY by 1000
        /// to get bar width and height.
        /// </summary>
        public long BarcodeSizeX { get; set; }
        public long BarcodeSizeY { get; set; }
        public string CommonIDDataMatch { get; set; }
        public long CommonIDDeltaX { get; set; }
        public long CommonIDDeltaY { get; set; }
        public long CommonIDTopX { get; set; }
        public long CommonIDTopY { get; set; }
        public long Density { get; set; }
        public long DiskGroupID { get; set; }
        public string FileName { get; set; }
        public long ID { get; set; }
        public long MaxBarcodesPerLine { get; set; }
        public long MaxBarcodesPerPage { get; set; }
        public long MinCharactersInCode { get; set; }
        public string Name { get; set; }
        public long Quality { get; set; }
        /// <summary>
        /// RawBarcodeType is read as a set of type flags and RawSearchDirection is cast to
        /// BarCodeOrientation. RawVerifyCheckSum enables checksums only when it is positive.
        /// </summary>
        public long RawBarcodeType { get; set; }
        public long RawCommonIDFlags { get; set; }
        public long RawInterpretBarcode { get; set; }
        public long RawInUse { get; set; }
        public long RawProcessType { get; set; }
        public long RawScanMethod { get; set; }
        public long RawSearchDirection { get; set; }
        public long RawSkewness { get; set; }
        public long RawVerifyCheckSum { get; set; }
    }
}
