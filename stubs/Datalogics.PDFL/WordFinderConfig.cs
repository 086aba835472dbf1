// Stand-in for Datalogics.PDFL.WordFinderConfig: word finder options. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class WordFinderConfig : IDisposable
    {
        public bool IgnoreCharGaps { get; set; }
        public bool IgnoreLineGaps { get; set; }
        public bool NoAnnots { get; set; }
        public bool NoEncodingGuess { get; set; }
        public bool NoHyphenDetection { get; set; }
        public bool NoLigatureExp { get; set; }
        public bool NoXYSort { get; set; }
        public bool PreserveSpaces { get; set; }
        public virtual void Dispose() { }
    }
}
