using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks.Dataflow;
using Meldanix.ServiceModel;

namespace Meldanix.Scanning.Dataflow
{
    public static class DataflowExtensions
    {
        /// <summary>
        /// Consumes all pending output in <paramref name="sourceBlock"/>.
        /// </summary>
        /// <typeparam name="TOutput">The type of value that the source emits.</typeparam>
        /// <param name="sourceBlock">The source from which to retrieve all remaining messages.</param>
        /// <returns>All pending values, or an empty list if none were found.</returns>
        /// <remarks>
        /// This method assumes the <paramref name="sourceBlock"/> is in a state such that a value can be emitted if present.
        /// In other words, the state of the source block is expected to have already been set such that it will emit
        /// one element, multiple elements, or no elements.
        /// </remarks>
        public static IList<TOutput> ConsumePendingOutput<TOutput>(this ISourceBlock<TOutput> sourceBlock)
        {
            if(sourceBlock == null)
                throw new ArgumentNullException("sourceBlock");

            IList<TOutput> results;
            // The returned list is never null, even if TryReceiveAll produces none.
            sourceBlock.TryReceiveAll(out results);
            return results ?? new List<TOutput>();
        }
        
        /// <summary>
        /// Checks to see if there are any pending items in the source block.
        /// </summary>
        /// <typeparam name="TOutput">The output value type</typeparam>
        /// <param name="source">The source block (that must also implement the IReceivableSourceBlock interface).</param>
        /// <param name="items">The items.</param>
        /// <returns><c>true</c> if this source contains data that may be received</returns>
        /// <remarks>
        /// If the <paramref name="source" /> does not implement <see cref="IReceivableSourceBlock{TOutput}" />, this method will
        /// repetitively call <see cref="DataflowBlock.Receive{TOutput}(ISourceBlock{TOutput}, TimeSpan)" /> until an exception
        /// indicates the source is not in a state to emit any more data.
        /// </remarks>
        public static Boolean TryReceiveAll<TOutput>(this ISourceBlock<TOutput> source, out IList<TOutput> items)
        {
            RContract.RequiresNotNull(source, nameof(source));

            var receivableSource = source as IReceivableSourceBlock<TOutput>;

            // Receivable blocks drain atomically, and their TryReceiveAll can leave items null
            // when there is nothing to take.
            if (receivableSource != null)
                return receivableSource.TryReceiveAll(out items);

            items = new List<TOutput>();
            while (true)
            {
                try
                {
                    // A one-tick timeout turns Receive into a near non-blocking poll, so the loop
                    // stops as soon as no item is ready.
                    var datum = DataflowBlock.Receive(source, TimeSpan.FromTicks(1));
                    items.Add(datum);
                }
                catch (TimeoutException)
                {
                    // A timeout means no item was available right now, although more could arrive
                    // later.
                    break;
                }
                catch (InvalidOperationException)
                {
                    // InvalidOperationException means the source has completed and will emit
                    // nothing more.
                    break;
                }
            }

            // The return value is true only if at least one item was collected; the list is
            // returned even when empty.
            return items.Any();
        }
        
        /// <summary>
        /// Converts a <see cref="DataflowBlockOptions"/> to <see cref="ExecutionDataflowBlockOptions"/> setting the degree of parallelism to 1.
        /// </summary>
        /// <param name="options"></param>
        internal static ExecutionDataflowBlockOptions ToExecutionOptions(this DataflowBlockOptions options)
        {
            if(options == null)
                throw new ArgumentNullException("options");
            
            return new ExecutionDataflowBlockOptions
                   {
                       MaxDegreeOfParallelism = 1,
                       BoundedCapacity = options.BoundedCapacity,
                       CancellationToken = options.CancellationToken,
                       EnsureOrdered = options.EnsureOrdered,
                       MaxMessagesPerTask = options.MaxMessagesPerTask,
                       NameFormat = options.NameFormat,
                       TaskScheduler = options.TaskScheduler
                   };
        }
    }
}
