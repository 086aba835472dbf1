namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// A result item of a full text query.
    /// </summary>
    public class FullTextQueryResultItem
    {
        /// <summary>
        /// The ID of the object.
        /// </summary>
        public long ID { get; }

        /// <summary>
        /// The name of the object.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Create a new instance of the <see cref="FullTextQueryResultItem"/> class.
        /// </summary>
        /// <param name="id">The ID of the object.</param>
        /// <param name="name">The name of the object.</param>
        internal FullTextQueryResultItem(long id, string name)
        {
            // Both values are fixed at construction; neither property has a setter.
            ID = id;
            Name = name;
        }
    }
}
