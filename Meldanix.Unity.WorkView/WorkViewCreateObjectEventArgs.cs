using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Provides event data for the CreateObject event.
    /// </summary>
    public sealed class WorkViewCreateObjectEventArgs : WorkViewEventArgs
    {
        /// <summary>
        /// Gets the object that is creating the object.
        /// For example, if a document is selected and the create object action is performed, 
        /// this will be the document object.
        /// </summary>
        public CreateObjectBaseObject BaseObject { get; }

        /// <summary>
        /// Gets the object that is being created.
        /// </summary>
        public CreateObject Object { get; }

        /// <summary>
        /// The constructor takes the object before the base object, which is the reverse of the
        /// property order; callers must pass them in this order.
        /// </summary>
        internal WorkViewCreateObjectEventArgs(
            Application wvApplication,
            CreateObject wvObject,
            CreateObjectBaseObject wvBaseObject,
            PropertyBag sessionPropertyBag) :
            base(wvApplication, sessionPropertyBag)
        {
            // Both objects are stored without null checks.
            Object = wvObject;
            BaseObject = wvBaseObject;
        }
    }
}
