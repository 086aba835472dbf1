namespace Meldanix.Unity.PhysicalRecords
{
    /// <summary>
    /// Represents a request for a locator. A request is created by a method that requests 
    /// a locator for physical custody or update.
    /// </summary>
    public sealed class Request : UnityObject
    {
        #region Properties

        /// <summary>
        /// Gets the unique system ID that identifies the request.
        /// </summary>
        /// <value>The unique system ID that identifies the request.</value>
        /// <returns>A <see cref="System.Int64" />.</returns>
        public long ID { get; internal set; }

        /// <summary>
        /// Gets the current status of the request.
        /// </summary>
        /// <value>The current status of the request.</value>
        /// <returns>A <see cref="RequestStatus" />.</returns>
        public RequestStatus Status { get; internal set; }

        #endregion

        #region Constructors

        /// <summary>
        /// ID and Status are filled through internal setters after construction.
        /// </summary>
        internal Request(Application application)
            : base(application)
        {
        }

        #endregion
    }
}
