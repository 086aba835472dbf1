// Stand-in for Datalogics.PDFL.PDFString: a PDF string object. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class PDFString : PDFObject
    {
        public PDFString(string value, Document document, bool indirect, bool hex) { Value = value; Document = document; Indirect = indirect; }
        public string Value { get; set; }
    }
}
