namespace Meldanix.Unity.PhysicalRecords
{
    /// <summary>
    /// Represents a single Delivery Location. A Delivery Location represents a location relative to the
    /// physical storage location of a record to which it should be delivered for immediate use.
    /// </summary>
    public sealed class DeliveryLocation : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        /// <summary>
        /// Gets the ID of object.
        /// </summary>
        public long ID { get; internal set; }

        /// <summary>
        /// Gets the Unity name of the Delivery Location.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Constructs a new Delivery Location.
        /// </summary>
        /// <param name="app">The application definition.</param>
        internal DeliveryLocation(Application app) : base(app)
        {
        }
    }
}
