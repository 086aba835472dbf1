/*
 * Finds, and in repair mode deletes, lcxstate rows whose life cycle no longer exists, checking the
 * whole table rather than a scope. Only the unscoped step is overridden, and
 * RepairerBase.FindOrRepair runs that step on every Find and Repair call, whatever the scopes
 * hold.
 */
namespace Meldanix.Workflow.Cca.SystemIssues.SystemReferentialIntegrity.Repairers
{
	using FenteLor;
	using Meldanix.Workflow.Cca.Data;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;


	internal sealed class LifeCycleConfigurationRepairer : RepairerBase
	{
		private readonly IReportGenerator _reportGenerator;
		private readonly ISystemReferentialIntegrityDataAccess _dataAccess;

		public LifeCycleConfigurationRepairer(ICategory category, SystemIssuesRepairerSettings settings)
			: base(category, settings)
		{
			_reportGenerator = settings.ReportGenerator;
			_dataAccess = settings.SystemReferentialIntegrityDataAccess;
		}

		protected override HashSet<ItemIdAndName> FindOrRepair_NotScoped(bool findOnly,
			IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			HashSet<ItemIdAndName> returnValue = new HashSet<ItemIdAndName>();

			ReportProgressForTable<lcxstate>(progress);
			HashSetUtils.AddRange(returnValue, DeleteOrphanLCXStateRows(findOnly));
			// Cancellation is checked after the table is finished, so a delete that has started is
			// not interrupted.
			cancellation.ThrowIfCancellationRequested();

			return returnValue;
		}

		#region DeleteOrphan

		/// <summary>
		/// Reports each orphaned life cycle id as a LifeCycle item with column lcnum before any
		/// delete, and removes the rows only when findOnly is false.
		/// </summary>
		private HashSet<ItemIdAndName> DeleteOrphanLCXStateRows(bool findOnly)
		{
			long[] objectIds = _dataAccess.GetDeletedLifeCycleIdsReferencedByLCXStateRows();
			IEnumerable<TextReportGenerator.ItemIdAndNameWithColumn> objects = objectIds.Select(o =>
				new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.LifeCycle, "lcnum"));

			_reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<lcxstate>(objects);

			if (!findOnly)
			{
				_dataAccess.DeleteLCXStateRows_LifeCycle(objectIds);
			}

			return new HashSet<ItemIdAndName>(objects);
		}

		#endregion DeleteOrphan
	}
}
