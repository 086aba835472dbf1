using System;


namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Generates a UPOP file or link to open a workflow queue of a Unity Client.
    /// </summary>
    public class OpenWorkflowLifecycleGenerator : UpopGenerator, IUpopLinkGenerator, IUpopFileGenerator
    {
        /// <summary>
        /// Gets the workflow queue's lifecycle ID.
        /// </summary>
        public long LifeCycleID { get; internal set; }

        /// <summary>
        /// Gets the workflow queue's ID to open.
        /// </summary>
        public long QueueID { get; internal set; }

        /// <summary>
        /// Internal; QueueUpopActions fills both IDs from a queue and its lifecycle.
        /// </summary>
        internal OpenWorkflowLifecycleGenerator()
        {
        }

        /// <summary>
        /// Used to generate the UPOP file.
        /// </summary>
        /// <returns>An in-memory UPOP file.</returns>
        /// <exception cref="System.InvalidOperationException">The QueueID was not set.-or-The 
        /// LifeCycleID was not set.</exception>
        public PageData CreateUpopFile()
        {
            // Throws before the action is built if either ID is zero or negative, for example when
            // the generator was constructed but never populated.
            Validate();

            var action = new Meldanix.Canvas.Automation.OpenWorkflowLifecycleAction
            {
                QueueId = QueueID,
                LifeCycleId = LifeCycleID,
            };

            return CreateUpopFile(action);
        }

        /// <summary>
        /// Used to generate the URL.
        /// </summary>
        /// <returns>A URL string.</returns>
        /// <exception cref="System.InvalidOperationException">The QueueID was not set.-or-The 
        /// LifeCycleID was not set.</exception>
        public string CreateUpopLink()
        {
            Validate();
            // The same action shape is built for the file and the link, so both open the same
            // queue.
            var action = new Meldanix.Canvas.Automation.OpenWorkflowLifecycleAction
            {
                QueueId = QueueID,
                LifeCycleId = LifeCycleID,
            };
            return CreateUpopLink(action);
        }

        void Validate()
        {
            // QueueID is checked first, so when both IDs are unset the message names QueueID.
            if (QueueID <= 0)
            {
                throw new InvalidOperationException("QueueID must be greater than zero.");
            }
            if (LifeCycleID <= 0)
            {
                throw new InvalidOperationException("LifeCycleID must be greater than zero.");
            }
        }
    }
}
