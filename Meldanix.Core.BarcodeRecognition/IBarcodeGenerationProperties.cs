/*
 * Options for drawing a barcode: overall size or auto-sizing, minimum bar dimensions, and whether
 * the text and its checksum are shown.
 */
namespace Meldanix.Core.BarcodeRecognition
{
    public interface IBarcodeGenerationProperties
    {
        bool AutoSize { get; set; }

        int Height { get; set; }

        int MinimumBarHeight { get; set; }

        int MinimumBarWidth { get; set; }

        int Width { get; set; }

        bool ShowText { get; set; }

        bool ShowTextCheckSum { get; set; }
    }
}
