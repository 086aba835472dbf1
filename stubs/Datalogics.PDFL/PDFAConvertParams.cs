// Stand-in for Datalogics.PDFL.PDFAConvertParams: the options of a PDF/A conversion. No PDF engine stands behind it.
using System;
using System.Collections.Generic;

namespace Datalogics.PDFL
{
    public class PDFAConvertParams : IDisposable
    {
        public void Dispose() { }
    }
}
