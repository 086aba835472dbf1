using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
	/// <summary>
	/// A visitor that visits <see cref="IHavingConnector"/> objects.
	/// Appends the connector keyword to the query.
	/// </summary>
	internal class OracleHavingConnectorVisitor : IHavingConnectorVisitor
	{
		private readonly QueryNodeBuilder _builder;

		/// <summary>
		/// Creates a new instance of the <see cref="OracleHavingConnectorVisitor"/> class.
		/// </summary>
		/// <param name="builder">
		/// A <see cref="QueryNodeBuilder"/> that the query is aggregated to.
		/// </param>
		internal OracleHavingConnectorVisitor(QueryNodeBuilder builder)
		{
			_builder = builder;
		}

		/// <inheritdoc />
		public void Visit(HavingAndConnector andConnector)
		{
			// Spaces on both sides keep the keyword apart from the conditions before and after it.
			_builder.Append(" AND ");
		}

		/// <inheritdoc />
		public void Visit(HavingOrConnector orConnector)
		{
			// Padded the same way as AND so conditions can be appended directly.
			_builder.Append(" OR ");
		}
	}
}
