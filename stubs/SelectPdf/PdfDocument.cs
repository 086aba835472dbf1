// Stand-in for SelectPdf's PDF document and rasterizer: no document is made or read here, the
// stand-in does no conversion, and saving, loading and rasterizing throw.
using System;
using System.IO;

namespace SelectPdf
{
    public class PdfPageCollection
    {
        public int Count { get; internal set; }
    }

    public class PdfDocument
    {
        internal const string NoConversion = "The SelectPdf stand-in does no conversion: it cannot make, read or rasterize a PDF.";

        internal PdfDocument()
        {
        }

        public PdfPageCollection Pages { get; } = new PdfPageCollection();

        public void Save(Stream stream)
        {
            throw new NotSupportedException(NoConversion);
        }

        public byte[] Save()
        {
            throw new NotSupportedException(NoConversion);
        }

        public void Close()
        {
        }
    }

    /// <summary>
    /// Writes a loaded PDF's pages as one TIFF named ImagesPrefix + ".tiff" in ImagesPath.
    /// </summary>
    public class PdfRasterizer
    {
        public string ImagesPath { get; set; }
        public string ImagesPrefix { get; set; }
        public int Resolution { get; set; }

        public void Load(byte[] pdf)
        {
            throw new NotSupportedException(PdfDocument.NoConversion);
        }

        public void Load(Stream pdf)
        {
            throw new NotSupportedException(PdfDocument.NoConversion);
        }

        public void SaveTiff()
        {
            throw new NotSupportedException(PdfDocument.NoConversion);
        }
    }
}
