// Stand-in for Datalogics.PDFL.Segment: a segment of a path. No PDF engine stands behind it.
using System;
using System.Collections.Generic;

namespace Datalogics.PDFL
{
    public class Segment : IDisposable
    {
        public void Dispose() { }
    }
}
