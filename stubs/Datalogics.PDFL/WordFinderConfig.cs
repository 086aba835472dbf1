// Stand-in for Datalogics.PDFL.WordFinderConfig: word finder options. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class WordFinderConfig : IDisposable
    {
        public bool IgnoreLineGaps { get; set; }
        public bool NoXYSort { get; set; }
        public bool NoStyleInfo { get; set; }
        public virtual void Dispose() { }
    }
}
