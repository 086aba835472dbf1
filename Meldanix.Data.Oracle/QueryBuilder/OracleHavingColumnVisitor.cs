using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
	/// <summary>
	/// A visitor that visits <see cref="IHavingColumn"/> objects.
	/// </summary>
	internal class OracleHavingColumnVisitor : IHavingColumnVisitor
	{
		/// <summary>
		/// The only HAVING column kind handled is a SQL function, delegated to the function
		/// visitor.
		/// </summary>
		private readonly OracleSqlFunctionVisitor _functionVisitor;

		/// <summary>
		/// Creates a new instance of the <see cref="OracleHavingColumnVisitor"/> class.
		/// </summary>
		/// <param name="functionVisitor">
		/// An <see cref="OracleSqlFunctionVisitor"/> to visit
		/// <see cref="ISqlFunction"/>s with.
		/// </param>
		internal OracleHavingColumnVisitor(OracleSqlFunctionVisitor functionVisitor)
		{
			_functionVisitor = functionVisitor;
		}

		/// <inheritdoc />
		public void Visit(ISqlFunction function)
		{
			// The function writes its own text, such as an aggregate call, into the shared
			// builder.
			function.Accept(_functionVisitor);
		}
	}
}
