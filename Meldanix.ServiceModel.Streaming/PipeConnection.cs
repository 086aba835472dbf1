using System;
using System.IO;

namespace Meldanix.ServiceModel.Streaming
{
    /// <summary>
    /// A connected pipe: the end to read from, the end to write to, and the connector it came from.
    /// Disposing the connection closes both ends.
    /// </summary>
    public class PipeConnection : IDisposable
    {
        public PipeConnection(IPipeConnector connector, Stream source, Stream target, int maxCacheBytes = int.MaxValue)
        {
            if (connector == null)
                throw new ArgumentNullException(nameof(connector));
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            if (maxCacheBytes < 0)
                throw new ArgumentOutOfRangeException(nameof(maxCacheBytes));

            Connector = connector;
            Source = source;
            Target = target;
            MaxCacheBytes = maxCacheBytes;
        }

        /// <summary>
        /// The connector that made this connection.
        /// </summary>
        public IPipeConnector Connector { get; }

        /// <summary>
        /// The read end of the pipe.
        /// </summary>
        public Stream Source { get; }

        /// <summary>
        /// The write end of the pipe.
        /// </summary>
        public Stream Target { get; }

        /// <summary>
        /// How many bytes written to the pipe may wait for the reader before the writer waits.
        /// </summary>
        public int MaxCacheBytes { get; }

        public void Dispose()
        {
            Target.Dispose();
            Source.Dispose();
        }
    }
}
