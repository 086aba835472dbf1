// Stand-in for Datalogics.PDFL.PDFAConvertResult: the result of a PDF/A conversion. No PDF engine stands behind it.
using System;
using System.Collections.Generic;

namespace Datalogics.PDFL
{
    public class PDFAConvertResult
    {
        public Document PDFADocument { get; set; }
        public SaveFlags PDFASaveFlags { get; set; }
    }
}
