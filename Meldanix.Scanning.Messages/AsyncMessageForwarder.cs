using System;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.ServiceModel;
using Meldanix.ServiceModel.Messages;
using System.Threading.Tasks.Dataflow;

namespace Meldanix.Scanning.Messages
{
    /// <summary>
    /// Options for AsyncMessageForwarder. With the default capacity of 1, a sender waits while a
    /// message is still queued or being handled.
    /// </summary>
    public sealed class MessageForwarderOptions
    {
        /// <summary>
        /// Passing this as BoundedCapacity removes the limit, so SendAsync never waits for room.
        /// </summary>
        public const int Unbounded = DataflowBlockOptions.Unbounded;

        public TaskScheduler TaskScheduler { get; set; }

        public int BoundedCapacity { get; set; } = 1;
    }
    
    /// <summary>
    /// Forwards messages one at a time, in the order they arrive, to a receiver through an
    /// ActionBlock.
    /// </summary>
    public sealed class AsyncMessageForwarder<TMessage> : IMessageTarget<TMessage>
    {
        private readonly ActionBlock<TMessage> _messageForwarder;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="target">The target that will receive forwarded messages.</param>
        /// <param name="options">(optional) Specifies options for the underlying message buffers used to queue up messages.</param>
        /// <exception cref="ArgumentNullException"><paramref name="target"/> is null</exception>
        public AsyncMessageForwarder(IAsyncMessageTarget<TMessage> target, MessageForwarderOptions options = null)
            : this(target.SendAsync, options)
        {
            // Too late to do any good: the base initializer runs first and reads target.SendAsync,
            // so a null target throws NullReferenceException there.
            if (target == null)
                throw new ArgumentNullException(nameof(target));
        }
        
        public AsyncMessageForwarder(Func<TMessage, Task> sendAsync, MessageForwarderOptions options = null)
        {
            if (sendAsync == null)
                throw new ArgumentNullException(nameof(sendAsync));
            
            _messageForwarder = new ActionBlock<TMessage>(sendAsync, GetForwarderBlockOptions(options));
        }

        public AsyncMessageForwarder(Action<TMessage> send, MessageForwarderOptions options = null)
        {
            if (send == null)
                throw new ArgumentNullException(nameof(send));
            
            _messageForwarder = new ActionBlock<TMessage>(send, GetForwarderBlockOptions(options));
        }

        /// <summary>
        /// A null options object means the defaults: capacity 1 and the default scheduler.
        /// </summary>
        private static ExecutionDataflowBlockOptions GetForwarderBlockOptions(MessageForwarderOptions options)
        {
            options = options ?? new MessageForwarderOptions();

            // NOTE: SynchronizationContext is deliberately not propagated to guard against blocking on send of calls
            return
                new ExecutionDataflowBlockOptions()
                {
                    EnsureOrdered = true,
                    BoundedCapacity = options.BoundedCapacity,
                    // Handlers should not be executed in parallel
                    MaxDegreeOfParallelism = 1,
                    TaskScheduler = options.TaskScheduler ?? TaskScheduler.Default
                };
        }

        #region IMessageTarget<TMessage> Implementation

        /// <summary>
        /// Asynchronously sends a message to the target.
        /// </summary>
        /// <param name="message">The message to send.</param>
        /// <returns>A task that completes after the send operation is accepted. The send operation may not be
        /// complete.</returns>
        public async Task SendAsync(TMessage message)
        {
            // Waits only until the block accepts the message, not until it has been handled. It
            // returns false once the block is faulted or complete.
            bool accepted = await _messageForwarder.SendAsync(message).ConfigureAwait(false);
            // Awaiting the faulted Completion rethrows the handler's exception to this sender,
            // instead of reporting only that the message was refused.
            if (_messageForwarder.Completion.IsFaulted)
                await _messageForwarder.Completion.ConfigureAwait(false);

            // A refusal with no fault, for example after completion, ends up as
            // InvalidOperationException.
            RContract.Assert<InvalidOperationException>(() => accepted);
        }

        /// <summary>
        /// Blocks the caller until the message is accepted. Clearing the synchronization context
        /// stops the awaits from needing the blocked thread to continue.
        /// </summary>
        void ISyncMessageTarget<TMessage>.Send(TMessage message)
        {
            using (SynchronizationContextScope.Enter(null))
            SendAsync(message).GetAwaiter().GetResult();
        }

        #endregion
    }
}
