namespace Meldanix.Unity.Upop
{
    using System;

    /// <summary>
    /// Contains UPOP action generators for a Unity WorkView Object.
    /// </summary>
    public class ObjectUpopActions
    {
        private readonly Meldanix.Unity.WorkView.Object _wvObject;

    internal ObjectUpopActions(Meldanix.Unity.WorkView.Object wvObject)
    {
      _wvObject = wvObject;
    }

        /// <summary>
        /// Creates and returns a <see cref="OpenWorkViewObjectByIDGenerator"/>
        /// based upon the current object.
        /// </summary>
        public OpenWorkViewObjectByIDGenerator OpenWorkViewObjectGenerator()
        {
            // The object's Class must be non-null, because ClassID comes from it.
            return
                new OpenWorkViewObjectByIDGenerator
                    {
                        ClassID = _wvObject.Class.ID,
                        ObjectID = _wvObject.ID
                    };
        }

        /// <summary>
        /// Creates and returns a <see cref="OpenWorkViewObjectInWorkflowGenerator"/>
        /// based upon the current object.
        /// </summary>
        public OpenWorkViewObjectInWorkflowGenerator OpenWorkViewObjectInWorkflowGenerator(Meldanix.Unity.Workflow.Queue queue)
        {
            // The lifecycle and queue IDs both come from the queue, so it must be non-null and
            // have a LifeCycle.
            if (queue == null)
            {
                throw ArgumentExceptions.ObjectNull("queue");
            }

            return new OpenWorkViewObjectInWorkflowGenerator
            {
                ObjectID = _wvObject.ID,
                ClassID = _wvObject.Class.ID,
                LifecycleID = queue.LifeCycle.ID,
                QueueID = queue.ID
            };
        }
    }
}
