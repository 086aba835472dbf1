using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
	/// <summary>
	/// A visitor that visits <see cref="IHavingItem"/> objects.
	/// </summary>
	internal class OracleHavingItemVisitor : IHavingItemVisitor
	{
		private readonly OracleHavingConnectorVisitor _oracleHavingConnector;
		private readonly OracleHavingConditionVisitor _oracleHavingCondition;

		/// <summary>
		/// Creates a new instance of the <see cref="OracleHavingItemVisitor"/> class.
		/// </summary>
		/// <param name="queryNodeBuilder">
		/// A <see cref="QueryNodeBuilder"/> that the query is aggregated to.
		/// </param>
		/// <param name="dataTypeConverter">
		/// A <see cref="DataTypeConverter"/> to visit parameters with.
		/// </param>
		internal static OracleHavingItemVisitor Create(QueryNodeBuilder queryNodeBuilder,
			DataTypeConverter dataTypeConverter)
		{
			// Connectors and conditions share one builder, so visiting items in order interleaves
			// them as "cond AND cond".
			var oracleHavingConnector = new OracleHavingConnectorVisitor(queryNodeBuilder);

			var oracleHavingColumnVisitor =
				new OracleHavingColumnVisitor(new OracleSqlFunctionVisitor(queryNodeBuilder));
			// The condition visitor gets its own parameter adapter, built from the same type
			// converter.
			var oracleHavingConditionVisitor = new OracleHavingConditionVisitor(queryNodeBuilder,
				oracleHavingColumnVisitor, new OracleParameterVisitorAdapter(dataTypeConverter));

			return new OracleHavingItemVisitor(oracleHavingConnector, oracleHavingConditionVisitor);
		}

		/// <summary>
		/// Creates a new instance of the <see cref="OracleHavingItemVisitor"/> class.
		/// </summary>
		/// <param name="oracleHavingConnector">
		/// An <see cref="OracleHavingConnectorVisitor"/> to visit <see cref="IHavingConnector"/>s.
		/// </param>
		/// <param name="oracleHavingCondition">
		/// An <see cref="OracleHavingConditionVisitor"/> to visit <see cref="IHavingCondition"/>s.
		/// </param>
		internal OracleHavingItemVisitor(OracleHavingConnectorVisitor oracleHavingConnector,
			OracleHavingConditionVisitor oracleHavingCondition)
		{
			_oracleHavingConnector = oracleHavingConnector;
			_oracleHavingCondition = oracleHavingCondition;
		}

		/// <inheritdoc />
		public void Visit(IHavingConnector connector)
		{
			// Dispatches to AND or OR by the connector's own type.
			connector.Accept(_oracleHavingConnector);
		}

		/// <inheritdoc />
		public void Visit(IHavingCondition condition)
		{
			condition.Accept(_oracleHavingCondition);
		}
	}
}
