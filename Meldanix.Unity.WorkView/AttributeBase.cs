
namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Represents the base class for a WorkView attribute.
    /// </summary>
    public class AttributeBase : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        /// <summary>
        /// Sets or gets the type for this attribute.
        /// </summary>
        public AttributeType AttributeType { get; internal set; }

        /// <summary>
        /// Sets or returns the ID of this attribute.
        /// </summary>
        public long ID { get; internal set; }

        /// <summary>
        /// Sets or returns the name of this attribute.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// The constructor is protected, so only derived attributes can be built.
        /// </summary>
        protected AttributeBase(Unity.Application app) : base(app)
        {
        }
    }
}
