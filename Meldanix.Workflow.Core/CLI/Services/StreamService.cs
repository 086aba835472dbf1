/*
 * Creates file streams, copies between streams and writes byte ranges through IStreamService,
 * checking arguments before each call. Streams it creates belong to the caller to dispose.
 */
using System.IO;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.CLI.Services;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.CLI.Services
{
    [ExcludeFromUnitTestCodeCoverage("This class exists to remove the requirement of using MS fakes from our test projects.")]
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IStreamService))]
    internal class StreamService : IStreamService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StreamService" /> class.
        /// </summary>
        public StreamService()
        {
        }

        /// <inheritdoc />
        public Stream CreateFileStream(string path, FileMode mode)
        {
            Guard.StringIsNotNullOrWhitespace(path, nameof(path));
            // The mode decides whether the file must exist or is created, truncated or appended;
            // FileMode.Open on a missing file throws FileNotFoundException.
            return new FileStream(path, mode);
        }

        /// <inheritdoc />
        public void CopyStreamToStream(Stream source, Stream dest)
        {
            Guard.VerifyArgumentNotNull(source, nameof(source));
            Guard.VerifyArgumentNotNull(dest, nameof(dest));
            // Copies from the source's current position to its end, writing at the destination's
            // current position.
            source.CopyTo(dest);
        }

        /// <inheritdoc />
        public void Write(Stream stream, byte[] buffer, int offset, int count)
        {
            Guard.VerifyArgumentNotNull(stream, nameof(stream));
            Guard.VerifyArgumentNotNull(buffer, nameof(buffer));
            Guard.VerifyArgumentGreaterThanEqualZero(offset, nameof(offset));
            // The guards only check that each value is non-negative; Stream.Write still throws
            // when offset plus count exceeds the buffer, as with offset 8 and count 4 on a 10-byte
            // buffer.
            Guard.VerifyArgumentGreaterThanEqualZero(count, nameof(count));
            stream.Write(buffer, offset, count);
        }
    }
}
