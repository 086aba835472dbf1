using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Provides event data for the BeforeOpenObject event.
    /// </summary>
    public sealed class WorkViewBeforeOpenObjectEventArgs : WorkViewEventArgs
    {
        /// <summary>
        /// Gets the object that is being opened.
        /// </summary>
        public OpenObject Object { get; }

        /// <summary>
        /// Gets the list of forms that will be opened.
        /// </summary>
        public ViewList Views { get; }

        /// <summary>
        /// The application and the session bag are stored by the base class.
        /// </summary>
        internal WorkViewBeforeOpenObjectEventArgs(
            Application application,
            OpenObject wvObject,
            ViewList views,
            PropertyBag sessionPropertyBag) :
            base(application, sessionPropertyBag)
        {
            // The object and the views are stored as given, without null checks.
            Object = wvObject;
            // The view list is exposed by reference, so changes made by a handler are seen by the
            // caller.
            Views = views;
        }
    }
}
