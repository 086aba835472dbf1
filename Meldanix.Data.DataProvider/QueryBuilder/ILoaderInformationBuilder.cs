using System.Collections.Generic;
using Meldanix.Data.DataOperation;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Data.DataProvider.QueryBuilder {
	/// <summary>
	/// Interface for collecting and assembling the data needed to build
	/// the query for Loader
	/// </summary>
	internal interface ILoaderInformationBuilder {
		/// <summary>
		/// Adds a projected column to the collection
		/// </summary>
		/// <param name="aliasedColumn">the column so be added to the collection</param>
		void AddProjectedColumn(DatabaseColumn aliasedColumn);
		/// <summary>
		/// Builds the loader information object
		/// </summary>
		/// <returns> LoaderInformation </returns>
		LoaderInformation Build();
		/// <summary>
		/// Sets the select query strategy
		/// </summary>
		/// <param name="fromClauseStrategy">query strategy</param>
		void SetFromClauseStrategy(IFromClauseStrategy fromClauseStrategy);
		/// <summary>
		/// Sets the alias for an inline view
		/// </summary>
		/// <param name="inlineViewAlias">alias for the inline view</param>
		void SetInlineViewAlias(string inlineViewAlias);
		/// <summary>
		/// Sets the from object based on the DataObject
		/// </summary>
		/// <param name="table">the table to be set</param>
		void SetTable(DataObject table);
		/// <summary>
		/// Sets the collection of join query strategies
		/// </summary>
		/// <param name="aliasedJoinClauses">the collection of join query stratigies</param>
		void SetJoinClauses(List<JoinClause> aliasedJoinClauses);
	}
}
