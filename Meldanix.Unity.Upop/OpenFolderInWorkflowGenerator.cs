using System;


namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Generates a UPOP file or link to open a folder to a workflow item within a Unity Client.
    /// </summary>
    public class OpenFolderInWorkflowGenerator
        : UpopGenerator, IUpopFileGenerator, IUpopLinkGenerator
    {
        /// <summary>
        /// Sent as the action's content type so the client treats the ID as a folder rather than a
        /// Work View object; the same action type is shared with the Work View workflow generator.
        /// </summary>
        private const string ContentType = "Folder";

        /// <summary>
        /// Gets the ID of the Document Management folder to open.
        /// </summary>
        public long FolderID { get; internal set; }

        /// <summary>
        /// Gets the workflow lifecycle ID of the queue to open the folder to.
        /// </summary>
        public long LifecycleID { get; internal set; }

        /// <summary>
        /// Gets the queue to open the folder in the workflow to.
        /// </summary>
        public long QueueID { get; internal set; }

        /// <summary>
        /// Internal so instances are only created inside this assembly, where the IDs are assigned
        /// through the internal setters.
        /// </summary>
        internal OpenFolderInWorkflowGenerator()
        {
        }

        /// <summary>
        /// Ensures the folder, lifecycle and queue IDs are set.
        /// </summary>
        protected void Validate()
        {
            // Zero is the default of an unset long, so this also rejects a generator whose IDs
            // were never assigned.
            if (FolderID <= 0)
            {
                throw new InvalidOperationException("FolderID must be greater than zero");
            }
            if (LifecycleID <= 0)
            {
                throw new InvalidOperationException("LifecycleID must be greater than zero");
            }
            if (QueueID <= 0)
            {
                throw new InvalidOperationException("QueueID must be greater than zero");
            }
        }

        /// <summary>
        /// Used to generate the UPOP file.
        /// </summary>
        /// <returns>An in-memory UPOP file.</returns>
        /// <exception cref="System.InvalidOperationException">The
        /// FolderID must be set.-or-The LifecycleID must be set.-or-The QueueID must 
        /// be set.</exception>
        public PageData CreateUpopFile()
        {
            // Validation runs before building the action so an invalid ID throws
            // InvalidOperationException and no unsigned or partial file is produced.
            Validate();
            return CreateUpopFile(LoadActionValues());
        }

        /// <summary>
        /// Used to generate the URL.
        /// </summary>
        /// <returns>A URL string.</returns>
        /// <exception cref="System.InvalidOperationException">The 
        /// FolderID must be set.-or-The LifecycleID must be set.-or-The QueueID must 
        /// be set</exception>
        public string CreateUpopLink()
        {
            Validate();
            return CreateUpopLink(LoadActionValues());
        }

        /// <summary>
        /// No ClassID is set here; folders are identified by ID and content type alone.
        /// </summary>
        private Meldanix.Canvas.Automation.OpenItemInWorkflowAction LoadActionValues()
        {
            return new Meldanix.Canvas.Automation.OpenItemInWorkflowAction
                {
                    ID = FolderID,
                    LifecycleID = LifecycleID,
                    QueueID = QueueID,
                    ContentType = ContentType,
                };
        }
    }
}
