using System;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Provides event data for the GetExternalObject event.
    /// </summary>
    public sealed class WorkViewGetExternalObjectEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the external object that WorkView requested.
        /// </summary>
        public ExternalObject ExternalObject { get; }

        /// <summary>
        /// A null class makes this constructor fail with a NullReferenceException while reading
        /// wvClass.Application.
        /// </summary>
        internal WorkViewGetExternalObjectEventArgs(Class wvClass, long id)
        {
            // The external object takes its application from the class, not from any separate
            // argument.
            ExternalObject = new ExternalObject(wvClass.Application, wvClass, id);
        }
    }
}
