// Stand-in for Datalogics.PDFL.ImageCollection: the images of an image file, read for a document. No PDF engine stands behind it.
using System;
namespace Datalogics.PDFL
{
    public class ImageCollection : IDisposable
    {
        public ImageCollection(string fileName, Document document) { throw new LibraryException("No PDF library is installed to read the images of " + fileName + "."); }
        public int Count { get { return 0; } }
        public Image GetImage(int index) { throw new IndexOutOfRangeException(); }
        public virtual void Dispose() { }
    }
}
