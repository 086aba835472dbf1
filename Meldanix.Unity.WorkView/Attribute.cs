
namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Represents a WorkView attribute.
    /// </summary>
    public sealed class Attribute : AttributeBase
    {
        /// <summary>
        /// Returns the class for which this attribute is defined.
        /// </summary>
        public Class Class => Application.WorkView.GetClassByID(ClassID);

        /// <summary>
        /// Sets or returns the length of this field.
        /// </summary>
        public long DataLength { get; internal set; }

        /// <summary>
        /// If this attribute is a relationship attribute, this returns the related class.
        /// Returns null if the attribute is not a relationship.
        /// </summary>
        public Class RelatedClass
        {
            // A related class ID of 0 or below means the attribute is not a relationship.
            get
            {
                // The related class is looked up on every read and is not cached here.
                if (RelatedClassID > 0)
                    return Application.WorkView.GetClassByID(RelatedClassID);
                // Null means the attribute has no related class.
                return null;
            }
        }

        /// <summary>
        /// The Class property looks its class up by this ID on every read.
        /// </summary>
        internal long ClassID { get; set; }
        internal long RelatedClassID { get; set; }

        /// <summary>
        /// The IDs are set internally after the attribute is built.
        /// </summary>
        internal Attribute(Unity.Application app) : base(app)
        {
        }
    }
}
