// Stand-in for Datalogics.PDFL.Word: a word found on a page. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class Word : IDisposable
    {
        public string Text { get; set; }
        public System.Collections.Generic.IList<Quad> Quads { get; set; } = new System.Collections.Generic.List<Quad>();
        public virtual void Dispose() { }
    }
}
