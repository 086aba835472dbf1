/*
 * Stamps profiling messages with ordering numbers and elapsed time before handing them to the base
 * writer. One static counter, raised atomically, gives every message from every writer a unique,
 * increasing Sequence. Each writer also takes a fixed local sequence at construction, drawn from
 * one of two static counters chosen by message type. Begin and End are meant as a pair on one
 * instance: Begin records the start time and End reports the time since it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Unity.Logging.Messages;
using Meldanix.Unity.Logging.Sinks;

namespace Meldanix.Unity.Logging
{
    /// <summary>
    /// A writer that logs profiling messages with sequence numbers and timing.
    /// </summary>
    internal class ProfileWriter : ContextWriterBase, IProfileWriter
    {
        private static int _localSequenceCounter;
        private static int _sequenceCounter;
        /// <summary>
        /// Database writers count from 10000, so the first one gets 10001, while the first other
        /// writer gets 1; this keeps the two ranges apart.
        /// </summary>
        private static int _dbNetLocalSequenceCounter = 10000;
        private readonly int _dbNetLocalSequence;
        private readonly int _localSequence;
        private DateTime _endTime = DateTime.MaxValue;
        private DateTime _startTime = DateTime.MinValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileWriter" /> class.
        /// </summary>
        /// <param name="messageType">The message type.</param>
        public ProfileWriter(MessageType messageType)
            : base(messageType)
        {
            // Only one of the two local sequence fields is set per writer; the other stays 0.
            if (messageType == MessageType.Database)
            {
                _dbNetLocalSequence = Interlocked.Increment(ref _dbNetLocalSequenceCounter);
            }
            else
            {
                _localSequence = Interlocked.Increment(ref _localSequenceCounter);
            }
        }

        /// <summary>
        /// Begins logging the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Begin(IMessage message)
        {
            if (message == null)
            {
                throw ArgumentExceptions.ObjectNull("message");
            }

            ContextWrapper wrapper = new ContextWrapper(message);
            int nextSequence = Interlocked.Increment(ref _sequenceCounter);
            wrapper.Sequence = nextSequence;
            wrapper.LocalSequence = _localSequence;
            // The message's type, not the writer's, decides which local sequence is sent.
            if (message.Type == MessageType.Database)
            {
                wrapper.LocalSequence = _dbNetLocalSequence;
            }

            // Each Begin overwrites this value, so after nested Begin calls on one instance, End
            // measures from the latest one.
            _startTime = DateTime.Now;
            WriteStart(wrapper);
        }

        /// <summary>
        /// Logs the end.
        /// </summary>
        /// <param name="message">The message.</param>
        public void End(IMessage message)
        {
            if (message == null)
            {
                throw ArgumentExceptions.ObjectNull("message");
            }

            ContextWrapper wrapper = new ContextWrapper(message);
            int nextSequence = Interlocked.Increment(ref _sequenceCounter);
            wrapper.Sequence = nextSequence;
            wrapper.LocalSequence = _localSequence;
            if (message.Type == MessageType.Database)
            {
                wrapper.LocalSequence = _dbNetLocalSequence;
            }

            _endTime = DateTime.Now;
            // Without a prior Begin, the start is still DateTime.MinValue and the span is measured
            // from that.
            TimeSpan difference = _endTime - _startTime;
            wrapper.TimeSpan = difference;
            WriteEnd(wrapper);
        }

        /// <summary>
        /// Writes logging values.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Write(IMessage message)
        {
            if (message == null)
            {
                throw ArgumentExceptions.ObjectNull("message");
            }

            ContextWrapper wrapper = new ContextWrapper(message);
            int nextSequence = Interlocked.Increment(ref _sequenceCounter);
            wrapper.Sequence = nextSequence;
            // Single writes are not part of a timed pair, so they carry local sequence 0.
            wrapper.LocalSequence = 0;
            if (message.Type == MessageType.Database)
            {
                wrapper.LocalSequence = 0;
            }

            Push(wrapper);
            WriteEnd(wrapper);
        }

        /// <summary>
        /// Writes logging values.
        /// </summary>
        /// <param name="messages">The messages.</param>
        public void Write(IEnumerable<IMessage> messages)
        {
            if (messages == null)
            {
                throw ArgumentExceptions.ObjectNull("messages");
            }

            // Example: with the counter at 41, three messages get Sequence 42, 43 and 44. Each is
            // also tagged with this writer's context ID and the process ID before the whole batch
            // goes to Log.Write.
            foreach (IMessage message in messages)
            {
                int nextSequence = Interlocked.Increment(ref _sequenceCounter);
                message.Sequence = nextSequence;
                message.LocalSequence = 0;
                message.ContextId = _id.ToString();
                message.ProcessID = ContextWriterBase.ProcessId;
            }

            Log.Write(messages);
        }
    }
}
