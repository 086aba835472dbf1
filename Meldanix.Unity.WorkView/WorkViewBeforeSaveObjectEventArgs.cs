using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Provides event data for the BeforeSaveObject event.
    /// </summary>
    public sealed class WorkViewBeforeSaveObjectEventArgs : WorkViewEventArgs
    {
        /// <summary>
        /// Returns the object that WorkView is about to save.
        /// </summary>
        public SaveObject Object { get; }

        /// <summary>
        /// The application and the session bag are handled by the base class.
        /// </summary>
        internal WorkViewBeforeSaveObjectEventArgs(
            Application wvApplication,
            SaveObject wvCurrentObject,
            PropertyBag sessionPropertyBag) :
            base(wvApplication, sessionPropertyBag)
        {
            // No null check is made; the object is exposed exactly as passed in.
            Object = wvCurrentObject;
        }
    }
}
