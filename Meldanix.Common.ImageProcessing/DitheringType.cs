/*
 * Lists five dithering choices, numbered 0 to 4 in order and stored as long values.
 */
namespace Meldanix.Common.ImageProcessing
{
    public enum DitheringType : long
    {
        BayerMonochrome,
        ErrorDiffusionMonochrome,
        HalftoneMatrixMonochrome,
        ThresholdMonochrome,
        Threshold,
    }
}
