// Stand-in for Datalogics.PDFL.PDFName: a PDF name object. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class PDFName : PDFObject
    {
        public PDFName(string value, Document document, bool indirect) { Value = value; Document = document; Indirect = indirect; }
        public string Value { get; set; }
    }
}
