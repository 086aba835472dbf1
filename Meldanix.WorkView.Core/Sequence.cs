using Schema = FenteLor;
using Meldanix.WorkView.Attributes;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// A thin wrapper whose properties read and write the schema object directly, so changes are
    /// seen by anything holding the same data object.
    /// </summary>
    internal class Sequence : BasicDataObjectContainer<Schema.rmsequences>, ISequence
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Sequence"/> class
        /// </summary>
        /// <param name="dataObject">A reference to a schema object that contains raw sequence data.</param>
        public Sequence(Schema.rmsequences dataObject)
            : base(dataObject)
        {
        }

        /// <summary>
        /// Gets or Sets the ID of this sequence.
        /// </summary>
        [DatabaseColumn("sequenceid")]
        public long ID
        {
            get
            {
                // The DatabaseColumn names on these properties must match the schema fields they
                // forward to.
                return DataObject.sequenceid;
            }
            set
            {
                DataObject.sequenceid = value;
            }
        }

        /// <summary>
        /// Gets or Sets the Name of this sequence.
        /// </summary>
        [DatabaseColumn("keyname")]
        public string Name
        {
            get
            {
                return DataObject.keyname;
            }
            set
            {
                DataObject.keyname = value;
            }
        }

        /// <summary>
        /// Gets or Sets the current value of this sequence.
        /// </summary>
        [DatabaseColumn("keyvalue")]
        public long Value
        {
            get
            {
                return DataObject.keyvalue;
            }
            set
            {
                // Setting Value changes only the in-memory data object; persisting it is left to
                // the caller.
                DataObject.keyvalue = value;
            }
        }
    }

}
