using System;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using Meldanix.ServiceModel;
using Meldanix.ServiceModel.Streaming;

namespace Meldanix.Scanning.Dataflow
{
    /// <summary>
    /// Options for configuring a CachingPipeBlock.
    /// </summary>
    /// <seealso cref="Meldanix.Scanning.Dataflow.CachingPipeBlock{T}"/>
    public class CachingPipeBlockOptions
    {
        /// <summary>
        /// The connector.
        /// </summary>
        IPipeConnector _connector = new LoopbackNamedPipeConnector();

        /// <summary>
        /// The capacity.
        /// </summary>
        int _boundedCapacity = DataflowBlockOptions.Unbounded;
        
        /// <summary>
        /// The maximum cache bytes,
        /// </summary>
        int _maxCacheBytes = -1;

        /// <summary>
        /// Gets or sets a <see cref="IPipeConnector"/> used for storing cached messages and/or data.
        /// </summary>
        /// <value>
        /// The connector.
        /// </value>
        /// <exception cref="ArgumentNullException">Connector</exception>
        /// <remarks>
        /// The pipe returned by the <see cref="IPipeConnector"/> must block when full.
        /// </remarks>
        public IPipeConnector Connector
        {
            get { return _connector; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Connector");
                _connector = value;
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="CancellationToken"/> used to cancel the <see cref="CachingPipeBlock{T}"/>
        /// </summary>
        /// <value>
        /// The cancellation token.
        /// </value>
        /// <remarks>
        /// Cancelling the <see cref="CachingPipeBlock{T}"/> will cancel any currently running
        /// async processing operations involving the <see cref="CachingPipeBlock{T}"/>.
        /// </remarks>
        public CancellationToken CancellationToken { get; set; } = CancellationToken.None;

        /// <summary>
        /// Gets or sets the bounded capacity.
        /// </summary>
        /// <value>
        /// The bounded capacity.
        /// </value>
        /// <exception cref="ArgumentOutOfRangeException">_boundedCapacity must be positive or equal to -1.</exception>
        /// <exception cref="ArgumentOutOfRangeException">BoundedCapacity</exception>
        public int BoundedCapacity
        {
            get { return _boundedCapacity; }
            set
            {
                // -1 (Unbounded) is the only value allowed that is not positive.
                if(value <= 0 && value != DataflowBlockOptions.Unbounded)
                    throw new ArgumentOutOfRangeException("BoundedCapacity");
                _boundedCapacity = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum bytes to cache, or -1 for unlimited.
        /// </summary>
        /// <value>
        /// The maximum bytes.
        /// </value>
        /// <exception cref="ArgumentOutOfRangeException">_maxBytes must be positive or equal to -1.</exception>
        /// <exception cref="ArgumentOutOfRangeException">MaxBytes</exception>
        public int MaxCacheBytes
        {
            get { return _maxCacheBytes; }
            set
            {
                // -1 means unlimited; zero and other negative values are rejected.
                if(value <= 0 && value != -1)
                    throw new ArgumentOutOfRangeException("MaxCacheBytes");
                _maxCacheBytes = value;
            }
        }
    }

    /// <summary>
    /// A <see cref="IPropagatorBlock{TInput,TOutput}"/> implementation whose input and output are separated by a pipe
    /// </summary>
    /// <typeparam name="T">the type of item to cache and emit</typeparam>
    /// <remarks>
    /// Items piped through this block are serialized with the supplied codec (as opposed to just warehousing
    /// their reference). This may cause a deep copy of the item, or similar behavior that departs from the
    /// normal behavior of a BufferBlock.
    /// </remarks>
    public sealed class CachingPipeBlock<T> : IPropagatorBlock<T, T>, IDisposable
    {
        /// <summary>
        /// The capacity.
        /// </summary>
        private readonly long _capacity;

        /// <summary>
        /// The pipe.
        /// </summary>
        private readonly PipeConnection _connection;

        /// <summary>
        /// The input count.
        /// </summary>
        private Int64 _count;

        /// <summary>
        /// The writer.
        /// </summary>
        private readonly ITargetBlock<T> _writer;

        /// <summary>
        /// The reader.
        /// </summary>
        private readonly ISourceBlock<T> _reader;

        /// <summary>
        /// Initializes a new instance of the CachingPipeBlock class.
        /// </summary>
        /// <param name="codec">The codec.</param>
        /// <param name="options">The options.</param>
        /// <exception cref="ArgumentNullException">codec</exception>
        /// <exception cref="InvalidOperationException">The connection source is not readable.</exception>
        /// <exception cref="InvalidOperationException">The connection target is not writable.</exception>
        public CachingPipeBlock(ICodec<T> codec, CachingPipeBlockOptions options = null)
        {
            if (codec == null)
                throw new ArgumentNullException("codec");

            options = options ?? new CachingPipeBlockOptions();

            // Unlimited becomes Int32.MaxValue because the connector needs a concrete byte
            // capacity.
            var capacity = (options.MaxCacheBytes == -1) ? Int32.MaxValue : options.MaxCacheBytes;

            _connection = options.Connector.Connect(capacity);
            // Both ends are checked before any block is built, so a bad connector fails at
            // construction.
            if(!_connection.Source.CanRead)
                throw new InvalidOperationException("The connection source is not readable.");
            if(!_connection.Target.CanWrite)
                throw new InvalidOperationException("The connection target is not writable.");

            // The item count limit is enforced here in OfferMessage, on top of the writer's own
            // bound.
            _capacity = options.BoundedCapacity;

            // The writer owns the pipe's write end and closes it on completion, which signals end
            // of data to the reader.
            _writer = new StreamWriterBlock<T>(codec, _connection.Target, new StreamBlockOptions
                                                                          {
                                                                              BoundedCapacity = options.BoundedCapacity,
                                                                              CloseStream = true,
                                                                              CancellationToken = options.CancellationToken
                                                                          });

            // A reader capacity of 1 keeps items held in the pipe rather than buffered in memory
            // as objects.
            _reader = new StreamReaderBlock<T>(codec, _connection.Source, new StreamBlockOptions
                                                                          {
                                                                              BoundedCapacity = 1,
                                                                              CloseStream = true,
                                                                              CancellationToken = options.CancellationToken
                                                                          });
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);

            // A block that is still running is faulted before the connection is closed, so blocked
            // reads and writes end with an error instead of hanging.
            if(!Completion.IsCompleted)
                Fault(new ObjectDisposedException(GetType().Name));
            _connection.Dispose();
        }
        
        /// <summary>
        /// Gets the number of items pending output.
        /// </summary>
        /// <value>
        /// The input count.
        /// </value>
        /// <remarks>
        /// Because the result includes items that are currently being offered to targets, the resulting number should only be used
        /// as an approximation of the number of outstanding unprocessed elements.
        /// </remarks>
        public Int64 InputCount { get { return _count; } }
        
        #region IDataflowBlock

        /// <summary>
        /// Gets a <see cref="Task"/> that represents the asynchronous completion of the dataflow block. 
        /// </summary>
        /// <returns>The task.</returns>
        public Task Completion { get { return _reader.Completion; } }

        /// <summary>
        /// Signals to the <see cref="IDataflowBlock"/> that it should not accept nor produce
        /// any more messages nor consume any more postponed messages.
        /// </summary>
        public void Complete()
        {
            // Only the writer is completed; the reader completes once it reaches the end of the
            // pipe stream.
            _writer.Complete();
        }
        
        /// <summary>
        /// Causes the <see cref="IDataflowBlock"/> to complete in a <see cref="TaskStatus.Faulted"/> state.
        /// </summary>
        /// <param name="exception">The <see cref="Exception"/> that caused the faulting.</param>
        public void Fault(Exception exception)
        {
            _writer.Fault(exception);
            // Both sides are faulted because faulting the writer alone would leave the reader
            // waiting on the pipe.
            _reader.Fault(exception);
        }

        #endregion

        #region ISourceBlock

        /// <summary>
        /// Links the <see cref="ISourceBlock"/> to the specified <see cref="ITargetBlock"/>.  Both completion and failure
        /// will be propagated from the source to the target.  Fault exceptions will be wrapped in an
        /// <see cref="AggregateException"/>.  Synchronous links perform zero buffering.
        /// Synchronous links also can be removed once the first value is successfully propagated.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="linkOptions"></param>
        /// <remarks>
        /// <see cref="DataflowLinkOptions.MaxMessages"/> is not supported. <see cref="DataflowLinkOptions.Append"/> is not supported.
        /// </remarks>
        public IDisposable LinkTo(ITargetBlock<T> target, DataflowLinkOptions linkOptions)
        {
            // Targets are linked through a counting wrapper, so messages delivered through the link
            // decrement the count.
            return _reader.LinkTo(new CountingTarget(this, target), linkOptions);
        }

        T ISourceBlock<T>.ConsumeMessage(DataflowMessageHeader messageHeader, ITargetBlock<T> target, out Boolean messageConsumed)
        {
            var result = _reader.ConsumeMessage(messageHeader, target, out messageConsumed);
            // The count drops even when messageConsumed is false.
            Interlocked.Decrement(ref _count);
            return result;
        }

        Boolean ISourceBlock<T>.ReserveMessage(DataflowMessageHeader messageHeader, ITargetBlock<T> target)
        {
            return _reader.ReserveMessage(messageHeader, target);
        }

        void ISourceBlock<T>.ReleaseReservation(DataflowMessageHeader messageHeader, ITargetBlock<T> target)
        {
            _reader.ReleaseReservation(messageHeader, target);
        }

        /// <summary>
        /// Forwards offers to a linked target with this block as source, so consumption is counted.
        /// </summary>
        private sealed class CountingTarget : ITargetBlock<T>
        {
            private readonly CachingPipeBlock<T> _owner;
            private readonly ITargetBlock<T> _target;

            public CountingTarget(CachingPipeBlock<T> owner, ITargetBlock<T> target)
            {
                _owner = owner;
                _target = target;
            }

            public Task Completion { get { return _target.Completion; } }

            public void Complete() { _target.Complete(); }

            public void Fault(Exception exception) { _target.Fault(exception); }

            public DataflowMessageStatus OfferMessage(DataflowMessageHeader messageHeader, T messageValue, ISourceBlock<T> source, bool consumeToAccept)
            {
                var result = _target.OfferMessage(messageHeader, messageValue, _owner, consumeToAccept);
                if (result == DataflowMessageStatus.Accepted && !consumeToAccept)
                    Interlocked.Decrement(ref _owner._count);
                return result;
            }
        }

        #endregion

        #region ITargetBlock

        /// <summary>
        /// Offers a <see cref="DataflowMessageHeader"/> and the associated message data value to this <see cref="ITargetBlock"/>.
        /// </summary>
        /// <param name="messageHeader">The <see cref="DataflowMessageHeader"/> of the offered message.</param>
        /// <param name="messageValue">The offered message payload.</param>
        /// <param name="source">The <see cref="ISourceBlock"/> offering the message.</param>
        /// <param name="consumeToAccept">Specifies whether the target should consume the message from <paramref name="source"/>.</param>
        /// <remarks>
        /// Messages offered via this method are buffered internally until a target accepts ownership of them.
        /// </remarks>
        public DataflowMessageStatus OfferMessage(DataflowMessageHeader messageHeader, T messageValue, ISourceBlock<T> source, bool consumeToAccept)
        {
            // Offers are postponed once the count reaches capacity. Example: with capacity 10 and
            // 10 items not yet consumed, the 11th offer is postponed.
            if (_capacity != DataflowBlockOptions.Unbounded
                && Interlocked.Read(ref _count) >= _capacity)
                    return DataflowMessageStatus.Postponed;
            
            var result = _writer.OfferMessage(messageHeader, messageValue, source, consumeToAccept);

            // Only accepted offers are counted; postponed or declined ones leave the count
            // unchanged.
            if(result == DataflowMessageStatus.Accepted)
                Interlocked.Increment(ref _count);

            return result;
        }

        #endregion
        
    }
}
