using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;

namespace Meldanix.Data.Query.Functions
{
	/// <summary>
	/// Aggregate COUNT over one column, usable as a selected column or in a HAVING condition. Two
	/// instances are equal only when name, function kind, distinctness and table name all match.
	/// </summary>
	public class CountFunction : SQLFunction, ISqlFunction, IProjectedColumn, System.IEquatable<IProjectedColumn>, IHavingColumn, System.IEquatable<IHavingColumn>, System.IEquatable<CountFunction>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CountFunction"/> class.
		/// </summary>
		/// <param name="column">Column to calculate the number of records for.</param>
		/// <param name="isDistinct">Only count distinct values of the column passed in.</param>
		internal CountFunction(DatabaseColumn column, bool isDistinct = false)
			: base(column, SQLFunctionType.Count, isDistinct) { }

		/// <summary>
		/// Gets or sets the data type.
		/// </summary>
		public override DataType DataType
		{
			// A count is always an integer, whatever the type of the counted column.
			get { return DataType.Integer; }
			// Assignments are ignored so the reported type cannot drift from the integer result.
			internal set { }
		}

		/// <summary>
		/// Is the count only applied to unique rows sharing this parameters value. If this is
		/// true the generated SELECT Statement: Select count(DISTINCT doctype) from _udtable
		/// </summary>
		public new bool IsDistinct => base.IsDistinct;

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

			// The cast makes overload resolution choose the visitor's ISqlFunction overload rather
			// than one matching the concrete type.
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
		public bool Equals(CountFunction other)
		{
			// Null is checked first because the comparisons below dereference other.
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// The table name takes part so counts over same-named columns of different tables stay
			// distinct.
			return string.Equals(Name, other.Name)
			       && SQLFunctionType == other.SQLFunctionType
			       && IsDistinct == other.IsDistinct
			       && TableDefinition.TableName.Equals(other.TableDefinition.TableName);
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
			// Any projected column that is not a CountFunction, including other aggregates on the
			// same column, casts to null and compares unequal.
			return Equals(other as CountFunction);
		}

		public bool Equals(IHavingColumn other)
		{
			return Equals(other as CountFunction);
		}

		/// <summary>
		/// Determines whether the specified object is the same as the current object.
		/// </summary>
		/// <param name="other">The object to compare this object to.</param>
		/// <returns>
		/// 	<c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object other)
		{
			return Equals(other as CountFunction);
		}

		/// <summary>
		/// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// Hashes the same four values that Equals compares, so equal instances hash alike. The
			// fixed kind matches the one the constructor passes to the base.
			return HashCodeHelper.Combine(
				Name,
				SQLFunctionType.Count,
				IsDistinct,
				TableDefinition.TableName);
		}
	}
}
