using Schema = FenteLor;
using Meldanix.WorkView.Core;
using data = FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView.DataObjectContainer
{
    /// <summary>
    /// DataObject Container for data.rmclass
    /// </summary>
    internal class WVClass : ClassProperties
    {
        /// <summary>
        /// Wraps an rmclass row; the association and sequence IDs are set separately and start at
        /// 0.
        /// </summary>
        public WVClass(Schema.rmclass wvClass) : base(wvClass) { }

        /// <summary>
        /// Attribute ID of the first member of the class.
        /// </summary>
        public long Association1AttributeId { get; set; }

        /// <summary>
        /// Attribute ID of the second member of the class.
        /// </summary>
        public long Association2AttributeId { get; set; }

        /// <summary>
        /// Sequence ID for the first sequence inside of the association.
        /// </summary>
        public long Sequence1ID { get; set; }

        /// <summary>
        /// Sequence ID for the second sequence inside of the association.
        /// </summary>
        public long Sequence2ID { get; set; }

        /// <summary>
        /// The class database object.
        /// </summary>
        public Schema.rmclass ClassDbObject
        {
            get
            {
                // Returns the wrapped row itself, so changes to it show through this property.
                return DataObject;
            }
        }
    }
}
