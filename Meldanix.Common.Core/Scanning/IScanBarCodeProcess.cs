/*
 * Gives a stored bar code process through getters only: scan geometry and limits come as plain
 * numbers, and the Raw members come undecoded, so each reader maps them itself.
 */
namespace Meldanix.Common.Core.Scanning
{
    /// <summary>
    /// A stored bar code process. The Raw members hold the stored codes or flags.
    /// </summary>
    public interface IScanBarCodeProcess
    {
        long ID { get; }
        string Name { get; }
        long BarcodeSizeX { get; }
        long BarcodeSizeY { get; }
        /// <summary>
        /// The five CommonID members share a prefix: a match string, plus top and delta coordinates
        /// on both axes.
        /// </summary>
        string CommonIDDataMatch { get; }
        long CommonIDDeltaX { get; }
        long CommonIDDeltaY { get; }
        long CommonIDTopX { get; }
        long CommonIDTopY { get; }
        long Density { get; }
        long DiskGroupID { get; }
        string FileName { get; }
        long MaxBarcodesPerLine { get; }
        long MaxBarcodesPerPage { get; }
        long MinCharactersInCode { get; }
        long Quality { get; }
        long RawBarcodeType { get; }
        long RawCommonIDFlags { get; }
        long RawInterpretBarcode { get; }
        long RawInUse { get; }
        long RawProcessType { get; }
        long RawScanMethod { get; }
        long RawSearchDirection { get; }
        long RawSkewness { get; }
        long RawVerifyCheckSum { get; }
    }
}
