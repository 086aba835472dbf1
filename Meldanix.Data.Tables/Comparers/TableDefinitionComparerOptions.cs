using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.Tables.Comparers
{
    /// <summary>
    /// Container for equality options
    /// </summary>
    public struct TableDefinitionComparerOptions : IEquatable<TableDefinitionComparerOptions>
	{
		/// <summary>
		/// Options to use when comparing Table Definitions
		/// </summary>
		public TableDefinitionOption TableDefinitionOption { get; set; }

        /// <summary>
        /// Options to use when comparing Index Definitions
        /// </summary>
        public IndexDefinitionComparerOptions IndexDefinitionComparerOptions { get; set; }
		
		/// <summary>
		/// Options to use when comparing Column Definitions.
		/// </summary>
		public ColumnDefinitionOption ColumnDefinitionOptions { get; set; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
	        // Null or any other type, including IndexDefinitionComparerOptions, gives false.
	        return obj is TableDefinitionComparerOptions c && Equals(c);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
	        // Field order here differs from Equals, but only the set of fields matters; keep it
	        // identical to what Equals compares.
	        return HashCodeHelper.Combine(IndexDefinitionComparerOptions, TableDefinitionOption, ColumnDefinitionOptions);
        }

        /// <inheritdoc />
	    public static bool operator ==(TableDefinitionComparerOptions left, TableDefinitionComparerOptions right)
	    {
		    return left.Equals(right);
	    }

        /// <inheritdoc />
	    public static bool operator !=(TableDefinitionComparerOptions left, TableDefinitionComparerOptions right)
	    {
		    return !(left == right);
	    }

	    /// <inheritdoc />
	    public bool Equals(TableDefinitionComparerOptions other)
	    {
		    // The nested index options carry their own column settings, compared apart from the
		    // table-level ColumnDefinitionOptions; both must match.
		    return IndexDefinitionComparerOptions.Equals(other.IndexDefinitionComparerOptions) && ColumnDefinitionOptions == other.ColumnDefinitionOptions && TableDefinitionOption == other.TableDefinitionOption;
	    }
    }
}
