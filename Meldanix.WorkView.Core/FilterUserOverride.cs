using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Class responsible for pairing a filter, a <see cref="IFilterViewAttribute"/> and a user
    /// together.
    /// This class supports the product infrastructure and is not intended to be used directly from your code.
    /// </summary>
    public class FilterUserOverride : BasicDataObjectContainer<rmfilteruseroverrides>, IFilterUserOverride
    {
        /// <summary>
        /// Wraps an existing row; the data object is used as given.
        /// </summary>
        internal FilterUserOverride(rmfilteruseroverrides dataObject)
            : base(dataObject)
        { }

        /// <summary>
        /// A new, empty row; IsNew is not set here, so callers must mark it themselves.
        /// </summary>
        internal FilterUserOverride()
            : base(new rmfilteruseroverrides())
        { }

        /// <inheritdoc />
        public bool IsNew { get; set; }

        /// <summary>
        /// The filter id of the user filter override
        /// </summary>
        [DatabaseColumn("filterid")]
        public long FilterID
        {
            get { return DataObject.filterid;}
            set { DataObject.filterid = value; }
        }

        /// <summary>
        /// The context id of the filter
        /// </summary>
        [DatabaseColumn("context")]
        public long Context
        {
            get { return DataObject.context; }
            set { DataObject.context = value; }
        }

        /// <summary>
        /// The user number of the owner of the filter override
        /// </summary>
        [DatabaseColumn("usernum")]
        public long Usernum
        {
            get { return DataObject.usernum; }
            set { DataObject.usernum = value; }
        }

        /// <summary>
        /// The id of the filter view attribute
        /// </summary>
        [DatabaseColumn("filterviewattributeid")]
        public long FilterViewAttributeID
        {
            get { return DataObject.filterviewattributeid; }
            set { DataObject.filterviewattributeid = value; }
        }

        /// <summary>
        /// The groupnum of the user filter override
        /// </summary>
        [DatabaseColumn("groupnum")]
        public long Groupnum
        {
            get { return DataObject.groupnum; }
            set { DataObject.groupnum = value; }
        }

        /// <summary>
        /// The sequence number of the user's filter overrides
        /// </summary>
        [DatabaseColumn("sequenceid")]
        public long Sequencenum
        {
            get { return DataObject.sequenceid; }
            set { DataObject.sequenceid = value; }
        }

        /// <inheritdoc />
        public long Sequence
        {
            // This is a read-only alias, so shared sequence-based code can order overrides.
            get { return Sequencenum; }
        }

        /// <summary>
        /// The sortnum of the filter user override
        /// </summary>
        [DatabaseColumn("sortnum")]
        public long Sortnum
        {
            get { return DataObject.sortnum; }
            set { DataObject.sortnum = value; }
        }

        /// <summary>
        /// The columnwidth of the filter user override
        /// </summary>
        [DatabaseColumn("columnwidth")]
        public long ColumnWidth
        {
            get { return DataObject.columnwidth; }
            set { DataObject.columnwidth = value; }
        }

        /// <summary>
        /// The visibility of the filter user override
        /// </summary>
        [DatabaseColumn("visible")]
        public long Visible
        {
            // This is stored as a long, not a bool, so values other than 0 and 1 are kept as they
            // are.
            get { return DataObject.visible; }
            set { DataObject.visible = value; }
        }

        /// <inheritdoc />
        public IFilterUserOverrideModel ToModel()
        {
            return new Meldanix.Common.Core.WorkView.Models.FilterUserOverrideModel
            {
                ColumnWidth = ColumnWidth,
                FilterViewAttributeID = FilterViewAttributeID,
                GroupNum = Groupnum,
                SequenceNum = Sequencenum,
                SortNum = Sortnum,
                Visible = Visible != 0
            };
        }
    }
}
