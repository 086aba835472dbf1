using Meldanix.Common;
using FenteLor;
using Meldanix.WorkView.Attributes;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Represents all the editable properties of a <see cref="IFilterSort"/>.
    /// This class supports the product infrastructure and is not intended to be used directly from your code.
    /// </summary>
    public class FilterSortProperties : BasicDataObjectContainer<rmfiltersort>, IFilterSortProperties
    {
        /// <summary>
        /// Represents all the editable properties of a <see cref="IFilterSort"/>.
        /// This class supports the product infrastructure and is not intended to be used directly from your code.
        /// </summary>
        public FilterSortProperties() : base(new rmfiltersort()) { }

        /// <summary>
        /// Copy constructor.
        /// This class supports the product infrastructure and is not intended to be used directly from your code.
        /// </summary>
        /// <param name="rmfiltersort">Data object to copy; assumed to be non-null.</param>
        public FilterSortProperties(rmfiltersort rmfiltersort) : base(rmfiltersort) { }

        /// <summary>
        /// A unique ID associated with this sorting class
        /// </summary>
        [DatabaseColumn("filtersortid")]
        public long ID
        {
            get { return DataObject.filtersortid; }
            set { DataObject.filtersortid = value; }
        }

        /// <summary>
        /// The ID of the filter this sorting class refers to
        /// </summary>
        [DatabaseColumn("filterid")]
        public long FilterID
        {
            get { return DataObject.filterid; }
            set { DataObject.filterid = value; }
        }

        /// <summary>
        /// This is a number representing the order in which to sort
        /// </summary>
        [DatabaseColumn("sequenceid")]
        public long Sequence
        {
            // Lower values are applied first when several sorts exist on one filter.
            get { return DataObject.sequenceid; }
            set { DataObject.sequenceid = value; }
        }

        /// <summary>
        /// This is a Numeric Dotted Address that expresses the attribute to sort by
        /// </summary>
        [DatabaseColumn("dataaddress")]
        public string DataAddress
        {
            // This holds attribute ids, not names; GetNamedDataAddress turns it into names.
            get { return DataObject.dataaddress; }
            set { DataObject.dataaddress = value; }
        }

        /// <summary>
        /// This states whether the sort is ascending or descending
        /// </summary>
        [DatabaseColumn("bascending")]
        public SortType SortDirection
        {
            // The stored long is cast straight to SortType; a value with no matching member stays
            // a raw number.
            get { return (SortType)DataObject.bascending; }
            set { DataObject.bascending = (long)value; }
        }
    }
}
