using System;

namespace Meldanix.ServiceModel.Streaming
{
    /// <summary>
    /// What a <see cref="WrappingStream"/> or <see cref="ConcatenatingReadStream"/> does when it is
    /// disposed.
    /// </summary>
    public class WrappingStreamOptions
    {
        /// <summary>
        /// Whether disposing the wrapper closes the wrapped streams; by default they stay open.
        /// </summary>
        public bool CloseWrappedStream { get; set; }

        /// <summary>
        /// Called once when the wrapper is disposed.
        /// </summary>
        public Action OnDisposed { get; set; }
    }
}
