// Stand-in for Datalogics.PDFL.TextState: the text state of a text run. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class TextState : IDisposable
    {
        public double FontSize { get; set; }
        public virtual void Dispose() { }
        public double TextRise { get; set; }
    }
}
