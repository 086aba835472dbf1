/*
 * Shared base for work-item integrity repairers. Find and Repair both route to one routine that
 * differs only in the findOnly flag, and subclasses must skip database changes when that flag is
 * true. The routine runs an unscoped pass first, then a lifecycle-scoped pass, and merges what
 * each returns into one set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.ExternalDependencies;

namespace Meldanix.Workflow.Cca.SystemIssues.WorkItemReferentialIntegrity.Repairers
{
	internal abstract class RepairerBase : IRepairer
	{
		private readonly ICategory _category;
		private readonly ILocalizedStringProvider _localizedStringProvider;
		/// <summary>
		/// These are taken from the settings and shared with subclasses, which write findings to
		/// the report and query or change data through them.
		/// </summary>
		protected readonly IReportGenerator _reportGenerator;
		protected readonly IWorkItemReferentialIntegrityDataAccess _dataAccess;

		protected RepairerBase(ICategory category, SystemIssuesRepairerSettings settings)
		{
			_category = category;
			_localizedStringProvider = settings.LocalizedStringProvider;
			_reportGenerator = settings.ReportGenerator;
			_dataAccess = settings.WorkItemReferentialIntegrityDataAccess;
		}

		public HashSet<ItemIdAndName> Find(RepairScopes scopes, ICacheAnalyzerResults analyzerResults, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			return FindOrRepair(true, scopes, progress, cancellation);
		}

		public HashSet<ItemIdAndName> Repair(RepairScopes scopes, ICacheAnalyzerResults analyzerResults, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			return FindOrRepair(false, scopes, progress, cancellation);
		}

		private HashSet<ItemIdAndName> FindOrRepair(bool findOnly, RepairScopes scopes, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			var results = new HashSet<ItemIdAndName>();

			var r0 = FindOrRepair_NotScoped(findOnly, progress, cancellation);
			if (r0 != null)
			{
				results.AddRange(r0);
			}

			// The lifecycle pass is skipped entirely when no lifecycle ids are in scope, while the
			// unscoped pass above always runs. A null result, as the default overrides return,
			// means nothing was found.
			if (scopes.LifeCycleIds.Any())
			{
				var r1 = FindOrRepair_LifeCycle(findOnly, scopes.LifeCycleIds, progress, cancellation);
				if (r1 != null)
				{
					results.AddRange(r1);
				}
			}

			return results;
		}

		protected void ReportProgressForTable<T>(IProgress<RepairProgressInfo> progress)
		{
			// progress may be null. The text names the table by the type name of T, for example
			// itemlc.
			progress?.Report(new RepairProgressInfo
			{
				Category = _category,
				ProgressText = _localizedStringProvider.GetString("STR_RC_PROCESSING_TABLEPARAM_DOTDOTDOT", typeof(T).Name)
			});
		}

		protected virtual HashSet<ItemIdAndName> FindOrRepair_LifeCycle(bool findOnly, HashSet<long> lifeCycleIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			return null;
		}

		protected virtual HashSet<ItemIdAndName> FindOrRepair_NotScoped(bool findOnly, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			return null;
		}
	}
}
