/*
 * Holds an X,Y pair of 32-bit integers in sequential layout, so the fields keep declaration order
 * when marshaled to native code.
 */
using System.Runtime.InteropServices;

namespace Meldanix.Drawing
{
    //ref: http://msdn.microsoft.com/library/default.asp?url=/library/en-us/gdi/metafuns_8s6p.asp
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;
        public int Y;

        public POINT(int xSrc, int ySrc)
        {
            this.X = xSrc;
            this.Y = ySrc;
        }
    }
}
