using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;

namespace Meldanix.Data.Query.Functions
{
    /// <summary>
    /// Aggregate MAX over one column, usable as a selected column or in a HAVING condition.
    /// Equality needs matching name, function kind, distinctness and table name.
    /// </summary>
    public class MaxFunction : SQLFunction, ISqlFunction, IProjectedColumn, System.IEquatable<IProjectedColumn>, IHavingColumn, System.IEquatable<IHavingColumn>, System.IEquatable<MaxFunction>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MaxFunction"/> class.
        /// </summary>
        /// <param name="column">Column to calculate the max value for.</param>
        internal MaxFunction(DatabaseColumn column)
            : base(column, SQLFunctionType.Max) { }

        /// <summary>
        /// Accepts a visitor
        /// </summary>
        /// <param name="sqlFunctionVisitor">The SQL function visitor.</param>
        public void Accept(ISqlFunctionVisitor sqlFunctionVisitor)
        {
            Guard.VerifyArgumentNotNull(sqlFunctionVisitor);

            sqlFunctionVisitor.Visit(this);
        }

        /// <summary>
        /// Accepts a visitor
        /// </summary>
        /// <param name="projectedColumnVisitor">The projected column visitor.</param>
        public void Accept(IProjectedColumnVisitor projectedColumnVisitor)
        {
            Guard.VerifyArgumentNotNull(projectedColumnVisitor);

            // Cast so the visitor's ISqlFunction overload is chosen rather than one for the
            // concrete type.
            projectedColumnVisitor.Visit((ISqlFunction)this);
        }

        /// <summary>
        /// Accepts the specified having column visitor.
        /// </summary>
        /// <param name="havingColumnVisitor">The having column visitor.</param>
        public void Accept(IHavingColumnVisitor havingColumnVisitor)
        {
            Guard.VerifyArgumentNotNull(havingColumnVisitor, nameof(havingColumnVisitor));

            havingColumnVisitor.Visit(this);
        }

        /// <summary>
        /// Determines whether the specified object is the same as the current object.
        /// </summary>
        /// <param name="other">The object to compare this object to.</param>
        /// <returns>
        /// 	<c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(IProjectedColumn other)
        {
            // A projected column that is not a MaxFunction casts to null and is never equal.
            return Equals(other as MaxFunction);
        }

        /// <summary>
        /// Having columns follow the same rule, so a MinFunction or CountFunction on the same
        /// column never equals this one.
        /// </summary>
        public bool Equals(IHavingColumn other)
        {
            return Equals(other as MaxFunction);
        }

        /// <summary>
        /// Determines whether the specified object is the same as the current object.
        /// </summary>
        /// <param name="obj">The object to compare this object to.</param>
        /// <returns>
        /// 	<c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as MaxFunction);
        }

        /// <summary>
        /// Determines whether the specified <see cref="MaxFunction"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="MaxFunction"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(MaxFunction other)
        {
            // Null comes first because the field comparisons below dereference other.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The table name is compared so a maximum over a same-named column of another table
            // counts as a different function.
            return string.Equals(Name, other.Name)
                && SQLFunctionType == other.SQLFunctionType
                && IsDistinct == other.IsDistinct
                && TableDefinition.TableName.Equals(other.TableDefinition.TableName);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Combines exactly the values Equals compares, so equal instances get equal hashes.
            // The fixed kind is the one the constructor hands to the base.
            return HashCodeHelper.Combine(
                Name,
                SQLFunctionType.Max,
                IsDistinct,
                TableDefinition.TableName);
        }
    }
}
