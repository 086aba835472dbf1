// Stand-in for Datalogics.PDFL.Image: an image element, read with System.Drawing (the first page of
// a file or stream) and drawn on a page through PDFsharp. Its size in points comes from its
// resolution (96 dpi when the file gives none); its matrix maps the unit square onto that size.
using System;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;

namespace Datalogics.PDFL
{
    public class Image : Element
    {
        private readonly byte[] _png;

        public Image(System.IO.Stream stream) : this(load(() => System.Drawing.Image.FromStream(stream)), null) { }
        public Image(string fileName) : this(load(() => System.Drawing.Image.FromFile(fileName)), null) { }
        public Image(string fileName, Document document) : this(fileName) { }

        /// <summary>The image <paramref name="picture"/>, at the resolution of <paramref name="source"/> (a file it was copied from) or its own.</summary>
        internal Image(System.Drawing.Image picture, System.Drawing.Image source)
        {
            source = source ?? picture;
            using (picture)
            using (var png = new MemoryStream())
            {
                picture.Save(png, ImageFormat.Png);
                _png = png.ToArray();
                Width = picture.Width;
                Height = picture.Height;
                double width = Width * 72.0 / resolution(source.HorizontalResolution), height = Height * 72.0 / resolution(source.VerticalResolution);
                Matrix = new Matrix(width, 0, 0, height, 0, 0);
            }
        }

        public int Width { get; set; }
        public int Height { get; set; }
        public Rect BoundingBox { get { return new Rect(Matrix.H, Matrix.V, Matrix.H + Matrix.A, Matrix.V + Matrix.D); } }
        public Image SoftMask { get; set; }

        internal XImage ToXImage()
        {
            return XImage.FromStream(new MemoryStream(_png));
        }

        private static double resolution(float dpi)
        {
            return dpi > 0 ? dpi : 96;
        }

        internal static System.Drawing.Image load(Func<System.Drawing.Image> open)
        {
            try
            {
                return open();
            }
            catch (Exception e) when (e is ArgumentException || e is OutOfMemoryException || e is IOException)
            {
                throw new LibraryException("The image could not be read: " + e.Message);
            }
        }
    }
}
