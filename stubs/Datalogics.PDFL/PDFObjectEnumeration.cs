// Stand-in for Datalogics.PDFL.PDFObjectEnumeration: a callback over the objects of a document. No PDF engine stands behind it.
using System;
using System.Collections.Generic;

namespace Datalogics.PDFL
{
    public class PDFObjectEnumeration : IDisposable
    {
        public virtual bool Call(PDFObject obj, PDFObject value) { return true; }
        public void Dispose() { }
    }
}
