// Stand-in for Datalogics.PDFL.ColorConvertParams: colour conversion options. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class ColorConvertParams : IDisposable
    {
        public virtual void Dispose() { }
    }
}
