using System;

using Meldanix.Common;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Represents all the editable properties of a <see cref="IFilterViewAttribute"/>.
    /// This class supports the product infrastructure and is not intended to be used directly from your code.
    /// </summary>
    public class FilterViewAttributeProperties : BasicDataObjectContainer<rmfilterviewattribute>, IFilterViewAttributeProperties
    {
        /// <summary>
        /// Represents all the editable properties of a <see cref="IFilterViewAttribute"/>.
        /// This class supports the product infrastructure and is not intended to be used directly from your code.
        /// </summary>
        public FilterViewAttributeProperties() : this(new rmfilterviewattribute()) { }

        /// <summary>
        /// Copy constructor.
        /// This class supports the product infrastructure and is not intended to be used directly from your code.
        /// </summary>
        /// <param name="dObj">Data object to copy; assumed to be non-null.</param>
        public FilterViewAttributeProperties(rmfilterviewattribute dObj) : base(dObj) { }

        /// <summary>
        /// The ID of the filter view attribute.
        /// </summary>
        [DatabaseColumn("filterviewattributeid")]
        public long ID
        {
            get { return DataObject.filterviewattributeid; }
            set { DataObject.filterviewattributeid = value; }
        }

        /// <summary>
        /// The numeric dotted address of the attribute to add as an entry in the filter view.
        /// </summary>
        /// <remarks>
        /// The <see cref="IFilterViewAttribute.NamedDataAddress"/> property provides a dot separated string using attribute names rather than ids.
        /// </remarks>
        [DatabaseColumn("dataaddress")]
        public virtual string DataAddress
        {
            // Virtual so FilterViewAttribute can convert the value to numeric form on set.
            get { return DataObject.dataaddress; }
            set { DataObject.dataaddress = value; }
        }

        /// <summary>
        /// The apparent name of the attribute as it should be present on the filter view.
        /// </summary>
        /// <remarks>
        /// The <see cref="IFilterViewAttribute.HeadingNameLocalized"/> property provides the current value in the user's language.
        /// </remarks>
        [DatabaseColumn("headingname")]
        public string HeadingName
        {
            get { return DataObject.headingname; }
            set { DataObject.headingname = value; }
        }

        /// <summary>
        /// The display sequence of this attribute within a filterview.
        /// </summary>
        [DatabaseColumn("sequenceid")]
        public long SequenceID
        {
            get { return DataObject.sequenceid; }
            set { DataObject.sequenceid = value; }
        }

        /// <summary>
        /// Obsolete.
        /// </summary>
        [DatabaseColumn("flags")]
        public FilterViewAttributeFlags Flags
        {
            // The raw long is cast to the flags enum, so combined and unknown bits are kept.
            get { return (FilterViewAttributeFlags)DataObject.flags; }
            set { DataObject.flags = (long)value; }
        }

        /// <summary>
        /// ID of the <see cref="IFilter"/> that contains this filter view entry attribute. The filter must be
        /// designated as a <see cref="FilterType.Normal"/> or <see cref="FilterType.Admin"/> filter class.
        /// </summary>
        [DatabaseColumn("filterid")]
        public long FilterID
        {
            get { return DataObject.filterid; }
            set { DataObject.filterid = value; }
        }

        /// <summary>
        /// The width of this attribute within the filter view.
        /// </summary>
        [DatabaseColumn("width")]
        public long Width
        {
            get { return DataObject.width; }
            set { DataObject.width = value; }
        }

        /// <summary>
        /// The display sequence of this attribute within a filterview.
        /// </summary>
        public long Sequence
        {
            // This reads and writes the same column as SequenceID, so the two always match.
            get { return DataObject.sequenceid; }
            set { DataObject.sequenceid = value; }
        }
    }
}
