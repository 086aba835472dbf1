/*
 * Gives item-rights repairers a common entry point. The constructor takes the category and pulls
 * the string provider, report generator and data access out of the settings. Find and Repair both
 * call FindOrRepair, with findOnly set to true and false respectively, so a subclass writes its
 * logic once and checks the flag before deleting. The analyzerResults argument is not passed on to
 * FindOrRepair.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.ExternalDependencies;

namespace Meldanix.Workflow.Cca.SystemIssues.ItemRightsReferentialIntegrity.Repairers
{
	internal abstract class RepairerBase : IRepairer
	{
		private readonly ICategory _category;
		private readonly ILocalizedStringProvider _localizedStringProvider;
		protected readonly IReportGenerator _reportGenerator;
		protected readonly IItemRightsRefIntegrityDataAccess _dataAccess;

		protected RepairerBase(
			ICategory category,
			SystemIssuesRepairerSettings settings )
		{
			_category = category;
			_localizedStringProvider = settings.LocalizedStringProvider;
			_reportGenerator = settings.ReportGenerator;
			_dataAccess = settings.ItemRightsRefIntegrityDataAccess;
		}

		#region IRepairer

		public HashSet<ItemIdAndName> Find(
			RepairScopes scopes,
			ICacheAnalyzerResults analyzerResults,
			IProgress<RepairProgressInfo> progress,
			CancellationToken cancellation )
		{
			return FindOrRepair( true, scopes, progress, cancellation );
		}

		public HashSet<ItemIdAndName> Repair(
			RepairScopes scopes,
			ICacheAnalyzerResults analyzerResults,
			IProgress<RepairProgressInfo> progress,
			CancellationToken cancellation )
		{
			return FindOrRepair( false, scopes, progress, cancellation );
		}

		#endregion

		/// <summary>
		/// Subclasses override this. The base version returns null, so a subclass that does not
		/// override it makes both Find and Repair return null.
		/// </summary>
		protected virtual HashSet<ItemIdAndName> FindOrRepair(
			Boolean findOnly,
			RepairScopes scopes,
			IProgress<RepairProgressInfo> progress,
			CancellationToken cancellation )
		{
			return null;
		}

		/// <summary>
		/// Reports progress about an operation being done on a particular database table.
		/// </summary>
		/// <param name="progress"> The progress to report on. </param>
		protected void ReportProgressForTable<T>( IProgress<RepairProgressInfo> progress )
		{
			// With no progress sink, nothing is built and no localized string is looked up.
			if ( progress != null )
			{
				var info = new RepairProgressInfo
				{
					Category = _category,
					ProgressText =
						_localizedStringProvider.GetString(
							"STR_RC_PROCESSING_TABLEPARAM_DOTDOTDOT",
							typeof( T ).Name )
				};

				progress.Report( info );
			}
		}
	}
}
