// Stand-in for Datalogics.PDFL.Image: an image element. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class Image : Element
    {
        public Image(System.IO.Stream stream) { }
        public Image(string fileName) { }
        public Image(string fileName, Document document) { }
        public int Width { get; set; }
        public int Height { get; set; }
        public Rect BoundingBox { get { return new Rect(); } }
        public Image SoftMask { get; set; }
    }
}
