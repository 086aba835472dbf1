using System;
using Meldanix.Common;
using FenteLor;
using Meldanix.WorkView.Attributes;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Represents all the editable properties of a <see cref="IFilterEntryAttribute"/>.
    /// This class supports the product infrastructure and is not intended to be used directly from your code.
    /// </summary>
    public class FilterEntryAttributeProperties : BasicDataObjectContainer<rmfilterentryattribute>, 
        IFilterEntryAttributeProperties
    {
        /// <summary>
        /// Represents all the editable properties of a <see cref="IFilterEntryAttribute"/>.
        /// This class supports the product infrastructure and is not intended to be used directly from your code.
        /// </summary>
        public FilterEntryAttributeProperties() : base(new rmfilterentryattribute()) { }

        /// <summary>
        /// Copy constructor.
        /// This class supports the product infrastructure and is not intended to be used directly from your code.
        /// </summary>
        /// <param name="dObj">Data object to copy; assumed to be non-null.</param>
        public FilterEntryAttributeProperties(rmfilterentryattribute dObj) : base(dObj) { }

        //These properties are set on create on the database side ONLY.
        //They will never be sent in as a new value and should not be changed.

        /// <summary>
        /// The ID of the filter entry attribute.
        /// </summary>
        [DatabaseColumn("filterentryid")]
        public long ID
        {
            // These columns are filled in by the database on create; callers should not send new
            // values.
            get { return DataObject.filterentryid; }
            set { DataObject.filterentryid = value; }
        }

        /// <summary>
        /// The id of the filter associated with this entry attribute.
        /// </summary>
        [DatabaseColumn("filterid")]
        public long FilterID
        {
            get { return DataObject.filterid; }
            set { DataObject.filterid = value; }
        }

        /// <summary>
        /// Gets or sets the value representing the search criteria of an attribute.
        /// </summary>
        public ConstraintDropDownType DropDownType
        {
            // A stored -1 is read as DataSetList. The setter writes the enum's own numeric value,
            // so -1 never comes back from a write.
            get { return ((DataObject.displaydataset == -1) ? ConstraintDropDownType.DataSetList : (ConstraintDropDownType)DataObject.displaydataset); }
            set { DataObject.displaydataset = Convert.ToInt64(value); }
        }

        /// <summary>
        /// The text prompt for the search criteria associated with an attribute.
        /// </summary>
        /// <remarks>
        /// The <see cref="IFilterEntryAttribute.PromptStringLocalized"/> property provides the current value in the user's language.
        /// </remarks>
        [DatabaseColumn("promptstring")]
        public string PromptString
        {
            // This is the untranslated text; PromptStringLocalized falls back to it when no
            // translation exists.
            get { return DataObject.promptstring; }
            set { DataObject.promptstring = value; }
        }

        /// <summary>
        /// Gets or sets the dataaddress.
        /// </summary>
        [DatabaseColumn("dataaddress")]
        public string DataAddress
        {
            // FilterEntryAttribute parses the attribute id from the last dotted segment of this
            // value and caches it.
            get { return DataObject.dataaddress; }
            set { DataObject.dataaddress = value; }
        }

        /// <summary>
        /// Gets or sets the sequenceid.
        /// </summary>
        [DatabaseColumn("sequenceid")]
        public long SequenceID
        {
            get { return DataObject.sequenceid; }
            set { DataObject.sequenceid = value; }
        }

        /// <summary>
        /// Default value for the field. Not implemented.
        /// </summary>
        [DatabaseColumn("defaultvalue")]
        public string DefaultValue
        {
            get { return DataObject.defaultvalue; }
            set { DataObject.defaultvalue = value; }
        }

        /// <summary>
        /// Whether or not this attribute is required in this criteria metadata.
        /// </summary>
        [DatabaseColumn("required")]
        public bool Required
        {
            // Only exactly 1 reads as true here, while the derived class overrides Required to
            // treat any nonzero value as true.
            get { return DataObject.required == 1; }
            set { DataObject.required = (long)(value ? 1 : 0); }
        }
    }
}
