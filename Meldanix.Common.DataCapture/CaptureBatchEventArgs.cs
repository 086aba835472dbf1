using System;

namespace Meldanix.Common.DataCapture
{
    public class CaptureBatchEventArgs : EventArgs
    {
    }
}
