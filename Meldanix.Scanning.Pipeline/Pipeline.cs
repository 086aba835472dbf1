/*
 * Runs data records through an ordered chain of dataflow blocks and a finishing block, and exposes
 * the whole chain as one propagator block. Items enter an input buffer through Post or
 * OfferMessage, pass through each filter block in turn, are gathered into lists for the finisher,
 * and leave through an output buffer that callers read with TryReceive, TryReceiveAll or LinkTo.
 * The static RunAsync wires these links while the pipeline is being constructed, and its task
 * becomes the pipeline's Completion. Complete and Fault act only on the input buffer, and the
 * links carry that completion down to the output buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using Meldanix.Scanning.Dataflow;

namespace Meldanix.Scanning.Pipeline
{
    /// <summary>
    /// Represents an <see cref="IFilter"/> pipeline for data records.
    /// </summary>
    public class Pipeline<TInput, TOutput>
        : IPropagatorBlock<TInput, TOutput>,
            IReceivableSourceBlock<TOutput>
    {
        #region Private members

        /// <summary>
        /// Head of the chain that receives every incoming item; unlike the output buffer, it is
        /// created with the cancellation token.
        /// </summary>
        private readonly IPropagatorBlock<TInput, TInput> _inputBuffer;
        private readonly IReceivableSourceBlock<TOutput> _outputBuffer;

        #endregion Private members

        #region Public members

        /// <summary>
        /// Task returned by Pipeline.RunAsync, which finishes when the output buffer completes. A
        /// buffer block completes only after its buffered items have been received, so this task
        /// stays pending until consumers drain the output.
        /// </summary>
        public Task Completion { get; }

        /// <remarks>
        /// Explicit filter of type <see cref="IFilter{TInput}"/> are allowed in interest
        /// of covariance supported by the CLR.
        /// <para/>
        /// <para>
        /// https://github.com/dotnet/corefx/issues/9554#issuecomment-297816873
        /// </para>
        /// </remarks>
        public Pipeline(
            IEnumerable<IFilter<TInput>> filters,
            IFilter<IList<TInput>, TOutput> finisher,
            CancellationToken token)
            : this(
                blocks: filters
                            .Select(filter => new FilterBlock<TInput, TInput>(
                                (IFilter<TInput, TInput>)filter, token)),
                finisher: new FilterBlock<IList<TInput>, TOutput>(finisher), token)
        {
            if (filters == null)
            {
                throw new ArgumentNullException(nameof(filters));
            }
            if (finisher == null)
            {
                throw new ArgumentNullException(nameof(finisher));
            }
        }

        /// <summary>
        /// Accepts any propagator blocks. RunAsync runs synchronously up to its first await, so all
        /// links are in place before this constructor returns, and argument errors in RunAsync
        /// fault Completion instead of throwing here.
        /// </summary>
        internal Pipeline(
            IEnumerable<IPropagatorBlock<TInput, TInput>> blocks,
            IPropagatorBlock<IList<TInput>, TOutput> finisher,
            CancellationToken token)
        {
            // Verify arguments.
            if (blocks == null)
            {
                throw new ArgumentNullException(nameof(blocks));
            }
            if (finisher == null)
            {
                throw new ArgumentNullException(nameof(finisher));
            }

            // Create input and output buffers.
            _inputBuffer = new BufferBlock<TInput>(
                new DataflowBlockOptions { EnsureOrdered = true, CancellationToken = token });
            // Not tied to the token, so the token does not end it directly; it ends through
            // completion propagated from the finisher link.
            var outputBuffer = new BufferBlock<TOutput>(
                new DataflowBlockOptions { EnsureOrdered = true });
            _outputBuffer = outputBuffer;

            // Propegate completion from the input buffer through the pipeline.
            Completion = Pipeline.RunAsync<TInput, TOutput>(
                _inputBuffer, blocks, finisher, outputBuffer);
        }

        /// <summary>
        /// Completion set here flows through every propagating link: filter blocks, gather block,
        /// finisher and finally the output buffer.
        /// </summary>
        public void Complete()
        {
            _inputBuffer.Complete();
        }

        /// <summary>
        /// The fault travels down the same completion-propagating links, so Completion ends
        /// faulted.
        /// </summary>
        public void Fault(Exception exception)
        {
            _inputBuffer.Fault(exception);
        }

        /// <summary>
        /// Rejects nulls and turns a declined Post into an exception, so a caller is not left
        /// unaware that an item was dropped after Complete, Fault or cancellation.
        /// </summary>
        public void Post(TInput item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            if (!_inputBuffer.Post(item))
            {
                throw new InvalidOperationException(
                    "The pipeline stopped accepting items.");
            }
        }

        public IList<TOutput> ConsumePendingOutput()
        {
            return _outputBuffer.ConsumePendingOutput();
        }

        /// <summary>
        /// Targets linked here take items from the output buffer in competition with TryReceive and
        /// TryReceiveAll.
        /// </summary>
        public IDisposable LinkTo(
            ITargetBlock<TOutput> target, DataflowLinkOptions linkOptions)
        {
            return _outputBuffer.LinkTo(target, linkOptions);
        }

        #region IPropegatorBlock

        /// <summary>
        /// Lets upstream dataflow sources link into the pipeline; their offers go straight to the
        /// input buffer.
        /// </summary>
        DataflowMessageStatus ITargetBlock<TInput>.OfferMessage(
            DataflowMessageHeader messageHeader,
            TInput messageValue,
            ISourceBlock<TInput> source,
            bool consumeToAccept)
        {
            return _inputBuffer.OfferMessage(
                messageHeader, messageValue, source, consumeToAccept);
        }

        /// <summary>
        /// These source-side members delegate to the output buffer, so linked targets can reserve
        /// and consume its items through the pipeline.
        /// </summary>
        TOutput ISourceBlock<TOutput>.ConsumeMessage(
            DataflowMessageHeader messageHeader,
            ITargetBlock<TOutput> target,
            out bool messageConsumed)
        {
            return _outputBuffer.ConsumeMessage(
                messageHeader, target, out messageConsumed);
        }

        bool ISourceBlock<TOutput>.ReserveMessage(
            DataflowMessageHeader messageHeader, ITargetBlock<TOutput> target)
        {
            return _outputBuffer.ReserveMessage(messageHeader, target);
        }

        void ISourceBlock<TOutput>.ReleaseReservation(
            DataflowMessageHeader messageHeader, ITargetBlock<TOutput> target)
        {
            _outputBuffer.ReleaseReservation(messageHeader, target);
        }

        #endregion IPropegatorBlock

        public bool TryReceive(Predicate<TOutput> filter, out TOutput item)
        {
            return _outputBuffer.TryReceive(filter, out item);
        }

        public bool TryReceiveAll(out IList<TOutput> items)
        {
            return _outputBuffer.TryReceiveAll(out items);
        }

        #endregion Public members
    }

    /// <summary>
    /// Holds the linking routine whose task the generic pipeline uses as its Completion.
    /// </summary>
    internal static class Pipeline
    {
        /// <summary>
        /// Configures the blocks for asynchronous processing.
        /// </summary>
        public static async Task RunAsync<TInput, TOutput>(
            ISourceBlock<TInput> source,
            IEnumerable<IPropagatorBlock<TInput, TInput>> blocks,
            IPropagatorBlock<IList<TInput>, TOutput> finisher,
            ITargetBlock<TOutput> target)
        {
            // Verify arguments.
            if (source == null)
            {
                // Because RunAsync is async, these exceptions fault the returned task instead of
                // reaching the caller synchronously.
                throw new ArgumentNullException(nameof(source));
            }
            if (blocks == null)
            {
                throw new ArgumentNullException(nameof(blocks));
            }
            if (finisher == null)
            {
                throw new ArgumentNullException(nameof(finisher));
            }
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Create a link disposable collection.
            using (var disposable = new DisposableList<IDisposable>())
            {
                // Chain the pipeline blocks together.
                var currentSource = source;
                // Null blocks are skipped, and this enumeration is what creates the lazily
                // selected filter blocks, so a filter that is not an IFilter<TInput, TInput>
                // raises an InvalidCastException here. With filters A and B the chain is input
                // buffer, A, B, gather block, finisher, output buffer; with no blocks the gather
                // block reads straight from the input buffer.
                foreach (var block in blocks.Where(block => block != null))
                {
                    // Link the current source to the current block.
                    disposable.Add(currentSource.LinkTo(block,
                        new DataflowLinkOptions { PropagateCompletion = true }));

                    // Update the current source.
                    currentSource = block;
                }

                // Create a gather block for the item stream.
                var streamBlock = new GatherBlock<TInput>(currentSource);

                // Link the gather block to the finisher block.
                disposable.Add(streamBlock.LinkTo(finisher,
                    new DataflowLinkOptions { PropagateCompletion = true }));

                // Link the finisher block to the target block.
                disposable.Add(finisher.LinkTo(target,
                    new DataflowLinkOptions { PropagateCompletion = true }));

                // Wait for the pipeline to complete.
                await target.Completion.ConfigureAwait(false);
            }
        }
    }
}
