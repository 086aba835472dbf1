/*
 * Reads into unmanaged memory given as a pointer and a long byte count, and returns an int.
 */
using System;

namespace Meldanix.PlatterManagement
{
    public interface IFileAccessReadStream
    {
        int FastRead(IntPtr buffer, long count);
    }
}
