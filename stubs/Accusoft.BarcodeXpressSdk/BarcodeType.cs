// Stand-in for Accusoft BarcodeXpress (not served by any registry here): see the project file.

namespace Accusoft.BarcodeXpressSdk
{
    public enum BarcodeType
    {
        Unknown = 0,
        Aztec,
        Codabar,
        Code128,
        Code39,
        Code39Extended,
        Code93,
        Code93Extended,
        DataMatrix,
        EAN128,
        EAN13,
        EAN8,
        IATA16,
        IATA16Check,
        IntelligentMail,
        Interleaved2of5,
        Industrial2of5,
        Matrix,
        PDF417,
        Patch,
        Postnet,
        QRCode,
        UPCA,
        UPCE,
    }
}
