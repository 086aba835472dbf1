// Stand-in for Datalogics.PDFL.PDFObject: a PDF Cos object. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class PDFObject : IDisposable
    {
        public Document Document { get; set; }
        public bool Indirect { get; set; }
        public virtual void Dispose() { }
    }
}
