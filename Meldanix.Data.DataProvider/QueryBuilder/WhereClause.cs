/*
 * Gives a list of where items value equality: two clauses are equal when they hold equal items in
 * the same order, and they then hash alike.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    ///   The logic for putting together a SQL 'where' clause.
    /// </summary>
    internal sealed class WhereClause : List<IWhereItem>, System.IEquatable<WhereClause>
    {
        public bool Equals(WhereClause other)
        {
            // A null argument is never equal, and a different item order or length makes the
            // clauses unequal.
            return other != null && this.SequenceEqual<IWhereItem>(other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as WhereClause);
        }

        public override int GetHashCode()
        {
            HashCodeHelper hashCodeHelper = new HashCodeHelper();
            // Items are added in list order, so the hash agrees with the order-sensitive Equals.
            foreach (var whereItem in this)
            {
                hashCodeHelper.Add(whereItem);
            }
            return hashCodeHelper.ToHashCode();
        }
    }
}
