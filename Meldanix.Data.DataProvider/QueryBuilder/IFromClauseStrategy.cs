namespace Meldanix.Data.DataProvider.QueryBuilder {
	/// <summary>
	/// Used to facilitate the ability to change from clauses without changing Loader
	/// </summary>
	internal interface IFromClauseStrategy {
		/// <summary>
		/// Used to indicate that the projected columns use SQL functions which need reassignment to cali.FIELDNAME in some strategies
		/// </summary>
		void AssignSqlFunctionToFromClause(Query.Functions.SQLFunction sqlFunction);
		/// <summary>
		/// Gets the alias that would be used in this from clause
		/// </summary>
		/// <returns>The alias used in the strategy</returns>
		string GetAlias();
		/// <summary>
		/// Updates the dictionary of tables in loader's queryinfo based on the strategy
		/// </summary>
		/// <param name="tableMap">Loader's QueryInfo's Tables Dictionary</param>
		void UpdateTableMap(TableMap tableMap);
	}
}
