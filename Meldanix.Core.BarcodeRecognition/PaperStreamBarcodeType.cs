/*
 * Gives each barcode symbology its own bit, from 1 up to 512, so no two values overlap.
 */
namespace Meldanix.Core.BarcodeRecognition
{ 
    public enum PaperStreamBarcodeType
    {
        EAN8 = 1 << 0,
        EAN13 = 1 << 1,
        Code3Of9 = 1 << 2,
        Code128 = 1 << 3,
        ITF = 1 << 4,
        UPCA = 1 << 5,
        Codabar = 1 << 6,
        PDF417 = 1 << 7,
        QRCode = 1 << 8,
        DataMatrix = 1 << 9,
    }
}
