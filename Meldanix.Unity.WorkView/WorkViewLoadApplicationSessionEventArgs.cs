using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Provides event data for the LoadApplicationSession event.
    /// </summary>
    public sealed class WorkViewLoadApplicationSessionEventArgs : WorkViewEventArgs
    {
        /// <summary>
        /// Like the global load event, this one carries only the base-class data.
        /// </summary>
        internal WorkViewLoadApplicationSessionEventArgs(Application application, 
            PropertyBag sessionPropertyBag) : 
            base(application, sessionPropertyBag)
        {
        }
    }
}
