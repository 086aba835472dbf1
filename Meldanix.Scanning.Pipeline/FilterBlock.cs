using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using Meldanix.Scanning.Dataflow;
using Meldanix.ServiceModel;

namespace Meldanix.Scanning.Pipeline
{
    /// <summary>
    /// Represents an extended <see cref="IPropagatorBlock{TInput, TOutput}"/>
    /// with support for asynchronous data production and filter completion handling.
    /// </summary>
    public sealed class FilterBlock<TInput, TOutput>
        : IPropagatorBlock<TInput, TOutput>,
            IReceivableSourceBlock<TOutput>
    {
        #region Private members

        /// <summary>
        /// Queried once per record and again when the block completes, so its Complete output
        /// follows every transformed record.
        /// </summary>
        private readonly IFilter<TInput, TOutput> _filter;
        private readonly TransformManyBlock<TInput, TOutput> _filterTransformBlock;
        private readonly BufferBlock<TOutput> _completionBlock;

        /// <summary>
        /// Returns the default <see cref="ExecutionDataflowBlockOptions"/> to use.
        /// </summary>
        private static ExecutionDataflowBlockOptions GetDefaultBlockOptions(
            IFilter<TInput, TOutput> filter, CancellationToken token = default)
        {
            // Determine the appropriate data flow block options.
            var maxDegreeOfParallelism = filter.IsThreadSafe ? Environment.ProcessorCount : 1;
            // With a thread-safe filter on an 8-core machine, up to 8 records transform at once
            // and at most 8 wait in the input; a filter that is not thread-safe gets 1 and 1.
            return new ExecutionDataflowBlockOptions
            {
                // Ensure sequential data production.
                EnsureOrdered = true,
                // Buffer enough for all tasks to produce records.
                BoundedCapacity = maxDegreeOfParallelism,
                // Allow only one transform per thread task to run at a time.
                MaxDegreeOfParallelism = maxDegreeOfParallelism,
                // Set the cancellation token.
                CancellationToken = token
            };
        }

        #endregion Private members

        #region Public members

        /// <summary>
        /// Completes only after the filter's completion records are buffered and every buffered
        /// record has been taken, so an unread output keeps this task pending.
        /// </summary>
        public Task Completion { get; }

        /// <summary>
        /// The default options read filter.IsThreadSafe before this body runs, so a null filter
        /// fails in that call rather than at the check below.
        /// </summary>
        public FilterBlock(IFilter<TInput, TOutput> filter)
            : this(filter, GetDefaultBlockOptions(filter))
        {
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }
        }

