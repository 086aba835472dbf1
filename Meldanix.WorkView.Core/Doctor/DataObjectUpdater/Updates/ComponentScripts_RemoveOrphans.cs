using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.WorkView;
using FenteLor;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Core.Doctor;

namespace Meldanix.WorkView.Core.Doctor.DataObjectUpdater.Updates
{
	/// <summary>
	/// This class has the purpose of removing rmcomponentscript's based solely on their componentId column.
	/// If their associated rmcomponent does not exist in the DB, the entry will be deleted.
	/// </summary>
	[DataObjectUpdate(WorkViewDoctorTests.RemoveOrphanedScripts)]
	internal class ComponentScripts_RemoveOrphans : DataObjectUpdateBase<rmcomponentscript>, IDataObjectUpdate
	{
		private readonly ICoreAbsStrings _strings;

		/// <summary>
		/// As a Delete-type update, a true result makes the table updater delete the row instead of
		/// saving it.
		/// </summary>
		public override WVDoctorDataObjectUpdateType UpdateType { get { return WVDoctorDataObjectUpdateType.Delete; } }

		/// <summary>
		/// This is essentially a mapping of rmcomponentid -> rmcomponent. This will be filled on initialization and used later to verify
		/// that the rmcomponentscript instance has a corresponding row in the rmcomponent table
		/// </summary>
		private readonly Dictionary<long, rmcomponent> _componentId2Component = new Dictionary<long, rmcomponent>();

		public ComponentScripts_RemoveOrphans(ICoreAbsStrings strings)
		{
			_strings = strings;
		}

		/// <summary>
		/// Fills the instance member _componentId2Component with known components in the system
		/// </summary>
		/// <param name="dataSourceName">The data source we are working on</param>
		/// <returns>Task</returns>
		public override Task InitializeAsync(string dataSourceName, ITableUpdaterDataAccess dataAccess)
		{
			foreach (var rmComp in dataAccess.PerformDatabaseQuery<rmcomponent>(dataSourceName))
			{
				// Add throws on a duplicate component id.
				_componentId2Component.Add(rmComp.rmcomponentid, rmComp);
			}
			return base.InitializeAsync(dataSourceName, dataAccess);
		}

		protected override async Task<bool> PerformUpdateAsync(rmcomponentscript dataObject, WVResultsLogItem propertyLog, WorkViewDoctorMode mode, CancellationToken cancellation)
		{
			rmcomponent comp;
			//Look at componentId property
			if (!_componentId2Component.TryGetValue(dataObject.rmcomponentid, out comp)			  // Is there no rmcomponent?
				|| comp == null)									  // Is the rmcomponent null?
			{
				//Log it appropriately
				if (mode == WorkViewDoctorMode.SaveChanges)
				{
					propertyLog.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_COMPONENT_SCRIPT_REMOVE_ORPHAN_PERFORM",
						 dataObject.rmcomponentscriptid), WVLogIconType.Information));
				}
				else
				{
					propertyLog.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_COMPONENT_SCRIPT_REMOVE_ORPHAN_ANALYZE",
						 dataObject.rmcomponentscriptid), WVLogIconType.Information));
				}
				// True in Analyze mode too; the caller only deletes in Perform mode.
				return true;
			}
			return false;
		}
	}
}
