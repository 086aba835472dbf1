namespace Meldanix.Common.Core.DocumentComposition {
    public enum BarcodeOutputType {
        // The symbologies the composer renders; no caller or data shows their stored numbers.
        None = 0,
        Code39 = 1,
        UPCA = 2,
        PDF417 = 3,
        DataMatrix = 4,
        QR = 5,
        Code128A = 6,
    }
}
