// Stand-in for the Document Filters library's entry class: the licence check refuses every key,
// and nothing can be opened before a licence has been accepted.
using System;
using System.IO;

namespace Meldanix.DocumentFilters
{
    public class DocumentFilters : IDisposable
    {
        private bool _licensed;

        /// <summary>Checks the licence key; this stand-in accepts none.</summary>
        public void Initialize(string license, string path)
        {
            _licensed = false;
            throw new IGRException("The Document Filters licence key was refused.");
        }

        public Extractor GetExtractor(Stream stream)
        {
            verifyLicensed();
            return null;
        }

        public Canvas MakeOutputCanvas(Stream stream, int device, string options)
        {
            verifyLicensed();
            return null;
        }

        public void Close()
        {
            _licensed = false;
        }

        public void Dispose()
        {
            Close();
        }

        private void verifyLicensed()
        {
            if (!_licensed)
            {
                throw new IGRException("Document Filters has not been initialized with a valid licence.");
            }
        }
    }

    public class IGRException : Exception
    {
        public IGRException(string message) : base(message) { }
    }

    /// <summary>Opens one document; only a licensed library hands one out.</summary>
    public class Extractor : IDisposable
    {
        public void Open(int flags, string options) { }
        public int GetPageCount() { return 0; }
        public Page GetPage(int pageIndex) { throw new ArgumentOutOfRangeException(nameof(pageIndex)); }
        public void Dispose() { }
    }

    public class Page : IDisposable
    {
        public void Dispose() { }
    }

    public class Canvas : IDisposable
    {
        public void RenderPage(Page page) { }
        public void Dispose() { }
    }

    /// <summary>The kinds of output canvas; the value is the device passed to MakeOutputCanvas.</summary>
    public enum CanvasType
    {
        PDF
    }

    /// <summary>The library's constants that callers pass (open flags and output devices).</summary>
    public static class isys_docfilters
    {
        public const int IGR_BODY_AND_META = 0x00000003;
        public const int IGR_FORMAT_IMAGE = 0x00040000;
        public const int IGR_DEVICE_HTML = 5;
    }
}
