using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Provides event data for the BeforeDeleteObject event.
    /// </summary>
    public sealed class WorkViewBeforeDeleteObjectEventArgs : WorkViewEventArgs
    {
        /// <summary>
        /// Gets the object that is to be deleted.
        /// </summary>
        public DeleteObject Object { get; }

        /// <summary>
        /// The application and the session bag are handled by the base class, which applies its -1
        /// application guard.
        /// </summary>
        internal WorkViewBeforeDeleteObjectEventArgs(
            Application wvApplication,
            DeleteObject wvObject,
            PropertyBag sessionPropertyBag) :
            base(wvApplication, sessionPropertyBag)
        {
            // No null check is made; the object is exposed exactly as passed in.
            Object = wvObject;
        }
    }
}
