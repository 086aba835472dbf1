/*
 * Turns a stream into a dataflow source. The constructor starts a long-running task that pulls
 * items from the decoder and posts them into an internal BufferBlock, and every source-block
 * member passes through to that buffer. The buffer completes when the decoder runs out of items,
 * or faults with whatever the decoder or the send threw. Linking, receiving and reservations all
 * act directly on the buffer.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace Meldanix.ServiceModel.Streaming
{
    /// <summary>
    /// A source block that offers the items a decoder reads from a stream, in order, and completes
    /// at the end of the stream (closing it, when the options say so).
    /// </summary>
    public sealed class StreamReaderBlock<T> : IReceivableSourceBlock<T>
    {
        /// <summary>
        /// Holds decoded items until consumers take them; its capacity and cancellation come from
        /// the options.
        /// </summary>
        private readonly BufferBlock<T> _buffer;

        public StreamReaderBlock(IDecoder<T> decoder, Stream source, StreamBlockOptions options = null)
        {
            if (decoder == null)
                throw new ArgumentNullException(nameof(decoder));
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (!source.CanRead)
                throw new ArgumentException("The source stream must be readable.", nameof(source));

            options = options ?? new StreamBlockOptions();
            _buffer = new BufferBlock<T>(new DataflowBlockOptions
            {
                BoundedCapacity = options.BoundedCapacity,
                CancellationToken = options.CancellationToken
            });
            // A dedicated long-running thread suits read, which blocks on the stream and on each
            // send.
            Task.Factory.StartNew(() => read(decoder, source, options),
                options.CancellationToken, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        private void read(IDecoder<T> decoder, Stream source, StreamBlockOptions options)
        {
            try
            {
                // Each item is sent before the next is asked for. With BoundedCapacity 2 and no
                // consumer, the wait on the third send holds the loop, so nothing more is
                // requested from the decoder.
                foreach (var item in decoder.Take(source))
                {
                    // False once the block is faulted or cancelled: nothing more is wanted.
                    if (!_buffer.SendAsync(item, options.CancellationToken).GetAwaiter().GetResult())
                        return;
                }
                // Reached only after the decoder has yielded every item, so consumers see
                // completion after the last one.
                _buffer.Complete();
            }
            catch (Exception ex)
            {
                // Faults the buffer, so Completion carries the exception from the decoder or the
                // send to the consumers.
                Fault(ex);
            }
            finally
            {
                // Runs on every path, including the early return, so the stream is closed whenever
                // the options ask, however reading ended.
                if (options.CloseStream)
                    source.Dispose();
            }
        }

        public Task Completion => _buffer.Completion;

        public void Complete() => _buffer.Complete();

        public void Fault(Exception exception) => ((IDataflowBlock)_buffer).Fault(exception);

        public IDisposable LinkTo(ITargetBlock<T> target, DataflowLinkOptions linkOptions) => _buffer.LinkTo(target, linkOptions);

        public bool TryReceive(Predicate<T> filter, out T item) => _buffer.TryReceive(filter, out item);

        public bool TryReceiveAll(out System.Collections.Generic.IList<T> items) => _buffer.TryReceiveAll(out items);

        public T ConsumeMessage(DataflowMessageHeader messageHeader, ITargetBlock<T> target, out bool messageConsumed)
        {
            return ((ISourceBlock<T>)_buffer).ConsumeMessage(messageHeader, target, out messageConsumed);
        }

        public bool ReserveMessage(DataflowMessageHeader messageHeader, ITargetBlock<T> target)
        {
            return ((ISourceBlock<T>)_buffer).ReserveMessage(messageHeader, target);
        }

        public void ReleaseReservation(DataflowMessageHeader messageHeader, ITargetBlock<T> target)
        {
            ((ISourceBlock<T>)_buffer).ReleaseReservation(messageHeader, target);
        }
    }
}
