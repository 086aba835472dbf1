using System.Collections.Generic;
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Workflow.WAM
{
	/// <summary>
	/// An object representing external configuration SQL for an approval user rule.
	/// </summary>
	public interface IExternalConfigSQL : ICoreObjectIndexedById
	{
		/// <summary>
		/// Gets the SQL string.
		/// </summary>
		/// <value>
		/// The SQL string.
		/// </value>
		string SQL { get; }
		/// <summary>
		/// Gets the connection string.
		/// </summary>
		/// <value>
		/// The connection string.
		/// </value>
		string ConnectionString { get; }
		/// <summary>
		/// Gets a value indicating whether [use snapshot connection string].
		/// </summary>
		/// <value>
		/// <c>true</c> if [use connection snapshot connection string]; otherwise, <c>false</c>.
		/// </value>
		bool UseConnectionString { get; }
		/// <summary>
		/// Gets a value indicating whether query will be parameterized.
		/// </summary>
		/// <value>
		/// <c>true</c> if the query will be parameterized; otherwise, <c>false</c>.
		/// </value>
		bool ParameterizeQuery { get; }
		/// <summary>
		/// Gets the parameters.
		/// </summary>
		/// <value>
		/// The parameters.
		/// </value>
		IEnumerable<ApprovalRoleSQLParam> Parameters { get; }
	}
}
