using System;

namespace Meldanix.Common.Core.Scanning
{
    public class BarCodeMessageEventArgs : EventArgs
    {
    }
}
