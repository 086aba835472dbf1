using System;
using System.Runtime.InteropServices;

namespace Meldanix.Core.PlatterManagement.StreamCallbacks
{
    /// <summary>
    /// What the native page handlers (OBCoreAFP, OBCoreDJDE, OBCorePCL) receive: the stream
    /// callbacks of a <see cref="PMStreamCallbacks"/> and the page to work on.
    /// Made by <see cref="PMStreamCallbacks"/>; the callbacks live as long as that object.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PageHandlerMarshalPackage
    {
        public IntPtr ReadCallback;
        public IntPtr SeekCallback;
        public IntPtr LengthCallback;
        /// <summary>Page number asked for.</summary>
        public long PageNumber;
        /// <summary>Pages in the file; 0 when not yet known.</summary>
        public int PageCount;
        /// <summary>Which page handler the package is for: 0 AFP, 1 PCL, 2 DJDE.</summary>
        public int HandlerType;
        /// <summary>The handler's parsing flags.</summary>
        public long ParsingFlags;
        /// <summary>The text search parameter bits.</summary>
        public int SearchParameters;

        /// <summary>Sets the page count once it is known.</summary>
        public void UpdatePageCount(int pageCount)
        {
            PageCount = pageCount;
        }
    }
}
