using System;

namespace Meldanix.WorkView.Attributes
{
    /// <summary>
    /// Marks a cached collection that is kept in order, naming the data object type it is read from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class OrderedCacheCollectionAttribute : Attribute
    {
        public OrderedCacheCollectionAttribute(Type dataObjectType)
        {
            this.DataObjectType = dataObjectType;
        }

        /// <summary>
        /// The data object type the collection is read from.
        /// </summary>
        public Type DataObjectType { get; private set; }
    }
}
