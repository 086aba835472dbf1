using System;

namespace Meldanix.Common.Core.Scanning
{
    /// <summary>
    /// A progress message of bar code processing, and whether it is a warning.
    /// </summary>
    public class BarCodeMessageEventArgs : EventArgs
    {
        public BarCodeMessageEventArgs(string message, bool isWarning)
        {
            Message = message;
            IsWarning = isWarning;
        }

        public string Message { get; }

        public bool IsWarning { get; }
    }
}
