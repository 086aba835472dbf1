/*
 * Loads every action row from a named data source and returns the rows keyed by action number. The
 * query is a static field that all calls share, and each call creates its own database context.
 */
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using System.Collections.Generic;

namespace Meldanix.Workflow.Core.Data
{
	/// <summary>
	/// Action Data Access.
	/// </summary>
	[ExcludeFromUnitTestCodeCoverage("We cannot abstract away Meldanix.Data")]
	[DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IActionDataAccess))]
	internal class ActionDataAccess : DataAccessBase, IActionDataAccess
	{
		/// <summary>
		/// Constructor for the <see cref="ActionDataAccess"/> class.
		/// </summary>
		public ActionDataAccess() { }

		private static readonly IQuery _getAllActions = Select.From<action>().EndQuery;

		public IReadOnlyDictionary<long, action> GetAllActionDataObjects(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
			var actionDataObjects = new Dictionary<long, action>();
			var db = NewDatabaseContext(dataSourceName);
			var queryResults = db.Execute(_getAllActions);
			foreach (var queryResult in queryResults)
			{
				var actionDataObject = queryResult.GetDataObject<action>();
				// When several rows share an action number, only the first one read is kept; rows
				// numbered 5, 7, 5 give two entries, with 5 mapped to the first row.
				if (!actionDataObjects.ContainsKey(actionDataObject.actionnum))
				{
					actionDataObjects.Add(actionDataObject.actionnum, actionDataObject);
				}
			}
			// An empty result set gives an empty dictionary, not null.
			return actionDataObjects;
		}
	}
}
