/*
 * Nine image settings numbered 0 to 8: grey scale, RGB, and black and white, each at low, medium
 * and high.
 */
namespace Meldanix.Common.Core.DocumentComposition {
    public enum ImageFormatOptions {
        GreyScaleLow = 0,
        GreyScaleMedium = 1,
        GreyScaleHigh = 2,
        RgbLow = 3,
        RgbMedium = 4,
        RgbHigh = 5,
        BlackAndWhiteLow = 6,
        BlackAndWhiteMedium = 7,
        BlackAndWhiteHigh = 8,
    }
}
