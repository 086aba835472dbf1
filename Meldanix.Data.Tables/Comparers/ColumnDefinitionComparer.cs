using System;
using System.Collections.Generic;

namespace Meldanix.Data.Tables.Comparers
{
    /// <summary>
    /// Equality over a chosen set of column attributes. A field whose flag is not set in the
    /// options always counts as equal.
    /// </summary>
    internal class ColumnDefinitionComparer : IEqualityComparer<ColumnDefinition>
    {
        private ColumnDefinitionOption _options;

        internal ColumnDefinitionComparer(ColumnDefinitionOption columnDefinitionOptions)
        {
            _options = columnDefinitionOptions;
        }

        /// <summary>
        /// Determines whether the to comparable objects are equal
        /// </summary>
        /// <param name="lhs">Left side of the comparison</param>
        /// <param name="rhs">Right side of the comparison</param>
        /// <returns></returns> 
        public bool Equals(ColumnDefinition lhs, ColumnDefinition rhs)
        {
            bool result = true;

            // Two nulls, or the same instance, are equal. A null compared with a non-null is never
            // equal.
            if (Object.ReferenceEquals(lhs, rhs))
            {
                return true;
            }

            if (lhs == null || rhs == null)
            {
                return false;
            }

            // Fields are compared in the order name, type, length, precision, scale, sort
            // direction. The first mismatch stops the comparison.
            result = result
                && ColumnNameEqual(lhs, rhs)
                && DataTypeEqual(lhs, rhs)
                && LengthEqual(lhs, rhs)
                && PrecisionEqual(lhs, rhs)
                && ScaleEqual(lhs, rhs)
                && ColumnIsDescending(lhs, rhs);

            return result;
        }

        internal bool ColumnNameEqual(ColumnDefinition lhs, ColumnDefinition rhs)
        {
            // Names are compared case-insensitively, matching the case-insensitive string hash
            // used in GetHashCode.
            return ((_options & ColumnDefinitionOption.ColumnName) != ColumnDefinitionOption.ColumnName ||
                string.Equals(lhs.ColumnName, rhs.ColumnName, StringComparison.OrdinalIgnoreCase));
        }

        internal bool DataTypeEqual(ColumnDefinition lhs, ColumnDefinition rhs)
        {
            return ((_options & ColumnDefinitionOption.ColumnDataType) != ColumnDefinitionOption.ColumnDataType ||
                lhs.DataType == rhs.DataType);
        }

        internal bool LengthEqual(ColumnDefinition lhs, ColumnDefinition rhs)
        {
            return ((_options & ColumnDefinitionOption.ColumnLength) != ColumnDefinitionOption.ColumnLength ||
                lhs.ColumnLength == rhs.ColumnLength);
        }

        internal bool PrecisionEqual(ColumnDefinition lhs, ColumnDefinition rhs)
        {
            return ((_options & ColumnDefinitionOption.ColumnPrecision) != ColumnDefinitionOption.ColumnPrecision ||
                lhs.Precision == rhs.Precision);
        }

        internal bool ScaleEqual(ColumnDefinition lhs, ColumnDefinition rhs)
        {
            return ((_options & ColumnDefinitionOption.ColumnScale) != ColumnDefinitionOption.ColumnScale ||
                lhs.Scale == rhs.Scale);
        }

        internal bool ColumnIsDescending(ColumnDefinition lhs, ColumnDefinition rhs)
        {
            return ((_options & ColumnDefinitionOption.ColumnIndexSortDirection) != ColumnDefinitionOption.ColumnIndexSortDirection ||
                lhs.IndexSortDirection == rhs.IndexSortDirection);
        }

        /// <summary>
        /// Returns a hash code for the specified object.
        /// 
        /// Usage of this GetHashCode implementation:
        ///     Create this comparer E_C
        ///     Set _options = ColumnDefinitionOption.ColumnName | ColumnDefinitionOption.ColumnDataType | ColumnDefinitionOption.ColumnIndexSortDirection
        ///     Hash code for all instances obj_a where obj_a == E_C.Equals(obj_a, *) are equal
        ///     
        /// Algorithm : FNV-1a, non-cryptographic, which is a simple, fast implementation for getting a hash code.
        /// Due to the nature of computing a hash code, we risk the probability of collisions, in which case, the
        ///     Equals method will be implicitly called to determine for equality.
        ///     
        /// *Note: We force the type to be an integer for the magic multiple and prime number 16777619 because GetHashCode()
        ///         normally returns an integer anyway. In addition, if we cast the offset and prime to int64, as
        ///         required for a proper 64 bit implementation of the FNV-1a algorithm, we'd incur implicit conversions
        ///         all throughout the function which presumably would take more cycles. 
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns> 
        public int GetHashCode(ColumnDefinition obj)
        {
            if (obj == null)
            {
                return 0;
            }

            // FNV offset basis. The uint value overflows int, which is why it needs the unchecked
            // cast.
            int hash = unchecked((int)2166136261);    // 32 bit implementation

            // Each enabled field adds one multiply-then-xor step. The order of the fields changes
            // the result, so equal objects must hash with the same options.
            if ((_options & ColumnDefinitionOption.ColumnName) == ColumnDefinitionOption.ColumnName)
            {
                // The ColumnName hash ignores case, as Equals does. Names that differ only in
                // case therefore hash the same.
                hash = unchecked((int)(hash * 16777619)) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(obj.ColumnName);
            }
            if ((_options & ColumnDefinitionOption.ColumnLength) == ColumnDefinitionOption.ColumnLength)
            {
                hash = unchecked((int)(hash * 16777619)) ^ obj.ColumnLength.GetHashCode();
            }
            if ((_options & ColumnDefinitionOption.ColumnScale) == ColumnDefinitionOption.ColumnScale)
            {
                hash = unchecked((int)(hash * 16777619)) ^ obj.Scale.GetHashCode();
            }
            if ((_options & ColumnDefinitionOption.ColumnPrecision) == ColumnDefinitionOption.ColumnPrecision)
            {
                hash = unchecked((int)(hash * 16777619)) ^ obj.Precision.GetHashCode();
            }
            if ((_options & ColumnDefinitionOption.ColumnIndexSortDirection) == ColumnDefinitionOption.ColumnIndexSortDirection)
            {
                hash = unchecked((int)(hash * 16777619)) ^ obj.IndexSortDirection.GetHashCode();
            }
            if ((_options & ColumnDefinitionOption.ColumnDataType) == ColumnDefinitionOption.ColumnDataType)
            {
                hash = unchecked((int)(hash * 16777619)) ^ obj.DataType.GetHashCode();
            }

            return hash;
        }
    }
}
