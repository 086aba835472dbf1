using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.Tables.Comparers
{
    /// <summary>
    /// Container for equality options
    /// </summary>
    public struct IndexDefinitionComparerOptions : IEquatable<IndexDefinitionComparerOptions>
	{
		/// <summary>
		/// Options to use when comparing Index Definitions.
		/// </summary>
		public IndexDefinitionOption IndexDefinitionOptions { get; set; }

		/// <summary>
		/// Options to use when comparing Column Definitions.
		/// </summary>
		public ColumnDefinitionOption ColumnDefinitionOptions { get; set; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
	        // Null or any other type gives false; a boxed instance is unboxed and compared by
	        // value.
	        return obj is IndexDefinitionComparerOptions c && Equals(c);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
	        // Must use exactly the fields Equals compares, so equal options hash alike; add any
	        // new property to both.
	        return HashCodeHelper.Combine(IndexDefinitionOptions, ColumnDefinitionOptions);
        }

        /// <inheritdoc />
	    public static bool operator ==(IndexDefinitionComparerOptions left, IndexDefinitionComparerOptions right)
	    {
		    return left.Equals(right);
	    }

        /// <inheritdoc />
	    public static bool operator !=(IndexDefinitionComparerOptions left, IndexDefinitionComparerOptions right)
	    {
		    // Defined through == so the two operators cannot disagree.
		    return !(left == right);
	    }

	    /// <inheritdoc />
	    public bool Equals(IndexDefinitionComparerOptions other)
	    {
		    return IndexDefinitionOptions == other.IndexDefinitionOptions && ColumnDefinitionOptions == other.ColumnDefinitionOptions;
	    }
    }
}
