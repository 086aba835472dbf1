/*
 * Byte sizes for the staged-upload threshold and the staging buffer.
 */
namespace Meldanix.ShareBaseSdk
{
    internal class ShareBaseClientConstants
    {
        internal const long STAGED_UPLOAD_THRESHOLD = 5242880;

        internal const int BUFFER_SIZE = 524288;
    }
}
