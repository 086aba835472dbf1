/*
 * Maps a ScannerProtocol value to the display name shown for it. Some protocols get a fixed
 * literal, while others get a string from the localized resources.
 */
using Meldanix.Localization;

namespace Meldanix.Scanning
{
    public static class LocalizationExtensions
    {
        public static string GetLocalizedName(this ScannerProtocol protocol)
        {
            switch (protocol)
            {
                // TWAIN, Kofax, ISIS and MediaFoundation return the same literal in every culture.
                // Only the WIA, PaperStream TWAIN and Sweep cases go through Strings.GetString.
                case ScannerProtocol.Twain:
                    return "TWAIN";
                case ScannerProtocol.Kofax:
                    return "Kofax";
                case ScannerProtocol.Isis:
                    return "ISIS";
                case ScannerProtocol.WiaScanner:
                    return Strings.GetString("STR_UC_WIASCANNER");
                case ScannerProtocol.WiaCamera:
                    return Strings.GetString("STR_UC_WIACAMERA");
                case ScannerProtocol.MediaFoundation:
                    return "MediaFoundation";
                case ScannerProtocol.PaperStreamTwain:
                    return Strings.GetString("STR_UC_PAPERSTREAM_TWAIN");
                case ScannerProtocol.Sweep:
                    return Strings.GetString("STR_UC_SWEEP");
                // None and any value outside the listed cases, such as an arbitrary integer cast
                // to ScannerProtocol, return an empty string rather than throwing.
                case ScannerProtocol.None:
                default:
                    return "";
            }
        }
    }
}
