/*
 * Checks one api task for orphan items. It loads the task row and, only when that row exists, its
 * task lists, task list links, actions and rules through IApiTaskAnalyzerDataAccess. It then
 * explores from the task's on-found and on-not-found task lists. Analyze makes a new Explorer for
 * each call, runs ExploreApiTask, and copies the Explorer's collections, both the items it found
 * and the orphan items, into an ApiTaskAnalyzerResults. If the api task row is missing, no further
 * data is loaded and ApiTask on the results stays null.
 */
using Schema = FenteLor;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Meldanix.Workflow.Cca.Data;

namespace Meldanix.Workflow.Cca.SystemIssues.Analyers
{
	/// <summary>
	/// Class to analyze api tasks and their related tables for orphan items
	/// </summary>
	internal sealed class ApiTaskAnalyzer
	{
		/// <summary>
		/// The private constructor means the static Analyze is the only way in.
		/// </summary>
		private ApiTaskAnalyzer( )
		{
		}

		/// <summary>
		/// Perform orphan analysis for an api task
		/// </summary>
		public static IApiTaskAnalyzerResults Analyze(
			IApiTaskAnalyzerDataAccess dataAccess,
			Int64 apiTaskId,
			CancellationToken cancellation )
		{
			// A fresh Explorer per call keeps collections from an earlier analysis out of this
			// one.
			var explorer = new Explorer( dataAccess );
			explorer.ExploreApiTask( apiTaskId, cancellation );

			return new ApiTaskAnalyzerResults
			{
				ApiTask = explorer.ApiTask,
				TaskLists = explorer.Tasklists.Values,
				Actions = explorer.Actions.Values,
				Rules = explorer.Rules.Values,
				OrphanActions = explorer.OrphanActions.Values,
				OrphanRules = explorer.OrphanRules.Values,
				OrphanTaskLists = explorer.OrphanTaskLists.Values
			};
		}

		/// <summary>
		/// Extends the base data holder with the api task row; a null ApiTask means the task was
		/// not found and the other tables were not loaded.
		/// </summary>
		private sealed class DatabaseData : ExplorerBase.DatabaseDataBase
		{
			public Schema.wfapitask ApiTask { get; set; }
		}

		private sealed class Explorer : ExplorerBase
		{
			private readonly IApiTaskAnalyzerDataAccess _dataAccess;
			/// <summary>
			/// Filled by GetApiTaskData at the start of ExploreApiTask and then passed to the
			/// base-class exploration methods.
			/// </summary>
			private DatabaseData _data;
			private IdAndName _apiTask;

			public Explorer( IApiTaskAnalyzerDataAccess dataAccess )
			{
				_dataAccess = dataAccess;
			}

			public IdAndName ApiTask
			{
				get { return _apiTask; }
			}

			public void ExploreApiTask( Int64 apiTaskId, CancellationToken cancellation )
			{
				_data = GetApiTaskData( apiTaskId, cancellation );
				// Returning here leaves _apiTask null, so the results carry a null ApiTask and
				// ScopedToItem also returns null.
				if ( _data.ApiTask == null )
				{
					return;
				}

				_apiTask = new IdAndName( _data.ApiTask.apitasknum, _data.ApiTask.apitaskname );

				// Both task lists referenced by the api task are used as starting points, one for
				// the found outcome and one for the not-found outcome.
				ExploreTaskList( _data, _data.ApiTask.onfoundtasklistnum );
				ExploreTaskList( _data, _data.ApiTask.onnotfoundtasklistnum );

				// Runs only after both task lists are explored, so it sees everything reached from
				// either of them.
				DetermineOrphanItems( _data );
			}

			private DatabaseData GetApiTaskData( Int64 apiTaskId, CancellationToken cancellation )
			{
				var result = new DatabaseData();
				result.ApiTask = _dataAccess.GetApiTask( apiTaskId );

				// A missing task skips the other four queries, so its related tables are not
				// fetched at all.
				if ( result.ApiTask != null )
				{
					result.TaskLists = _dataAccess.GetTaskLists( apiTaskId );
					// Cancellation is checked after each query rather than before it, so a
					// cancelled token still lets the current query finish before
					// OperationCanceledException is thrown.
					cancellation.ThrowIfCancellationRequested( );

					result.TaskListLinks = _dataAccess.GetTaskListLinks( apiTaskId );
					cancellation.ThrowIfCancellationRequested( );

					result.Actions = _dataAccess.GetActions( apiTaskId );
					cancellation.ThrowIfCancellationRequested( );

					result.Rules = _dataAccess.GetRules( apiTaskId );
					cancellation.ThrowIfCancellationRequested( );
				}

				return result;
			}
		}
	}

	internal sealed class ApiTaskAnalyzerResults : IApiTaskAnalyzerResults, IActionRuleTaskListAnalzyerResults
	{
		/// <summary>
		/// Explicit interface member: the api task, tagged as ItemKind.ApiTask, is the scope of the
		/// analysis, or null when the task was not found.
		/// </summary>
		ItemIdAndName IActionRuleTaskListAnalzyerResults.ScopedToItem
		{
			get
			{
				if ( ApiTask == null )
				{
					return null;
				}

				return new ItemIdAndName( ApiTask, ItemKind.ApiTask );
			}
		}

		public IdAndName ApiTask { get; set; }

		/// <summary>
		/// Each sequence defaults to empty so that readers of a results object whose properties
		/// were never assigned never get null.
		/// </summary>
		public IEnumerable<IdAndName> TaskLists { get; set; } = System.Linq.Enumerable.Empty<IdAndName>();

		public IEnumerable<IdAndName> Actions { get; set; } = System.Linq.Enumerable.Empty<IdAndName>();

		public IEnumerable<IdAndName> Rules { get; set; } = System.Linq.Enumerable.Empty<IdAndName>();

		public IEnumerable<IdAndName> OrphanTaskLists { get; set; } = System.Linq.Enumerable.Empty<IdAndName>();

		public IEnumerable<IdAndName> OrphanActions { get; set; } = System.Linq.Enumerable.Empty<IdAndName>();

		public IEnumerable<IdAndName> OrphanRules { get; set; } = System.Linq.Enumerable.Empty<IdAndName>();
	}
}
