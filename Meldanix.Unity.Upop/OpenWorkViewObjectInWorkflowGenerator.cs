using System;


namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Generates a UPOP file or link to open a work view object to a workflow item within a
    /// Unity Client.
    /// </summary>
    public class OpenWorkViewObjectInWorkflowGenerator
        : UpopGenerator, IUpopFileGenerator, IUpopLinkGenerator
    {
        /// <summary>
        /// Sent as the action's content type so the client reads ID as a Work View object; unlike
        /// the folder form, ClassID is also sent.
        /// </summary>
        private const string ContentType = "WorkviewItem";

        /// <summary>
        /// Gets the ID of the Work View object type/class to open.
        /// </summary>
        public long ClassID { get; internal set; }

        /// <summary>
        /// Gets the workflow lifecycle ID of the queue to open the object to.
        /// </summary>
        public long LifecycleID { get; internal set; }

        /// <summary>
        /// Gets the ID of the Work View object instance to open.
        /// </summary>
        public long ObjectID { get; internal set; }

        /// <summary>
        /// Gets the queue to open the object in the workflow to.
        /// </summary>
        public long QueueID { get; internal set; }

        /// <summary>
        /// Internal so only this assembly creates instances and sets the four IDs.
        /// </summary>
        internal OpenWorkViewObjectInWorkflowGenerator()
        {
        }

        /// <summary>
        /// Ensures the object, class, lifecycle and queue IDs are set.
        /// </summary>
        protected void Validate()
        {
            // All four IDs must be positive; zero, the default, means the value was never set.
            if (ObjectID <= 0)
            {
                throw new InvalidOperationException("ObjectID must be greater than zero");
            }
            if (ClassID <= 0)
            {
                throw new InvalidOperationException("ClassID must be greater than zero");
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
        /// ObjectID must be set.-or-The ClassID must be set.-or-The LifecycleID must be set.-or-
        /// The QueueID must be set.</exception>
        public PageData CreateUpopFile()
        {
            // Throws before building the action, so no file is produced with an unset ID.
            Validate();
            return CreateUpopFile(LoadActionValues());
        }

        /// <summary>
        /// Used to generate the URL.
        /// </summary>
        /// <returns>A URL string.</returns>
        /// <exception cref="System.InvalidOperationException">The 
        /// ObjectID must be set.-or-The ClassID must be set.-or-The LifecycleID must be set.-or-
        /// The QueueID must be set.</exception>
        public string CreateUpopLink()
        {
            Validate();
            return CreateUpopLink(LoadActionValues());
        }

        /// <summary>
        /// ID carries the object ID and ClassID its class; both are needed to locate a Work View
        /// object.
        /// </summary>
        private Meldanix.Canvas.Automation.OpenItemInWorkflowAction LoadActionValues()
        {
            return new Meldanix.Canvas.Automation.OpenItemInWorkflowAction
            {
                ID = ObjectID,
                LifecycleID = LifecycleID,
                QueueID = QueueID,
                ClassID = ClassID,
                ContentType = ContentType,
            };
        }
    }
}
