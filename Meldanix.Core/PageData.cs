using System;
using System.IO;

namespace Meldanix.Core
{
    /// <summary>
    /// The data of one page: its content stream with its general and image properties.
    /// Disposing the page data disposes its stream.
    /// </summary>
    public class PageData : Meldanix.IPageData, IDisposable
    {
        private PageGeneralProperties _generalProperties = new PageGeneralProperties();
        private PageImageProperties _imageProperties = new PageImageProperties();
        private bool _disposed;

        /// <summary>
        /// Constructs page data on a stream; the page data owns the stream from now on.
        /// </summary>
        /// <param name="stream">The page's content.</param>
        /// <param name="extension">The file extension of the content.</param>
        public PageData(Stream stream, string extension)
        {
            Stream = stream;
            _generalProperties.Extension = extension ?? string.Empty;
        }

        /// <summary>
        /// Constructs page data on the given bytes.
        /// </summary>
        public PageData(byte[] data, string extension)
            : this(new MemoryStream(data), extension)
        {
        }

        /// <summary>
        /// Constructs page data on a file, which becomes the backing file of the page's stream.
        /// </summary>
        /// <param name="filePath">The file holding the page's content.</param>
        public PageData(string filePath)
            : this(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read), getExtension(filePath))
        {
            _generalProperties.BackingFile = filePath;
        }

        /// <summary>
        /// Creates page data on a stream. The stream is not moved to its beginning.
        /// </summary>
        public static PageData CreatePageDataOnStream(Stream stream, string extension)
        {
            return new PageData(stream, extension);
        }

        /// <summary>
        /// Creates page data on a memory stream over the bytes, without copying them.
        /// </summary>
        public static PageData CreatePageDataOnBytes(byte[] bytes, string extension)
        {
            return new PageData(new MemoryStream(bytes), extension);
        }

        /// <summary>
        /// Creates page data on a file.
        /// </summary>
        public static PageData CreatePageDataOnFile(string filePath)
        {
            return new PageData(filePath);
        }

        /// <summary>
        /// Gets or sets the page's content.
        /// </summary>
        public Stream Stream { get; set; }

        /// <summary>
        /// Gets or sets the general properties of the page.
        /// </summary>
        public PageGeneralProperties GeneralProperties
        {
            get { return _generalProperties; }
            set { _generalProperties = value; }
        }

        /// <summary>
        /// Gets or sets the image properties of the page.
        /// </summary>
        public PageImageProperties ImageProperties
        {
            get { return _imageProperties; }
            set { _imageProperties = value; }
        }

        long Meldanix.IPageData.GeneralProperties_PageLineOffset
        {
            get { return _generalProperties.PageLineOffSet; }
        }

        string Meldanix.IPageData.GeneralProperties_Extension
        {
            get { return _generalProperties.Extension; }
        }

        /// <summary>
        /// Disposes the page's stream. Later calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            Stream?.Dispose();
            _disposed = true;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The extension of a path without its leading dot.
        /// </summary>
        private static string getExtension(string filePath)
        {
            string extension = Path.GetExtension(filePath);
            return string.IsNullOrEmpty(extension) ? extension : extension.TrimStart('.');
        }
    }
}
