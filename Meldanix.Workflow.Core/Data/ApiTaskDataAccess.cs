using Meldanix.Common.Core;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;

namespace Meldanix.Workflow.Core.Data
{
	/// <summary>
	/// Data access for ApiTasks.
	/// </summary>
	[DependencyInjected(ServiceLifetime.Singleton, typeof(IApiTaskDataAccess))]
	internal class ApiTaskDataAccess : DataAccessBase, IApiTaskDataAccess
	{
		/// <summary>
		/// Results come back sorted by API task name, and the list keeps that order.
		/// </summary>
		private static readonly IQuery _getAllApiTasksQuery = Select.From<wfapitask>()
			.OrderAscendingBy.Column(wfapitask.Columns.APITASKNAME)
			.EndQuery;

		/// <summary>
		/// Distinct removes the repeats that appear when a user belongs to several groups granted
		/// the same task; the single parameter is the user number.
		/// </summary>
		private static readonly IQuery _getApITaskIdsForUserQuery = Select.Distinct
			.Columns(wfapitask.Columns.APITASKNUM, wfapitask.Columns.APITASKNAME).From<wfapitask>()
			.InnerJoin<usergwfapitask>().On.Column(usergwfapitask.Columns.APITASKNUM).Equals.Column(wfapitask.Columns.APITASKNUM)
			.InnerJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergwfapitask.Columns.USERGROUPNUM)
			.Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
			.OrderAscendingBy.Column(wfapitask.Columns.APITASKNAME)
			.EndQuery;

		/// <summary>
		/// The single parameter is the API task number.
		/// </summary>
		private static readonly IQuery _getApiTaskMappingsQuery = Select.From<wfapitaskmapping>()
			.Where.Column(wfapitaskmapping.Columns.APITASKNUM).Equals.Value
			.EndQuery;

		private readonly IServiceProvider _serviceProvider;
		private readonly Lazy<IApiTaskProvider> _apiTaskProvider;

		/// <summary>
		/// Initializes a new instance of the <see cref="ApiTaskDataAccess"/> class.
		/// </summary>
		/// <param name="serviceProvider">The service provider used to resolve dependencies.</param>
		public ApiTaskDataAccess(IServiceProvider serviceProvider)
		{
			Guard.VerifyArgumentNotNull(serviceProvider, nameof(serviceProvider));

			_serviceProvider = serviceProvider;
			// The provider is resolved on first use rather than in the constructor, which avoids a
			// resolution cycle if the provider itself depends on this data access. PublicationOnly
			// lets concurrent first calls each resolve and keeps one result.
			_apiTaskProvider = new Lazy<IApiTaskProvider>(() => _serviceProvider.GetRequiredService<IApiTaskProvider>(), System.Threading.LazyThreadSafetyMode.PublicationOnly);
		}

		/// <summary>
		/// Gets all ApiTasks.
		/// </summary>
		/// <param name="dataSourceName">The name of the current data source.</param>
		/// <returns>A result set of all IApiTask objects.</returns>
		public ICoreObjectList<IApiTask> GetAllApiTasks(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
			var db = NewDatabaseContext(dataSourceName);
			var returnVal = new CoreObjectList<IApiTask>();

			foreach (var dataObject in db.Execute(_getAllApiTasksQuery).Select(o => o.GetDataObject<wfapitask>()))
			{
				// Each task is created through the container, so its constructor receives the data
				// source name and row, with other dependencies resolved from the service provider.
				returnVal.Add(ActivatorUtilities.CreateInstance<Core.ApiTask>(_serviceProvider, dataSourceName, dataObject));
			}
			return returnVal;
		}

		/// <summary>
		/// Gets the API Tasks for the specified user.
		/// </summary>
		/// <param name="session">The current session.</param>
		/// <returns>A result set of IApiTask objects.</returns>
		public ICoreObjectList<IApiTask> GetAllApiTasksForSession(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			var returnVal = new CoreObjectList<IApiTask>();
			// Only the task number is read from each row; the full task is fetched through the
			// provider below.
			var queryResults = NewDatabaseContext(session.DataSourceName).Execute(_getApITaskIdsForUserQuery, session.User.ID);
			foreach (var queryResult in queryResults)
			{
				var apiTaskId = queryResult.GetDataObject<wfapitask>().apitasknum;
				var apiTask = _apiTaskProvider.Value.GetApiTask(session.DataSourceName, apiTaskId);
				// Tasks the provider cannot return are left out, so the list may be shorter than
				// the query result.
				if (apiTask != null)
				{
					returnVal.Add(apiTask);
				}
			}
			return returnVal;
		}

		/// <summary>
		/// Gets the IApiTaskMapping objects with the specified API Task ID.
		/// </summary>
		/// <param name="dataSourceName">The name of the current data source.</param>
		/// <param name="apiTaskID">Id of the API task.</param>
		/// <returns>A result set of all IApiTaskMapping objects.</returns>
		public ICoreObjectList<IApiTaskMapping> GetApiTaskMappings(string dataSourceName, long apiTaskID)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
			var db = NewDatabaseContext(dataSourceName);
			var returnVal = new CoreObjectList<IApiTaskMapping>();

			// An ID with no mappings gives an empty list, not an error.
			foreach (var dataObject in db.Execute(_getApiTaskMappingsQuery, apiTaskID).Select(o => o.GetDataObject<wfapitaskmapping>()))
			{
				returnVal.Add(ActivatorUtilities.CreateInstance<Core.ApiTaskMapping>(_serviceProvider, dataSourceName, dataObject));
			}
			return returnVal;
		}
	}
}
