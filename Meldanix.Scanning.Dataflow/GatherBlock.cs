/*
 * Gathers every item a dataflow source produces into one list and offers that list as the block's
 * only output once the source finishes. The constructor starts the gathering loop and returns
 * without waiting for it. The loop fills a local list until the source has no more output, then
 * awaits the source's completion so that a fault or cancellation faults the output buffer instead
 * of posting a list. Every source-block member forwards to the inner buffer, so linking, receiving
 * and completion all follow that buffer.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace Meldanix.Scanning.Dataflow
{
    /// <summary>
    /// Receives every item of a source until the source completes, then offers them as one list
    /// and completes. A fault of the source faults the block.
    /// </summary>
    internal sealed class GatherBlock<T> : IReceivableSourceBlock<IList<T>>
    {
        /// <summary>
        /// Holds at most the one gathered list; its completion is the block's completion.
        /// </summary>
        private readonly BufferBlock<IList<T>> _output = new BufferBlock<IList<T>>();

        public GatherBlock(ISourceBlock<T> source)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            gatherAsync(source);
        }

        public Task Completion => _output.Completion;

        private async void gatherAsync(ISourceBlock<T> source)
        {
            var items = new List<T>();
            try
            {
                // OutputAvailableAsync returns false once the source is complete and drained,
                // which ends the loop. For example, three items followed by completion give a list
                // of three, and a source that completes empty gives an empty list, which is still
                // posted.
                while (await source.OutputAvailableAsync().ConfigureAwait(false))
                {
                    items.Add(await source.ReceiveAsync().ConfigureAwait(false));
                }
                // Rethrows the source's fault or cancellation.
                await source.Completion.ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ((IDataflowBlock)_output).Fault(e);
                // Returning here keeps a faulted block from also posting a partial list.
                return;
            }
            // The list is posted before Complete because the buffer declines posts once it has
            // been completed.
            _output.Post(items);
            _output.Complete();
        }

        public void Complete() => _output.Complete();

        public void Fault(Exception exception) => ((IDataflowBlock)_output).Fault(exception);

        public IDisposable LinkTo(ITargetBlock<IList<T>> target, DataflowLinkOptions linkOptions) => _output.LinkTo(target, linkOptions);

        public bool TryReceive(Predicate<IList<T>> filter, out IList<T> item) => _output.TryReceive(filter, out item);

        public bool TryReceiveAll(out IList<IList<T>> items) => _output.TryReceiveAll(out items);

        IList<T> ISourceBlock<IList<T>>.ConsumeMessage(DataflowMessageHeader messageHeader, ITargetBlock<IList<T>> target, out bool messageConsumed)
            => ((ISourceBlock<IList<T>>)_output).ConsumeMessage(messageHeader, target, out messageConsumed);

        bool ISourceBlock<IList<T>>.ReserveMessage(DataflowMessageHeader messageHeader, ITargetBlock<IList<T>> target)
            => ((ISourceBlock<IList<T>>)_output).ReserveMessage(messageHeader, target);

        void ISourceBlock<IList<T>>.ReleaseReservation(DataflowMessageHeader messageHeader, ITargetBlock<IList<T>> target)
            => ((ISourceBlock<IList<T>>)_output).ReleaseReservation(messageHeader, target);
    }
}
