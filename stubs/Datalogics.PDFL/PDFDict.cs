// Stand-in for Datalogics.PDFL.PDFDict: a PDF dictionary object. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class PDFDict : PDFObject
    {
        public PDFDict() { }
        public PDFDict(Document document, bool indirect) { Document = document; Indirect = indirect; }
        public void Put(string key, PDFObject value) { }
        public PDFObject Get(string key) { return null; }
        public bool Contains(string key) { return false; }
        public void Remove(string key) { }
    }
}
