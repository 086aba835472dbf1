/*
 * Runs row-level data repairs for the doctor. Every registered update is initialized once and
 * indexed by its test. Then each table's rows are loaded and passed through that table's updates,
 * with updates that modify a row running before updates that can delete it. In SaveChanges mode a
 * flagged row is then written back or deleted. Tables are known only as Type values, so the
 * generic data access methods are reached through reflection, and all tables are processed
 * concurrently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.WorkView.Data;
using Meldanix.Common.Core.WorkView;
using Meldanix.Integrations;
using Meldanix.WorkView.CoreAbstractions;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Core.Doctor;

namespace Meldanix.WorkView.Core.Doctor.DataObjectUpdater
{
	internal class TableUpdater : WorkViewDoctorTestBase, IWorkViewDoctorTest
	{
		private readonly ITableUpdaterDataAccess _tableUpdaterDataAccess;
		private readonly string _dataSourceName;
		/// <summary>
		/// Maps each data object type (table) to the updates for its rows; a test may appear only
		/// once across all lists, because the index built from it uses Dictionary.Add.
		/// </summary>
		private readonly IReadOnlyDictionary<Type, List<UpdateActionInfo>> _dataObjectType2UpdateActions;

		internal class UpdateActionInfo
		{
			public WorkViewDoctorTests Tests { get; set; }
			public IDataObjectUpdate UpdateAction { get; set; }
		}

		public TableUpdater(string dataSourceName, IReadOnlyDictionary<Type, List<UpdateActionInfo>> dataObjectType2UpdateActions, ICoreAbsStrings strings, ITableUpdaterDataAccess tableUpdaterDataAccess)
			: base( strings )
		{
			_dataSourceName = dataSourceName;
			_dataObjectType2UpdateActions = dataObjectType2UpdateActions;
			_tableUpdaterDataAccess = tableUpdaterDataAccess;
		}

		public async Task RunAsync(IProgress<WVDoctorProgressInfo> progress, WVResultsLog log, WorkViewDoctorMode mode, CancellationToken cancellation)
		{
			// The index must be complete before any table starts, because row processing looks up
			// every update by its test.
			Dictionary<WorkViewDoctorTests, IDataObjectUpdate> testType2Update = await GetTestType2UpdateTypeDictonaryAsync();

			// Starts one task per table; WhenAll completes after all tables finish and surfaces
			// any exception they throw.
			await Task.WhenAll(
				_dataObjectType2UpdateActions.Keys.Select(table => RunTableUpdatesAsync(table, testType2Update, progress, log, mode, cancellation))
			);
		}

		private async Task RunTableUpdatesAsync(Type table, Dictionary<WorkViewDoctorTests, IDataObjectUpdate> testType2Update, IProgress<WVDoctorProgressInfo> progress, WVResultsLog log, WorkViewDoctorMode mode, CancellationToken cancellation)
		{
			WVResultsLogItem tableLog = new WVResultsLogItem( Strings.GetString("STR_WV_TABLE_UPDATES", table.Name) );
			log.Items.Add(tableLog);

			// Invokes PerformDatabaseQuery_Generic<T> with T bound to the table type, giving every
			// row of that table.
			var dataObjects = WorkViewUtilities.CallGenericMethodWithReflection<IEnumerable<DataObject>>(typeof(TableUpdater), this, nameof(PerformDatabaseQuery_Generic), table, null);

			foreach (var dataObject in dataObjects)
			{
				bool needsUpdate = false;
				WVDoctorDataObjectUpdateType updateType = WVDoctorDataObjectUpdateType.Update;

				// Process Update updates
				foreach (WorkViewDoctorTests test in _dataObjectType2UpdateActions[table].Where(o => testType2Update[o.Tests].UpdateType == WVDoctorDataObjectUpdateType.Update).Select(o => o.Tests))
				{
					if (await testType2Update[test].PerformUpdateAsync(_dataSourceName, dataObject, tableLog, mode, cancellation))
					{
						needsUpdate = true;
					}
				}

				// Process Delete updates after performing all of the update updates
				foreach (WorkViewDoctorTests test in _dataObjectType2UpdateActions[table].Where(o => testType2Update[o.Tests].UpdateType == WVDoctorDataObjectUpdateType.Delete).Select(o => o.Tests))
				{
					if (await testType2Update[test].PerformUpdateAsync(_dataSourceName, dataObject, tableLog, mode, cancellation))
					{
						needsUpdate = true;
						updateType = WVDoctorDataObjectUpdateType.Delete;
					}
				}

				if (needsUpdate && mode == WorkViewDoctorMode.SaveChanges)
				{
					string performActionMethod;
					if (updateType == WVDoctorDataObjectUpdateType.Delete)
					{
						performActionMethod = nameof(Delete_Generic);
					}
					else
					{
						performActionMethod = nameof(Update_Generic);
					}

					WorkViewUtilities.CallGenericMethodWithReflection(typeof(TableUpdater), this, performActionMethod, table, new object[] { dataObject });
				}
			}

			// A table with no logged findings has its heading replaced by a "no updates" message.
			if (tableLog.Children.Count == 0)
			{
				tableLog.Text = Strings.GetString("STR_WV_NO_TABLE_UPDATES", table.Name);
			}
		}

		private void Delete_Generic<T>(T dObj) where T : DataObject, new()
		{
			_tableUpdaterDataAccess.Delete<T>(_dataSourceName, dObj);
		}

		private void Update_Generic<T>(T dObj) where T : DataObject, new()
		{
			_tableUpdaterDataAccess.Update<T>(_dataSourceName, dObj);
		}

		private IEnumerable<T> PerformDatabaseQuery_Generic<T>() where T : DataObject, new()
		{
			return _tableUpdaterDataAccess.PerformDatabaseQuery<T>(_dataSourceName);
		}

		/// <summary>
		/// Awaits each update's initialization in turn, then indexes it by test; a duplicate test
		/// throws from Add.
		/// </summary>
		private async Task<Dictionary<WorkViewDoctorTests, IDataObjectUpdate>> GetTestType2UpdateTypeDictonaryAsync()
		{
			var testType2Update = new Dictionary<WorkViewDoctorTests, IDataObjectUpdate>();

			foreach (List<UpdateActionInfo> updateInfos in _dataObjectType2UpdateActions.Values)
			{
				foreach (UpdateActionInfo updateInfo in updateInfos)
				{
					await updateInfo.UpdateAction.InitializeAsync(_dataSourceName, this._tableUpdaterDataAccess);
					testType2Update.Add(updateInfo.Tests, updateInfo.UpdateAction);
				}
			}

			return testType2Update;
		}

	}
}
