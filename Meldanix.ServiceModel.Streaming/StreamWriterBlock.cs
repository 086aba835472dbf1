/*
 * Turns a stream into a dataflow target. Offered items land in an internal BufferBlock, and a
 * long-running task hands the encoder an enumerable that drains that buffer, then flushes the
 * stream and, if asked, closes it. Completion is that task rather than the buffer, so it ends only
 * after writing has finished. An encoder failure faults the buffer, so further offers are
 * declined.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace Meldanix.ServiceModel.Streaming
{
    /// <summary>
    /// A target block that encodes the items it accepts, in order, to a stream with an encoder.
    /// It completes once every accepted item is written (and the stream closed, when the options
    /// say so).
    /// </summary>
    public sealed class StreamWriterBlock<T> : ITargetBlock<T>
    {
        private readonly BufferBlock<T> _buffer;
        private readonly Task _completion;

        public StreamWriterBlock(IEncoder<T> encoder, Stream target, StreamBlockOptions options = null)
        {
            if (encoder == null)
                throw new ArgumentNullException(nameof(encoder));
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            if (!target.CanWrite)
                throw new ArgumentException("The target stream must be writable.", nameof(target));

            options = options ?? new StreamBlockOptions();
            _buffer = new BufferBlock<T>(new DataflowBlockOptions
            {
                BoundedCapacity = options.BoundedCapacity,
                CancellationToken = options.CancellationToken
            });
            // StartNew with an async method yields a task of a task. Unwrap gives the inner one,
            // which ends when write has finished rather than at its first await.
            _completion = Task.Factory.StartNew(() => write(encoder, target, options.CloseStream),
                options.CancellationToken, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();
        }

        private async Task write(IEncoder<T> encoder, Stream target, bool closeStream)
        {
            try
            {
                // Put consumes drain on this thread, so this call lasts until the buffer is
                // completed and emptied.
                encoder.Put(drain(), target);
                target.Flush();
            }
            catch (Exception ex)
            {
                ((IDataflowBlock)_buffer).Fault(ex);
                // Rethrowing makes Completion fault with the encoder's exception.
                throw;
            }
            finally
            {
                if (closeStream)
                    target.Dispose();
            }

            // Rethrows the buffer's fault or cancellation.
            await _buffer.Completion.ConfigureAwait(false);
        }

        private IEnumerable<T> drain()
        {
            // OutputAvailableAsync waits for an item and returns false once the buffer is
            // completed and empty. That ends the enumeration and lets Put return.
            while (_buffer.OutputAvailableAsync().GetAwaiter().GetResult())
            {
                T item;
                if (_buffer.TryReceive(out item))
                    yield return item;
            }
        }

        public Task Completion => _completion;

        public void Complete() => _buffer.Complete();

        public void Fault(Exception exception) => ((IDataflowBlock)_buffer).Fault(exception);

        public DataflowMessageStatus OfferMessage(DataflowMessageHeader messageHeader, T messageValue, ISourceBlock<T> source, bool consumeToAccept)
        {
            return ((ITargetBlock<T>)_buffer).OfferMessage(messageHeader, messageValue, source, consumeToAccept);
        }
    }
}
