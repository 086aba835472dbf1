namespace Meldanix.Common.Core.DocumentComposition {
    public enum BarcodeOutputType {
    }
}
