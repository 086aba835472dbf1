namespace Meldanix.Workflow.Cca.SystemIssues.SystemReferentialIntegrity.Repairers
{
	using FenteLor;
	using Meldanix.Workflow.Cca.ExternalDependencies;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;


	/// <summary>
	/// Provides a default (blank) implementation of the <see cref="IRepairer"/> interface.
	/// </summary>
	internal abstract class RepairerBase : IRepairer
	{
		private readonly ICategory _category;
		private readonly ILocalizedStringProvider _localizedStringProvider;

		/// <summary>
		/// Initializes an instance of this class.
		/// </summary>
		/// <param name="category">
		/// The category.
		/// </param>
		/// <param name="settings">
		/// The settings to use.
		/// </param>
		protected RepairerBase(ICategory category, SystemIssuesRepairerSettings settings)
		{
			_category = category;
			_localizedStringProvider = settings.LocalizedStringProvider;
		}

		/// <inheritdoc />
		public ICategory Category => _category;

		/// <summary>
		/// Gets the localized string provider.
		/// </summary>
		public ILocalizedStringProvider LocalizedStringProvider => _localizedStringProvider;

		/// <inheritdoc />
		public HashSet<ItemIdAndName> Find(RepairScopes scopes, ICacheAnalyzerResults analyzerResults,
			IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			return FindOrRepair(true, scopes, progress, cancellation);
		}

		/// <inheritdoc />
		public HashSet<ItemIdAndName> Repair(RepairScopes scopes, ICacheAnalyzerResults analyzerResults,
			IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			return FindOrRepair(false, scopes, progress, cancellation);
		}

		/// <summary>
		/// The unscoped pass always runs first. Each scoped pass runs only when its id set is
		/// non-empty, so an empty scope never calls that override. Null results are skipped, and
		/// duplicates across passes are merged by the set.
		/// </summary>
		private HashSet<ItemIdAndName> FindOrRepair(bool findOnly, RepairScopes scopes,
			IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			HashSet<ItemIdAndName> returnValue = new HashSet<ItemIdAndName>();

			IEnumerable<ItemIdAndName> itemsNotScoped =
				FindOrRepair_NotScoped(findOnly, progress, cancellation);
			if (itemsNotScoped != null)
			{
				HashSetUtils.AddRange(returnValue, itemsNotScoped);
			}

			// A null id set in scopes would throw here, since Any() is called on it without a null
			// check.
			if (scopes.LifeCycleIds.Any())
			{
				IEnumerable<ItemIdAndName> itemsWithLifeCycleIdsInScope =
					FindOrRepair_LifeCycle(findOnly, scopes.LifeCycleIds, progress, cancellation);
				if (itemsWithLifeCycleIdsInScope != null)
				{
					HashSetUtils.AddRange(returnValue, itemsWithLifeCycleIdsInScope);
				}
			}

			if (scopes.SystemTaskIds.Any())
			{
				IEnumerable<ItemIdAndName> itemsWithSystemTaskIdsInScope =
					FindOrRepair_SystemTask(findOnly, scopes.SystemTaskIds, progress, cancellation);

				if (itemsWithSystemTaskIdsInScope != null)
				{
					HashSetUtils.AddRange(returnValue, itemsWithSystemTaskIdsInScope);
				}
			}

			if (scopes.SystemEventIds.Any())
			{
				IEnumerable<ItemIdAndName> itemsWithSystemEventsInScope =
					FindOrRepair_SystemEvent(findOnly, scopes.SystemEventIds, progress, cancellation);
				if (itemsWithSystemEventsInScope != null)
				{
					HashSetUtils.AddRange(returnValue, itemsWithSystemEventsInScope);
				}
			}

			if (scopes.ApiTaskIds.Any())
			{
				IEnumerable<ItemIdAndName> itemsWithApiTaskIdsInScope =
					FindOrRepair_ApiTask(findOnly, scopes.ApiTaskIds, progress, cancellation);
				if (itemsWithApiTaskIdsInScope != null)
				{
					HashSetUtils.AddRange(returnValue, itemsWithApiTaskIdsInScope);
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Reports progress for the given table type.
		/// </summary>
		/// <typeparam name="T">
		/// The type of table to report progress for.
		/// </typeparam>
		/// <param name="progress">
		/// The object to report progress with.
		/// </param>
		protected void ReportProgressForTable<T>(IProgress<RepairProgressInfo> progress)
		{
			// A null progress is allowed, and then nothing is reported.
			if (progress != null)
			{
				progress.Report(new RepairProgressInfo
				{
					Category = _category,
					ProgressText =
						_localizedStringProvider.GetString("STR_RC_PROCESSING_TABLEPARAM_DOTDOTDOT", typeof(T).Name)
				});
			}
		}

		/// <summary>
		/// Reports progress.
		/// </summary>
		/// <param name="progress">
		/// The object to report progress with.
		/// </param>
		/// <param name="message">
		/// The message to report.
		/// </param>
		protected void ReportProgress(IProgress<RepairProgressInfo> progress, string message)
		{
			if (progress != null)
			{
				progress.Report(new RepairProgressInfo
				{
					Category = _category,
					ProgressText = message
				});
			}
		}

		/// <summary>
		/// Determines and optionally repairs incorrect data in system tables that involved life cycle IDs.
		/// </summary>
		/// <param name="findOnly">
		/// If true, this method should not make repairs to the system tables.
		/// </param>
		/// <param name="lifeCycleIds">
		/// A list of life cycle IDs to analyze and repair.
		/// </param>
		/// <param name="progress">
		/// The object to report progress with.
		/// </param>
		/// <param name="cancellation">
		/// Provides indication of cancellation.
		/// </param>
		/// <returns>
		/// Objects that the repairer found (and repaired when not findOnly).
		/// </returns>
		protected virtual HashSet<ItemIdAndName> FindOrRepair_LifeCycle(bool findOnly, HashSet<long> lifeCycleIds,
			IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			return null;
		}

		/// <summary>
		/// Determines and optionally repairs incorrect data in system tables that involved system task IDs.
		/// </summary>
		/// <param name="findOnly">
		/// If true, this method should not make repairs to the system tables.
		/// </param>
		/// <param name="systemTaskIds">
		/// A list of system task IDs to analyze and repair.
		/// </param>
		/// <param name="progress">
		/// The object to report progress with.
		/// </param>
		/// <param name="cancellation">
		/// Provides indication of cancellation.
		/// </param>
		/// <returns>
		/// Objects that the repairer found (and repaired when not findOnly).
		/// </returns>
		protected virtual HashSet<ItemIdAndName> FindOrRepair_SystemTask(bool findOnly, HashSet<long> systemTaskIds,
			IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			return null;
		}

		/// <summary>
		/// Determines and optionally repairs incorrect data in system tables that involved system event IDs.
		/// </summary>
		/// <param name="findOnly">
		/// If true, this method should not make repairs to the system tables.
		/// </param>
		/// <param name="systemEventIds">
		/// A list of system event IDs to analyze and repair.
		/// </param>
		/// <param name="progress">
		/// The object to report progress with.
		/// </param>
		/// <param name="cancellation">
		/// Provides indication of cancellation.
		/// </param>
		/// <returns>
		/// Objects that the repairer found (and repaired when not findOnly).
		/// </returns>
		protected virtual HashSet<ItemIdAndName> FindOrRepair_SystemEvent(bool findOnly, HashSet<long> systemEventIds,
			IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			return null;
		}

		/// <summary>
		/// Determines and optionally repairs incorrect data in system tables that involved API task IDs.
		/// </summary>
		/// <param name="findOnly">
		/// If true, this method should not make repairs to the system tables.
		/// </param>
		/// <param name="apiTaskIds">
		/// A list of API task IDs to analyze and repair.
		/// </param>
		/// <param name="progress">
		/// The object to report progress with.
		/// </param>
		/// <param name="cancellation">
		/// Provides indication of cancellation.
		/// </param>
		/// <returns>
		/// Objects that the repairer found (and repaired when not findOnly).
		/// </returns>
		protected virtual HashSet<ItemIdAndName> FindOrRepair_ApiTask(bool findOnly, HashSet<long> apiTaskIds,
			IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			return null;
		}

		/// <summary>
		/// Determines and optionally repairs incorrect data in system tables that do not involve scopes.
		/// </summary>
		/// <param name="findOnly">
		/// If true, this method should not make repairs to the system tables.
		/// </param>
		/// <param name="progress">
		/// The object to report progress with.
		/// </param>
		/// <param name="cancellation">
		/// Provides indication of cancellation.
		/// </param>
		/// <returns>
		/// Objects that the repairer found (and repaired when not findOnly).
		/// </returns>
		protected virtual HashSet<ItemIdAndName> FindOrRepair_NotScoped(bool findOnly,
			IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			return null;
		}
	}
}