        public FilterBlock(
            IFilter<TInput, TOutput> filter,
            CancellationToken token)
            : this(filter, GetDefaultBlockOptions(filter, token))
        {
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }
        }

        /// <summary>
        /// Options are used as given, so a caller here chooses its own parallelism, capacity and
        /// cancellation.
        /// </summary>
        internal FilterBlock(
            IFilter<TInput, TOutput> filter,
            ExecutionDataflowBlockOptions blockOptions)
        {
            // Verify arguments.
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }
            if (blockOptions == null)
            {
                throw new ArgumentNullException(nameof(blockOptions));
            }
            _filter = filter;

            // Create a ditaflow block from the filter.
            _filterTransformBlock = new TransformManyBlock<TInput, TOutput>(
                item => _filter.ApplyAsync(item), blockOptions);

            // Buffer all records, ensuring order.
            _completionBlock = new BufferBlock<TOutput>(
                new DataflowBlockOptions
                {
                    EnsureOrdered = true,
                    CancellationToken = blockOptions.CancellationToken
                });

            // Link the blocks, but do not propegate completion.
            _filterTransformBlock.LinkTo(
                _completionBlock,
                new DataflowLinkOptions { PropagateCompletion = false });

            // Propegate completion after records are complete.
            Completion = CompletionAsync();
        }

        public IDisposable LinkTo(
            ITargetBlock<TOutput> target, DataflowLinkOptions linkOptions)
        {
            // Targets link to the buffer, so they see transformed records and then the filter's
            // completion records, in that order.
            return _completionBlock.LinkTo(target, linkOptions);
        }

        public void Complete()
        {
            // Completing the transform block is what lets CompletionAsync ask the filter for its
            // remaining records.
            _filterTransformBlock.Complete();
        }

        public bool TryReceive(Predicate<TOutput> filter, out TOutput item)
        {
            return _completionBlock.TryReceive(filter, out item);
        }

        public bool TryReceiveAll(out IList<TOutput> items)
        {
            return _completionBlock.TryReceiveAll(out items);
        }

        #endregion Public members

        #region Private methods

        /// <summary>
        /// Produces records at the end of pipeline block processing.
        /// </summary>
        private async Task CompletionAsync()
        {
            // Handle any exceptions.
            try
            {
                // Wait until pipeline block processing is complete.
                await _filterTransformBlock.Completion.ConfigureAwait(false);

                // Produce any pending records.
                foreach (var record in _filter.Complete())
                {
                    // The buffer is unbounded, so SendAsync only declines once it has completed or
                    // faulted.
                    var accepted = await _completionBlock.SendAsync(record)
                                        .ConfigureAwait(false);

                    // Expect the completion block to remain open.
                    RContract.Assert<InvalidOperationException>(() => accepted, "");
                }

                // Indicate that no more records will be produced.
                _completionBlock.Complete();
            }
            catch (Exception ex)
            {
                // Forward any errors to the completion block.
                ((IDataflowBlock)_completionBlock).Fault(ex);
            }

            // Wait for the completion block to complete processing records.
            await _completionBlock.Completion.ConfigureAwait(false);
        }

        #region IPropegatorBlock

        /// <summary>
        /// Offers go to the transform block, whose bounded capacity gives upstream sources
        /// back-pressure.
        /// </summary>
        DataflowMessageStatus ITargetBlock<TInput>.OfferMessage(
            DataflowMessageHeader messageHeader,
            TInput messageValue,
            ISourceBlock<TInput> source,
            bool consumeToAccept)
        {
            return ((ITargetBlock<TInput>)_filterTransformBlock).OfferMessage(
                messageHeader, messageValue, source, consumeToAccept);
        }

        TOutput ISourceBlock<TOutput>.ConsumeMessage(
            DataflowMessageHeader messageHeader,
            ITargetBlock<TOutput> target,
            out bool messageConsumed)
        {
            return ((ISourceBlock<TOutput>)_completionBlock).ConsumeMessage(
                messageHeader, target, out messageConsumed);
        }

        bool ISourceBlock<TOutput>.ReserveMessage(
            DataflowMessageHeader messageHeader,
            ITargetBlock<TOutput> target)
        {
            return ((ISourceBlock<TOutput>)_completionBlock).ReserveMessage(
                messageHeader, target);
        }

        void ISourceBlock<TOutput>.ReleaseReservation(
            DataflowMessageHeader messageHeader,
            ITargetBlock<TOutput> target)
        {
            ((ISourceBlock<TOutput>)_completionBlock).ReleaseReservation(
                messageHeader, target);
        }

        /// <summary>
        /// A fault reaches the transform block first; CompletionAsync then forwards it to the
        /// buffer, so Completion faults too.
        /// </summary>
        void IDataflowBlock.Fault(Exception exception)
        {
            ((IDataflowBlock)_filterTransformBlock).Fault(exception);
        }

        #endregion

        #endregion Private methods
    }

    /// <summary>
    /// Provides a base class for <see cref="IFilter{TInput, TOutput}"/> contracts.
    /// </summary>
    internal abstract class FilterContract<TInput, TOutput> : IFilter<TInput, TOutput>
    {
        /// <summary>
        /// Not thread-safe, so a FilterBlock built on this contract gets one worker and a capacity
        /// of one.
        /// </summary>
        bool IFilter<TInput, TOutput>.IsThreadSafe => false;
        Task<IEnumerable<TOutput>> IFilter<TInput, TOutput>.ApplyAsync(TInput item)
        {
            // Returns a null task and a null sequence, with no records.
            return null;
        }
        IEnumerable<TOutput> IFilter<TInput, TOutput>.Complete()
        {
            return null;
        }
    }
}
