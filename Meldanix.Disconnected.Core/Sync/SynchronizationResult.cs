using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Meldanix.Disconnected.Core.Sync
{
    /// <summary>
    /// Represents the result of a client synchronization event.
    /// </summary>
    public sealed class SynchronizationResult
    {
        /// <summary>
        /// This list belongs to the instance. The constructor copies the caller's messages, so
        /// later changes to that sequence do not show here.
        /// </summary>
        private List<string> _messages;

        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizationResult"/> class.
        /// </summary>
        public SynchronizationResult(SyncResult result)
            : this(result, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizationResult"/> class.
        /// </summary>
        public SynchronizationResult(SyncResult result, IEnumerable<string> messages)
        {
            Result = result;
            if (messages == null)
            {
                _messages = new List<string>();
            }
            else
            {
                _messages = new List<string>(messages);
            }
        }

        /// <summary>
        /// <para>Gets the result of the synchronization.</para>
        /// <para><see cref="SyncResult.Success"/> when all objects to sync were pushed successfully.</para>
        /// <para><see cref="SyncResult.PartialSuccess"/> when there were errors that occurred during the sync, but at least some objects were pushed successfully.</para>
        /// <para><see cref="SyncResult.Failure"/> when no objects were pushed successfully.</para>
        /// </summary>
        public SyncResult Result { get; internal set; }

        /// <summary>
        /// Gets a read only collection of messages related to the synchronization result.  ToString() can also be used.
        /// </summary>
        public ReadOnlyCollection<string> Messages
        {
            // Each call returns a new read-only view over the live list, so messages added later
            // also appear through a view already handed out.
            get { return new ReadOnlyCollection<string>(_messages); }
        }

        internal void AddMessage(string message)
        {
            _messages.Add(message);
        }

        internal void AddMessageRange(IEnumerable<string> messages)
        {
            _messages.AddRange(messages);
        }

        public static SynchronizationResult Combine(IEnumerable<SynchronizationResult> results)
        {
            // The result starts as Failure and becomes Success only when every input is Success.
            // A mix where some input is Success or PartialSuccess gives PartialSuccess. An empty sequence gives Success with no
            // messages. The sequence is enumerated more than once.
            SynchronizationResult combinedResult = new SynchronizationResult(SyncResult.Failure);

            if (results.All(sr => sr.Result == SyncResult.Success))
            {
                combinedResult.Result = SyncResult.Success;
            }
            else if (results.Any(sr => sr.Result == SyncResult.Success || sr.Result == SyncResult.PartialSuccess))
            {
                combinedResult.Result = SyncResult.PartialSuccess;
            }

            foreach (SynchronizationResult result in results)
            {
                combinedResult.AddMessageRange(result.Messages);
            }

            return combinedResult;
        }
    }
}
