using System.Collections.Generic;

namespace Meldanix.Data.DataProvider.QueryBuilder {
	/// <summary>
	/// Interface for collecting and assembling the information needed to dynamicaly
	/// build a subquery 
	/// </summary>
	internal interface ISubQueryBuilder {
		/// <summary>
		/// Builds the select query object based on the collected object
		/// </summary>
		/// <returns> ISelectQuery </returns>
		ISelectQuery BuildSubQuery( TableMap tableMap );

		/// <summary>
		/// Returns a new builder and leaves this one unchanged, with dynamic values taken from the
		/// queue in order.
		/// </summary>
		ISubQueryBuilder CopyWithConstantValues( Queue<object> dynamicParameters );
	}
}
