using Meldanix.Unity.Extensions;

namespace Meldanix.Unity
{
    /// <summary>
    /// This object represents a print job in Unity.
    /// </summary>
    public sealed class PrintJob : UnityObject, IIndexed
    {
        /// <summary>
        /// Gets the unique identifier of the print job.
        /// </summary>
        public long ID { get; internal set; }

        /// <summary>
        /// Gets the job name of the print request
        /// </summary>
        /// <remarks>
        /// This property will be equal to PrintRequestProperties.Name
        /// </remarks>
        public string Name { get; internal set; }

        /// <summary>
        /// Only created inside the library, e.g. as the result of
        /// PrintManagement.EnqueuePrintRequest.
        /// </summary>
        internal PrintJob(Application app)
            : base(app)
        { }
    }
}
