/*
 * Turns a union into builder calls: SelectQuery.ConfigureSelectQuery calls CompileUnion for each
 * clause, which configures a nested select builder from UnionQuery, wraps it in a union builder
 * and attaches it to the outer builder. Equality and hashing use the same two values.
 */
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal class UnionClause : System.IEquatable<UnionClause>
    {
        #region Internal Properties

        internal bool IsUnionAll { get; set; }

        internal SelectQuery UnionQuery { get; set; }

        #endregion Internal Properties

        #region Internal Methods

        internal void CompileUnion(SelectQueryBuilder selectQueryBuilder)
        {
            var unionQueryBuilder = selectQueryBuilder.CreateUnionQueryBuilder();
            var innerSelectQueryBuilder = unionQueryBuilder.CreateSelectQueryBuilder();
            // UnionQuery must be set, since it is called directly; this recurses, so a unioned
            // query can carry its own joins and unions.
            UnionQuery.ConfigureSelectQuery(innerSelectQueryBuilder);

            unionQueryBuilder.SetQuery(innerSelectQueryBuilder);
            // Without this call the union builder keeps its default union form.
            if (IsUnionAll)
            {
                unionQueryBuilder.SetUnionAll();
            }

            selectQueryBuilder.AddUnion(unionQueryBuilder);
        }

        #endregion Internal Methods
    
        #region IEquatable

        public bool Equals(UnionClause other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return EqualsHelper.EqualTo(UnionQuery, other.UnionQuery) && IsUnionAll == other.IsUnionAll;
        }

        #endregion IEquatable

        #region Object

        public override bool Equals(object obj)
        {
            return Equals(obj as UnionClause);
        }

        public override int GetHashCode()
        {
            // Combines exactly the values Equals compares, so equal clauses hash alike.
            return HashCodeHelper.Combine(UnionQuery, IsUnionAll);
        }

        #endregion Object
    }
}
