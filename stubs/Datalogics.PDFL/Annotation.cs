// Stand-in for Datalogics.PDFL.Annotation: a page annotation. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    /// <summary>
    /// Holds only the properties it is given; GenerateAppearance returns a form with empty content.
    /// </summary>
    public class Annotation : IDisposable
    {
        public Annotation() { }
        public Annotation(Page page, string subtype, Rect rect) { Page = page; Subtype = subtype; Rect = rect; PDFDict = new PDFDict(page == null ? null : page.Document, true); }
        public Page Page { get; set; }
        public string Subtype { get; set; }
        public Rect Rect { get; set; }
        public string Title { get; set; }
        public string Contents { get; set; }
        public double Opacity { get; set; }
        public double Width { get; set; }
        public Color Color { get; set; }
        public Color InteriorColor { get; set; }
        public AnnotationFlags Flags { get; set; }
        public PDFDict PDFDict { get; set; }
        public Form NormalAppearance { get; set; }
        public Form GenerateAppearance() { return new Form(new Content()); }
        public void Dispose() { }
    }
}
