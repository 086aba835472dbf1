// Stand-in for Datalogics.PDFL.PageSpec: which pages of a range a watermark goes on.
using System;

namespace Datalogics.PDFL
{
    public enum PageSpec
    {
        AllPages,
        EvenPagesOnly,
        OddPagesOnly,
    }
}
