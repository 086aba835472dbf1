// Stand-in for Datalogics.PDFL.Action: a PDF action. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class Action : IDisposable
    {
        public virtual void Dispose() { }
    }
}
