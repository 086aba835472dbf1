/*
 * Classifies a file type as a print stream by its display type: thirteen text, PCL and AFP display
 * types return true, and every other display type returns false.
 */
using System.Security.Cryptography;

namespace Meldanix
{
    public static class IFileTypeExtensionMethods
    {
        public static bool IsPrintStreamFileType(this IFileType fileType)
        {
            // fileType is read without a null check, so calling this on a null reference throws
            // NullReferenceException.
            switch (fileType.DisplayType)
            {
                case DisplayType.Text:
                case DisplayType.HPPcl:
                case DisplayType.PclFilter:
                case DisplayType.AFP:
                case DisplayType.AFPLine:
                case DisplayType.AFPOverlay:
                case DisplayType.AFPPcx:
                case DisplayType.AFPTiff:
                case DisplayType.AFPSegment:
                case DisplayType.AFPFilter:
                case DisplayType.HPPcl2:
                case DisplayType.RawText:
                case DisplayType.PclOverlay:
                    return true;
                default:
                    return false;
            }
        }
    }
}
