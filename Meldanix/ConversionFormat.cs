/*
 * Image output formats numbered 1 to 3; the mixed-case names are aliases for the same values.
 */
namespace Meldanix
{
    public enum ConversionFormat
    {
        PNG = 1,
        JPEG,
        TIFF,
        Jpeg = JPEG,
        Png = PNG,
        Tiff = TIFF,
    }
}
