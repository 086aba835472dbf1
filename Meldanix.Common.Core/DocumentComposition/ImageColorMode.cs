namespace Meldanix.Common.Core.DocumentComposition {
    public enum ImageColorMode {
        Grayscale = 0,
        None = 1,
        BlackAndWhite = 2,
    }
}
