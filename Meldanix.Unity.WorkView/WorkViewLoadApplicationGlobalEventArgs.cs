using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Provides event data for the LoadApplicationGlobal event.
    /// </summary>
    public sealed class WorkViewLoadApplicationGlobalEventArgs : WorkViewEventArgs
    {
        /// <summary>
        /// This event carries only the application and the session bag from the base class.
        /// </summary>
        internal WorkViewLoadApplicationGlobalEventArgs(
            Application application,
            PropertyBag sessionPropertyBag) :
            base(application, sessionPropertyBag)
        {
        }
    }
}
