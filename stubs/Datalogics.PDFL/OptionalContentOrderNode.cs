// Stand-in for Datalogics.PDFL.OptionalContentOrderNode: a node of the optional content order. No PDF engine stands behind it.
using System;
using System.Collections.Generic;

namespace Datalogics.PDFL
{
    public class OptionalContentOrderNode : IDisposable
    {
        public void Dispose() { }
    }
}
