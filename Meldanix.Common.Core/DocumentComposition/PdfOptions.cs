/*
 * PDF output modes numbered 0 to 2; the enum is not marked [Flags], so each value names one mode.
 */
namespace Meldanix.Common.Core.DocumentComposition {
    public enum PdfOptions {
        Default = 0,
        Archive = 1,
        Linearized = 2,
    }
}
