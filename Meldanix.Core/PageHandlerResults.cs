using System;
using Meldanix.Drawing;

namespace Meldanix.Core
{
    /// <summary>
    ///   Defines a class for storing Page Handler Results
    /// </summary>
    public class PageHandlerResults : IDisposable
    {
        private ResultsType _resultsType;
        private PageData _pageData;
        private IImage _image;
        private bool _isDisposed = false;

        #region Constructors

        /// <summary>
        /// Constructs a page handler results object
        /// </summary>
        public PageHandlerResults()
        {
        }

        /// <summary>
        /// Constructs a page handler results object from PageData
        /// </summary>
        /// <param name="data">PageData</param>
        public PageHandlerResults(PageData data)
        {
            _resultsType = ResultsType.PageData;
            _pageData = data;
        }

        /// <summary>
        /// Constructs a page handler results object from an Image
        /// </summary>
        /// <param name="image">Image</param>
        public PageHandlerResults(IImage image)
        {
            _resultsType = ResultsType.Image;
            _image = image;
        }

        #endregion

        /// <summary>
        /// Results Type
        /// </summary>
        public ResultsType Type
        {
            get
            {
                return _resultsType;
            }
        }

        /// <summary>
        /// Page Data
        /// </summary>
        public PageData PageData
        {
            get
            {
                return _pageData;
            }
        }

        /// <summary>
        /// Image Data
        /// </summary>
        public IImage Image
        {
            get
            {
                return _image;
            }
        }

        /// <summary>
        /// Bool indicating whether the page handler result is empty
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Empty means neither PageData nor an image is present, as with the parameterless
                // constructor.
                return Image == null && PageData == null;
            }
        }

        /// <summary>
        /// General page properties
        /// </summary>
        public PageGeneralProperties GeneralProperties { get; set; } = new PageGeneralProperties();

        /// <summary>
        /// Page image properties.
        /// </summary>
        public PageImageProperties ImageProperties { get; set; } = new PageImageProperties();

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Internal dispose dispose method
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    if (_pageData != null)
                    {
                        _pageData.Dispose();
                        _pageData = null;
                    }
                    if (_image != null)
                    {
                        _image.Dispose();
                        _image = null;
                    }
                }
            }
            // The disposed flag is set even on the finalizer path, so later calls do nothing and
            // the resources are never released from a finalizer.
            _isDisposed = true;
        }
    }
}
