namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// A result object within a <see cref="FullTextQueryResultItemList"/>.
    /// </summary>
    public class FullTextQueryResultObject : FullTextQueryResultItem
    {
        /// <summary>
        /// The class of the object.
        /// </summary>
        public Class Class { get; }

        /// <summary>
        /// Create a new instance of the <see cref="FullTextQueryResultObject"/> class.
        /// </summary>
        /// <param name="wvClass">The class of the object.</param>
        /// <param name="id">The ID of the object.</param>
        /// <param name="name">The name of the object.</param>
        internal FullTextQueryResultObject(Class wvClass, long id, string name)
            : base(id, name)
        {
            // The class is kept so GetObject can look up the full object later without another
            // search.
            Class = wvClass;
        }

        /// <summary>
        /// Gets the object associated to an instance of the <see cref="FullTextQueryResultObject"/>.
        /// </summary>
        /// <returns>The associated object.</returns>
        public Object GetObject()
        {
            // Every call goes through Class.GetObjectByID; nothing here keeps the object once it
            // is found.
            return Class.GetObjectByID(ID);
        }
    }
}
