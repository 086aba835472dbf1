// Stand-in for Accusoft BarcodeXpress (not served by any registry here): see the project file.

namespace Accusoft.BarcodeXpressSdk
{
    public enum ShowTextInfo
    {
        None = 0,
        TextOnly = 1,
        CheckChecksumOnly = 2,
        Both = 3,
    }
}
