using System;
using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.Healthcare.QueryFields
{
    /// <summary>
    /// Base class for all Query Screen Search Fields 
    /// </summary>
    public abstract class QueryFieldBase : IEquatable<QueryFieldBase>, IComparable<QueryFieldBase>
    {
        #region Public Properties

        /// <summary>
        /// DataType to which this field belongs
        /// </summary>
        public abstract QueryFieldDataType DataType { get; }

        /// <summary>
        /// Metadata type of this field's FieldNum
        /// </summary>
        public ChartMetaDataType ChartMetaDataType
        {
            // Worked out on every read from FieldNum, so changing FieldNum changes this result
            // too.
            get { return QueryFieldUtility.GetChartMetaDataType(FieldNum); }
        }

        /// <summary>
        /// Value which will be displayed in the grid
        /// </summary>
        public string DisplayValue
        {
            get { return _displayValue; }
            set { _displayValue = value; }
        }

        /// <summary>
        /// Identifies which field this holds data for
        /// </summary>
        public long FieldNum { get; set; }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Determines whether this field is selected (to be visible in Query screen)
        /// </summary>
        public bool IsSelected { get; set; }

        #endregion

        #region IEquatable<QueryFieldBase> Members

        /// <summary>
        /// Equals method for sorting and equality comparisons
        /// </summary>
        /// <param name="other"></param>
        /// <returns>True if this object instance equals the other object instance passed in</returns>
        public abstract bool Equals(QueryFieldBase other);
        
        #endregion

        #region IComparable<QueryFieldBase> Members

        /// <summary>
        /// Compare this instance to another for sorting
        /// </summary>
        /// <param name="other"></param>
        /// <returns>An integer less than zero if this instance is less than the other
        /// zero if this instance equals the other and an integer greater than zero if the
        /// instance is greater than the other.</returns>
        public virtual int CompareTo(QueryFieldBase other)
        {
            // A null other yields null here, and string.Compare orders null before any string, so
            // a field with a non-null DisplayValue sorts after a null other.
            string queryBaseOtherDisplayValue = other == null ? null : other.DisplayValue;

            // This is a culture-sensitive, case-sensitive comparison of display text only, so two
            // fields with different FieldNum but equal DisplayValue compare as zero.
            return string.Compare(DisplayValue, queryBaseOtherDisplayValue);
        }

        #endregion // IComparable<QueryFieldBase> Members

        /// <summary>
        /// Starts as empty rather than null so CompareTo and grid display see a string until a
        /// value is set.
        /// </summary>
        private string _displayValue = string.Empty;
    }
}
