/*
 * Pairs a mime type with a deferred stream loader. Each GetStream call runs the loader again.
 * Nothing here keeps or disposes the returned streams.
 */
using System;
using System.IO;
using Meldanix.Common;

namespace Meldanix.Epic.ROI.Services.Models
{
    internal sealed class StreamData : IStreamData
    {
        private readonly Func<Stream> _streamLoader;

        public StreamData(string mimeType, Func<Stream> streamLoader)
        {
            Guard.VerifyArgumentNotNull(streamLoader, nameof(streamLoader));
            MimeType = mimeType;

            _streamLoader = streamLoader;
        }

        public string MimeType { get; }

        public Stream GetStream()
        {
            return _streamLoader();
        }
    }
}
