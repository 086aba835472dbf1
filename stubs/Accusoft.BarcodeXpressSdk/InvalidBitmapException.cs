// Stand-in for Accusoft BarcodeXpress (not served by any registry here): see the project file.
using System;
using System.Drawing;

namespace Accusoft.BarcodeXpressSdk
{
    /// <summary>
    /// Thrown when the image handed to the SDK is not a bitmap it can read.
    /// </summary>
    public class InvalidBitmapException : Exception
    {
        public InvalidBitmapException()
        {
        }

        public InvalidBitmapException(string message) : base(message)
        {
        }
    }
}
