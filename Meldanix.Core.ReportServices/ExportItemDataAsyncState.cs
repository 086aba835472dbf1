/*
 * Runs an item data export as background work. InvokeAsync fills a new state with the session,
 * item, query parameters and a newly created temp file, then calls Start. DoWork passes these,
 * with the temp file's path and the state's cancellation token, to Module.ExportItemDataImpl. The
 * state owns the temp file: Dispose closes and deletes it unless ReleaseTempFileOwnership has
 * already handed it to the caller.
 */
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Types;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using static Meldanix.Common.Core.ReportServices.DataProviderResultsManager;
using static Meldanix.Common.TempFileStorage;

namespace Meldanix.Core.ReportServices
{
	internal class ExportItemDataAsyncState : AsyncState
	{
		internal ExportItemDataAsyncState() : base("ExportAsync.")
		{ }

		internal TempFile TempFile { get; private set; }
		internal Int64 ItemID { get; private set; }
		internal ConfigLockType ItemType { get; private set; }
		internal DevExpressVersion DevExpressVersion { get; private set; }
		internal List<ExecuteResultParams> ExecuteQueryParameters { get; private set; }

		public static ExportItemDataAsyncState InvokeAsync(Meldanix.ISession session, Int64 itemID, ConfigLockType itemType, List<ExecuteResultParams> executeQueryParameters, DevExpressVersion devExpressVersion = DevExpressVersion.Latest)
		{
			// Declared outside the try so the catch can dispose a partly built state, which also
			// deletes any temp file that was already created.
			ExportItemDataAsyncState state = null;
			try
            {
				state = new ExportItemDataAsyncState();
				state.Session = session;
				state.ItemID = itemID;
				state.ItemType = itemType;
				state.ExecuteQueryParameters = executeQueryParameters;

				ICoreAbsCoreUtility coreAbsCoreUtility = ReportingDashboardsProvider.GetRequiredService<ICoreAbsCoreUtility>();
				state.TempFile = coreAbsCoreUtility.CreateNewTempFile(session);

				state.DevExpressVersion = devExpressVersion;

				// Every property is set before Start, since DoWork reads all of them.
				state.Start();

				return state;
			}
			catch
            {
				state?.Dispose();
				throw;
            }
		}

		protected override void DoWork()
		{
			try
			{
				// Errors are kept in Exception instead of thrown, so the task finishes normally
				// and callers must check Exception.
				Module.ExportItemDataImpl(Session, ItemID, ItemType, TempFile.FilePath, ExecuteQueryParameters, DevExpressVersion, _cancellationSignal.Token);
			}
			catch (Exception ex)
			{
				Module.Trace.Write(LogLevel.Error, Session, new LazyTraceMsg(ex.Message));

				Exception = ex;
			}
		}

		protected override void FinallyWork()
		{
			// Runs for every started export, so the concurrency counter is released even when the
			// export fails or is cancelled.
			Module.DecreaseSimpleSemaphore(Session, "numConcurrentExportRequests");
		}

		protected override void DisposeImpl()
		{
			DeleteTempFile();
			base.DisposeImpl();
		}

		private void DeleteTempFile()
		{
			if (TempFile != null)
			{
				try
				{
					TempFile.Dispose();

					// After TempFile.Dispose, the file is also deleted by its path, but only when
					// a path is set and the file still exists.
					if (!String.IsNullOrEmpty(TempFile.FilePath) && File.Exists(TempFile.FilePath))
					{
						File.Delete(TempFile.FilePath);
					}
				}
				catch (Exception ex)
				{
					// A failed delete is only traced, so DeleteTempFile does not throw and
					// TempFile is still cleared below.
					Module.Trace.Write(ex);
				}
				TempFile = null;
			}
		}

		/// <summary>
		/// After this call Dispose no longer deletes the file; the caller becomes responsible for
		/// removing it.
		/// </summary>
		internal TempFile ReleaseTempFileOwnership()
		{
			TempFile tempFile = TempFile;
			TempFile = null;
			return tempFile;
		}
	}
}
