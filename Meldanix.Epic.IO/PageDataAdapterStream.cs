/*
 * Exposes the stream of a PageData as a read-forward stream and disposes the PageData together
 * with that stream.
 */
using Meldanix.Common;
using Meldanix.Core;

namespace Meldanix.Epic.IO
{
    internal sealed class PageDataAdapterStream : ReadForwardAdapterStream<System.IO.Stream>
    {
        private readonly PageData _pageData;
        private bool _isDisposed;

        internal PageDataAdapterStream(PageData pageData)
            : base(pageData?.Stream)
        {
            Guard.VerifyArgumentNotNull(pageData, "pageData");
            _pageData = pageData;
        }

        protected override void Dispose(bool disposing)
        {
            if (_isDisposed)
            {
                return;
            }
            // Errors from disposing PageData are ignored, and the base disposal still runs and
            // disposes the wrapped stream.
            try
            {
                _pageData.Dispose();
            }
            catch
            {
            }
            finally
            {
                base.Dispose(disposing);
            }
            _isDisposed = true;
        }
    }
}
