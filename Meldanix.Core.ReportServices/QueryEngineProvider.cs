using System;
using System.Collections.Generic;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Providers;

namespace Meldanix.Core.ReportServices
{
	/// <summary>
	/// Bridges the dashboard layer to the static registry; only Find applies the per-session access
	/// check.
	/// </summary>
	public class QueryEngineProvider : IQueryEngineProvider
	{
		/// <summary>
		/// Gets the query engine with the given identifier.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns>The query engine/result definition or null if not exists.</returns>
		/// <remarks>
		/// This method finds the query engine irrespective of session and query 
		/// engine user access.
		/// </remarks>
		public IQueryEngine Get(Guid id)
		{
			// Bypasses user access checks; use Find when the caller acts for a session.
			return QueryEngineManager.Get(id);
		}

		/// <summary>
		/// Gets the query engine with the given identifier providing the current
		/// session/user credentials are valid for the query engine.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns>The query engine/result definition or null if not exists.</returns>
		/// <remarks>
		/// This method finds the query engine based on the query engine user 
		/// access and data sources managed by the ReportServices module for the
		/// current session.
		/// </remarks>
		public IQueryEngine Find(ISession session, Guid id)
		{
			// Looks only in the session's filtered manager, so an engine the session cannot access
			// returns null just like an unknown ID.
			return Module.GetQueryEngineManager(session).Find(id);
		}

		public IEnumerable<IQueryEngine> GetAll()
		{
			// Returns every registered engine regardless of session access.
			return QueryEngineManager.GetAll();
		}
	}
}
