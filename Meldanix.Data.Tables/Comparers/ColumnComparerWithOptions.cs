/*
 * Compares two DatabaseColumn instances field by field, with a flags value chosen at construction
 * deciding which fields take part, so one class can serve several equality rules. Equals and
 * GetHashCode test the same flags. Both treat a column whose TableDefinition is null as belonging
 * to TableDefinition.Empty, and both compare strings ordinally, so columns that compare equal also
 * hash alike on these fields.
 */
using Meldanix.Data.Query.Functions;
using System;
using System.Collections.Generic;

namespace Meldanix.Data.Tables.Comparers
{
    internal sealed class ColumnComparerWithOptions : IEqualityComparer<DatabaseColumn>
    {
        /// <summary>
        /// Bitwise combination of ColumnCompareOption flags. All turns on every check; with 0, any
        /// two non-null columns are equal and every non-null column gets the seed as its hash.
        /// </summary>
        private ColumnCompareOption _options;

        internal ColumnComparerWithOptions(ColumnCompareOption options)
        {
            _options = options;
        }

        public bool Equals(DatabaseColumn x, DatabaseColumn y)
        {
            // The same instance, including two nulls, is equal without consulting the options.
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            else if (x != null && y != null)
            {
                // Substituting TableDefinition.Empty lets the table-name check run when a column
                // has no table definition.
                TableDefinition xColumnTD = x.TableDefinition ?? TableDefinition.Empty;
                TableDefinition yColumnTD = y.TableDefinition ?? TableDefinition.Empty;
                bool equal = true;

                if ((_options & ColumnCompareOption.Name) == ColumnCompareOption.Name)
                {
                    equal &= String.Equals(x.Name, y.Name, StringComparison.Ordinal);
                }
                if ((_options & ColumnCompareOption.TableName) == ColumnCompareOption.TableName)
                {
                    equal &= String.Equals(xColumnTD.TableName, yColumnTD.TableName, StringComparison.Ordinal);
                }
                if ((_options & ColumnCompareOption.SQLFunction) == ColumnCompareOption.SQLFunction)
                {
                    // When x is a SQLFunction, its own Equals decides, and it receives null if y
                    // is not one. When x is not a SQLFunction, the pair matches only if y is not
                    // one either.
                    equal &= (x as SQLFunction)?.Equals(y as SQLFunction) ?? (!(y is SQLFunction));
                }
                if ((_options & ColumnCompareOption.Alias) == ColumnCompareOption.Alias)
                {
                    equal &= String.Equals(x.Alias, y.Alias, StringComparison.Ordinal);
                }
                if ((_options & ColumnCompareOption.TableAlias) == ColumnCompareOption.TableAlias)
                {
                    equal &= String.Equals(x.TableAlias, y.TableAlias, StringComparison.Ordinal);
                }
                if ((_options & ColumnCompareOption.DataType) == ColumnCompareOption.DataType)
                {
                    equal &= x.DataType == y.DataType;
                }
                if ((_options & ColumnCompareOption.UseDefaultTableAlias) == ColumnCompareOption.UseDefaultTableAlias)
                {
                    equal &= x.UseDefaultTableAlias == y.UseDefaultTableAlias;
                }
                if ((_options & ColumnCompareOption.IsLegacyVirtualColumn) == ColumnCompareOption.IsLegacyVirtualColumn)
                {
                    equal &= x.IsLegacyVirtualColumn == y.IsLegacyVirtualColumn;
                }

                // Every enabled check runs, since &= does not short-circuit; the result is true
                // only when all of them passed.
                return equal;
            }

            // Exactly one null argument gives false.
            return false;
        }

        public int GetHashCode(DatabaseColumn obj)
        {
            if (obj != null)
            {
                TableDefinition objColumnTD = obj.TableDefinition ?? TableDefinition.Empty;
                // Starts from a fixed seed. Each enabled field then multiplies the running value
                // by a constant and XORs in that field's hash.
                int hashCode = unchecked((int)2166136261);

                if ((_options & ColumnCompareOption.Name) == ColumnCompareOption.Name)
                {
                    hashCode = (hashCode * 16777619) ^ obj.Name.GetHashCode();
                }
                if ((_options & ColumnCompareOption.TableName) == ColumnCompareOption.TableName)
                {
                    hashCode = (hashCode * 16777619) ^ objColumnTD.TableName.GetHashCode();
                }
                if ((_options & ColumnCompareOption.SQLFunction) == ColumnCompareOption.SQLFunction)
                {
                    // Non-function columns contribute 0, matching Equals, where two non-function
                    // columns pass this check.
                    hashCode = (hashCode * 16777619) ^ ((obj as SQLFunction)?.GetHashCode() ?? 0);
                }
                if ((_options & ColumnCompareOption.Alias) == ColumnCompareOption.Alias)
                {
                    // Null aliases hash as 0, matching Equals, where two null aliases compare
                    // equal.
                    hashCode = (hashCode * 16777619) ^ (obj.Alias?.GetHashCode() ?? 0);
                }
                if ((_options & ColumnCompareOption.TableAlias) == ColumnCompareOption.TableAlias)
                {
                    hashCode = (hashCode * 16777619) ^ (obj.TableAlias?.GetHashCode() ?? 0);
                }
                if ((_options & ColumnCompareOption.DataType) == ColumnCompareOption.DataType)
                {
                    hashCode = (hashCode * 16777619) ^ obj.DataType.GetHashCode();
                }
                if ((_options & ColumnCompareOption.UseDefaultTableAlias) == ColumnCompareOption.UseDefaultTableAlias)
                {
                    hashCode = (hashCode * 16777619) ^ obj.UseDefaultTableAlias.GetHashCode();
                }
                if ((_options & ColumnCompareOption.IsLegacyVirtualColumn) == ColumnCompareOption.IsLegacyVirtualColumn)
                {
                    hashCode = (hashCode * 16777619) ^ obj.IsLegacyVirtualColumn.GetHashCode();
                }

                return hashCode;
            }

            // Null hashes to 0.
            return 0;
        }

        [Flags]
        internal enum ColumnCompareOption
        {
            /// <summary>
            /// 0b11111111 is the OR of the eight single-bit flags below, from 1 &lt;&lt; 0 through
            /// 1 &lt;&lt; 7.
            /// </summary>
            All                     = 0b11111111,
            Name                    = 1 << 0,
            TableName               = 1 << 1,
            SQLFunction             = 1 << 2,
            Alias                   = 1 << 3,
            TableAlias              = 1 << 4,
            DataType                = 1 << 5,
            UseDefaultTableAlias    = 1 << 6,
            IsLegacyVirtualColumn   = 1 << 7
        }
    }
}
