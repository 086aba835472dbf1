// Stand-in for Accusoft BarcodeXpress (not served by any registry here): see the project file.

namespace Accusoft.BarcodeXpressSdk
{
    public enum ErrorLevelInfo
    {
        Production = 0,
        Detailed = 1,
    }
}
