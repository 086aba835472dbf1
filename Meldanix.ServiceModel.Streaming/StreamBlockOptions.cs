using System.Threading;
using System.Threading.Tasks.Dataflow;

namespace Meldanix.ServiceModel.Streaming
{
    /// <summary>
    /// Options for a <see cref="StreamReaderBlock{T}"/> or <see cref="StreamWriterBlock{T}"/>.
    /// </summary>
    public class StreamBlockOptions
    {
        /// <summary>
        /// How many items the block holds in memory, or <see cref="DataflowBlockOptions.Unbounded"/>.
        /// </summary>
        public int BoundedCapacity { get; set; } = DataflowBlockOptions.Unbounded;

        /// <summary>
        /// Whether the block closes its stream once it has completed.
        /// </summary>
        public bool CloseStream { get; set; }

        /// <summary>
        /// Cancels the block.
        /// </summary>
        public CancellationToken CancellationToken { get; set; } = CancellationToken.None;
    }
}
