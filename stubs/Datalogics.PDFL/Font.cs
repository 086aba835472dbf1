// Stand-in for Datalogics.PDFL.Font: a PDF font. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class Font : IDisposable
    {
        public Font(string name) { Name = name; }
        public Font(string name, FontCreateFlags flags) { Name = name; }
        public string Name { get; private set; }
        public virtual void Dispose() { }
        public bool Embedded { get; set; }
    }
}
