using System;
using System.Collections.Generic;

namespace Meldanix.Drawing
{
    /// <summary>
    /// List used for storing images.
    /// </summary>
    public class ImageList : List<IImage>
    {
        /// <summary>
        /// The class does not implement IDisposable, so a using statement will not call this
        /// Dispose.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageList"/> class.
        /// </summary>
        public ImageList() { }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    foreach (var image in this)
                    {
                        // A null element would throw here and leave the remaining images
                        // undisposed, and _isDisposed would stay false.
                        image.Dispose();
                    }
                }

                _isDisposed = true;
            }
        }
    }
}
