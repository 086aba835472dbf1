namespace Meldanix.Core.BarcodeRecognition
{
    /// <summary>
    /// Mapping to PaperStream boarder codes.  Intentionally, the kofax types were
    /// used as these values were originally stored based on the Kofax software.
    /// The value of the Pegasus type maps the value stored in the Identifier element
    /// of the boarder code definition.
    /// </summary>
    public class BarcodeMapping
    {
        /// <summary>
        /// One barcode type in each engine's numbering. The Kofax value is the flag that is tested
        /// against a stored RawBarcodeType.
        /// </summary>
        public long KofaxBarcodeType { get; set; }
        public long PegasusBarcodeType { get; set; }
        public long PaperStreamBarcodeType { get; set; }
        public string BarcodeTypeName { get; set; }

        public BarcodeMapping(
            long kofaxBarcodeType,
            long pegasusBarcodeType,
            long paperStreamBarcodeType,
            string typeName
            )
        {
            this.KofaxBarcodeType = kofaxBarcodeType;
            this.PegasusBarcodeType = pegasusBarcodeType;
            this.PaperStreamBarcodeType = paperStreamBarcodeType;
            this.BarcodeTypeName = typeName;
        }
    }
}
