// Stand-in for Accusoft BarcodeXpress (not served by any registry here): see the project file.
using System;

namespace Accusoft.BarcodeXpressSdk
{
    [Flags]
    public enum OrientationInfo
    {
        Horizontal = 1,
        Vertical = 2,
        Omni = Horizontal | Vertical,
        Left = 4,
        Right = 8,
    }
}
