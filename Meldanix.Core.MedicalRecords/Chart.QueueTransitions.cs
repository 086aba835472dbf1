/*
 * Moves a medical-records chart between work queues and hold states, and records each move. Most
 * public methods share one order. They check access and privileges, then validate the chart's
 * status and its analysis rows from ChartAnalysisDataAccess, and only then write anything, so a
 * rejected request changes nothing. A queue entry runs any configured system task first, then logs
 * the action, then inserts a ChartQueueTransactionLog whose ID the new or updated analysis row
 * points to. If there is no completed row to reopen, the chart is marked with an admin-override
 * status instead. Holds, physician changes and print templates are simpler save-then-log
 * operations on the same chart.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Core.Healthcare;
using Meldanix.Core.License;
using Meldanix.Common.Core;
using Meldanix.Localization;
using Meldanix.Workflow.Providers;
using Meldanix.Logging;
namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// A chart object.
	/// </summary>
	public partial class Chart
	{
		#region Analysis

		/// <summary>
		/// Closes the current user's reanalysis of this chart. Both ownership and suspension are
		/// checked before any deficiency is touched, so a failed check leaves every deficiency
		/// unchanged. Empty ID lists skip the loops, but the analysis status update still runs.
		/// </summary>
		internal void FinishChartReanalysis(IEnumerable<long> documentDeficienciesToConfirm, IEnumerable<long> chartDeficienciesToConfirm)
		{
			checkAccess();

			if (ReanalystID != Session.User.ID)
			{
				throw new MedicalRecordsChartNotAssignedToCurrentUserException(Strings.GetString("STR_RC_ERROR_CHART_NOT_ASSIGNED_CURRENT_USER"));
			}
			if (IsOnHold)
			{
				throw new MedicalRecordsInvalidOptionException("The chart is suspended and cannot finish reanalysis until suspension is removed.");
			}

			foreach (long ddID in documentDeficienciesToConfirm)
			{
				// Each listed document deficiency is loaded, marked ReanalysisRejected and saved
				// one at a time. Unlike the chart deficiencies below, it also gets DirtyKey set to
				// 1 before saving.
				var dd = DocumentDeficiency.GetDeficiencyWithFacilityID(Session, ddID);
				dd.Status = Common.MedicalRecords.DeficiencyStatus.ReanalysisRejected;
				dd.DirtyKey = 1;
				dd.Save();
			}
			
			foreach (long cdID in chartDeficienciesToConfirm)
			{
				var cd = ChartDeficiency.GetDeficiencyWithChart(Session, cdID);
				cd.Status = Common.MedicalRecords.DeficiencyStatus.ReanalysisRejected;
				cd.Save();
			}

			// With the chart ID, the user ID and the pair ReanalysisInProgress and PostReanalysis,
			// this is the same call FinishQA makes with its QA pair.
			var chAccess = new ChartAnalysisDataAccess(Session);
			chAccess.UpdateAnalysis_Status(ID, -1L, Session.User.ID, ChartAnalysisStatus.ReanalysisInProgress,
				ChartAnalysisStatus.PostReanalysis, false, -1);
		}


		/// <summary>
		/// Maps the QA type to its working and post-QA statuses, then makes one status update. For
		/// example, QAType.Analysis yields QAAnalysis and QAPostAnalysis.
		/// </summary>
		public void FinishQA(QAType qaType)
		{
			checkAccess();
			ChartAnalysisStatus statusQA;
			ChartAnalysisStatus statusPostQA;

			switch(qaType)
			{
				case QAType.Coding:
				{
					statusQA = ChartAnalysisStatus.QACoding;
					statusPostQA = ChartAnalysisStatus.QAPostCoding;
					break;
				}
				case QAType.Analysis:
				{
					statusQA = ChartAnalysisStatus.QAAnalysis;
					statusPostQA = ChartAnalysisStatus.QAPostAnalysis;
					break;
				}
				case QAType.Reanalysis:
				{
					statusQA = ChartAnalysisStatus.QAReanalysis;
					statusPostQA = ChartAnalysisStatus.QAPostReanalysis;
					break;
				}
				// Any other enum value throws before the data access object is created, so nothing
				// is written.
				default:
				{
					throw new MedicalRecordsInvalidOptionException("Invalid QA type.");
				}
			}

			var chAccess = new ChartAnalysisDataAccess(Session);
			chAccess.UpdateAnalysis_Status(ID, -1L, Session.User.ID, statusQA, statusPostQA, false, -1);
		}

		/// <summary>
		/// Unlike the transitions below, this only changes the chart status to
		/// AdminOverrideAnalysis. It inserts no log or analysis row and has no MRMS check.
		/// </summary>
		public void ForceChartAnalysis()
		{
			checkAccess();

			if (!(Privilege.HasPrivilege(Session, MedicalRecordsPrivilegeType.Administration)
				  || Privilege.HasPrivilege(Session, MedicalRecordsPrivilegeType.All)))
			{
				throw new MedicalRecordsNoPermissionException(Strings.GetString("STR_RC_USER_DOES_NOT_HAVE_MR_PRIVILEGES"));
			}
			
			// Only Open, StalledUnknown and StalledCoding charts may be forced. Every other status
			// throws here, before the requirement check.
			if (Status != ChartStatus.Open && Status != ChartStatus.StalledUnknown && Status != ChartStatus.StalledCoding)
			{
				throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_CANNOT_TRANSITION_CHART_INVALID_STATUS", Strings.GetString("STR_RC_ANALYSIS")));
			}

			if (IsAnalysisRequired)
			{
				Status = ChartStatus.AdminOverrideAnalysis;
				Save();
			}
			else
			{
				throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_CANNOT_TRANSITION_CHART_NOT_NEEDED", Strings.GetString("STR_RC_ANALYSIS")));
			}
		}

		/// <summary>
		/// Starts reanalysis for a chart by an administrator. The checks run in a fixed order:
		/// privilege, MRMS control, the NeedsEForm and NeedsReview states, the allowed statuses,
		/// the requirement, and then the existing analysis rows. The first failure decides which
		/// message the caller sees.
		/// </summary>
		public void ForceChartReanalysis()
		{
			checkAccess();

			if (!(Privilege.HasPrivilege(Session, MedicalRecordsPrivilegeType.Administration)
				  || Privilege.HasPrivilege(Session, MedicalRecordsPrivilegeType.All)))
			{
				throw new MedicalRecordsNoPermissionException(Strings.GetString("STR_RC_USER_DOES_NOT_HAVE_MR_PRIVILEGES"));
			}

			if (MRControlSys.IsNotMRMS())
			{
				throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_CANNOT_TRANSITION_CHART_NOT_MRMS", Strings.GetString("STR_RC_REANALYSIS")));
			}

			if (ChartStatus.NeedsEForm == Status)
			{
				throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_CANNOT_TRANSITION_CHART_MISSING_EFORM", Strings.GetString("STR_RC_REANALYSIS")));
			}
			if (ChartStatus.NeedsReview == Status)
			{
				throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_CANNOT_TRANSITION_CHART_NEEDS_REVIEW", Strings.GetString("STR_RC_REANALYSIS")));
			}

			// Reanalysis can be forced only from InAnalysis, Open, Inactive or StalledAnalysis.
			if (Status != ChartStatus.InAnalysis &&
				Status != ChartStatus.Open && 
				Status != ChartStatus.Inactive &&
				Status != ChartStatus.StalledAnalysis)
			{
				throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_CANNOT_TRANSITION_CHART_INVALID_STATUS", Strings.GetString("STR_RC_REANALYSIS")));
			}

			if (IsReanalysisRequired == false)
			{
				throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_CANNOT_TRANSITION_CHART_NOT_NEEDED", Strings.GetString("STR_RC_REANALYSIS")));
			}
			

			var accessor = new ChartAnalysisDataAccess(Session);
			var chartAnalysisList = accessor.GetAnalysisList(ID);

			// A row already in Reanalysis or ReanalysisInProgress means reanalysis is under way,
			// so a second context is refused.
			bool reanalysisAlreadyStarted = chartAnalysisList.Any((r) => r.Status == ChartAnalysisStatus.Reanalysis ||
																		r.Status == ChartAnalysisStatus.ReanalysisInProgress);
			if (reanalysisAlreadyStarted)
			{
				throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_CANNOT_TRANSITION_CHART_ALREADY_IN_CONTEXT", Strings.GetString("STR_RC_REANALYSIS")));
			}

			// An open Analysis row also blocks reanalysis, and it gets its own message.
			bool anotherContextAlreadyStarted =
				chartAnalysisList.Any((p) => p.Status == ChartAnalysisStatus.Analysis);
			if (anotherContextAlreadyStarted)
			{
				throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_CANNOT_TRANSITION_CHART_REANALYSIS_IN_ANALYSIS"));
			}

			// Reset all chart items to reanalysis required (No more Remove Marks)
			ChartXItemData.UpdateAnalysisStatusForChart(Session, ID, Common.MedicalRecords.ChartXItemDataAnalysisStatus.Reanalysis);


			// Log the forced re-analysis
			DeficiencyTransactionLogExtensions.LogAction(this, Common.MedicalRecords.DeficiencyTransactionLogAction.ForceReanalysis);

			// The queue log is inserted first so that its generated ID can be stored as LogID on
			// the new analysis row below. The empty time marks the queue entry as not yet exited.
			var chartLog = new ChartQueueTransactionLog
			{
				Session = Session,
				ChartID = ID,
				Type = ChartQueueType.Reanalysis,
				AvailableTime = DateTime.Now,
				EntryTime = DateTime.Now,
				ExitTime = BelviZaEmptyTime.Value,
				UserID = Session.User.ID,
				Flags = 0
			};
			chartLog.Insert();

			// The new Reanalysis row starts unassigned: analyst, reanalyst and physician are 0 and
			// all its dates except DateAdded are empty.
			var chartAnalysisInsert = new ChartAnalysis
			{
				Session = Session,
				ChartID = ID,
				Status = ChartAnalysisStatus.Reanalysis,
				DateAvailableToPhysician = BelviZaEmptyTime.Value,
				DateAnalyzed = BelviZaEmptyTime.Value,
				DateReanalyzed = BelviZaEmptyTime.Value,
				DateAdded = DateTime.Now,
				AnalystID = 0,
				ReanalystID = 0,
				PhysicianID = 0,
				OpenDeficiencies = false,
				LogID = chartLog.ID,
				MRControlSystem = Convert.ToInt64(MedicalControlSystem.MRMS)
			};
			accessor.Insert(chartAnalysisInsert);
		}

		#endregion
		#region Chart Transitions

		/// <summary>
		/// Sends the chart back to coding. If a CodingCompleted row exists, that row is reopened as
		/// Coding and the chart re-enters the coding workflow. Otherwise the chart only gets the
		/// AdminOverrideCoding status.
		/// </summary>
		public void ForceChartCoding()
		{
			checkAccess();
			if (!(Privilege.HasPrivilege(Session, MedicalRecordsPrivilegeType.Administration)
			      || Privilege.HasPrivilege(Session, MedicalRecordsPrivilegeType.All)))
			{
				throw new MedicalRecordsNoPermissionException(Strings.GetString("STR_RC_USER_DOES_NOT_HAVE_MR_PRIVILEGES"));
			}

			if (MRControlSys.IsNotMRMS())
			{
				throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_CANNOT_TRANSITION_CHART_NOT_MRMS", Strings.GetString("STR_RC_CODING")));
			}

			// A closed chart is rejected before the requirement check. A closed chart that does
			// not need coding therefore gets the closed message.
			if (Status.IsClosed())
			{
				throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_CANNOT_TRANSITION_CHART_CLOSED", Strings.GetString("STR_RC_CODING")));
			}

			if (IsCodingRequired == false)
			{
				throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_CANNOT_TRANSITION_CHART_NOT_NEEDED", Strings.GetString("STR_RC_CODING")));
			}
			if (ChartStatus.NeedsEForm == Status)
			{
				throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_CANNOT_TRANSITION_CHART_MISSING_EFORM", Strings.GetString("STR_RC_CODING")));
			}
			if (ChartStatus.NeedsReview == Status)
			{
				throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_CANNOT_TRANSITION_CHART_NEEDS_REVIEW", Strings.GetString("STR_RC_CODING")));
			}

			var accessor = new ChartAnalysisDataAccess(Session);
			var chartAnalysisList = accessor.GetAnalysisList(ID);

			// An existing Coding row means the chart is already in the coding queue.
			if (chartAnalysisList.Any((p) => p.Status == ChartAnalysisStatus.Coding))
			{
				throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_CANNOT_TRANSITION_CHART_ALREADY_IN_CONTEXT", Strings.GetString("STR_RC_CODING")));
			}

			var chartAnalysis = chartAnalysisList.FirstOrDefault((p) => p.Status == ChartAnalysisStatus.CodingCompleted);
			if (chartAnalysis != null) //We can move to coding.
			{
				// The system task runs before any log or row is written. If it throws because
				// there is no workflow license or no usable task, the chart stays as it was.
				ExecuteSystemTask(ChartQueueType.Coding);

				// Insert into workflow
				DeficiencyTransactionLogExtensions.LogAction(this, Common.MedicalRecords.DeficiencyTransactionLogAction.EnterCodingQueue);

				var chartLog = new ChartQueueTransactionLog
				{
					Session = Session,
					ChartID = ID,
					Type = ChartQueueType.Coding,
					AvailableTime = DateTime.Now,
					EntryTime = DateTime.Now,
					ExitTime = BelviZaEmptyTime.Value,
					UserID = Session.User.ID,
					Flags = 0
				};
				chartLog.Insert();

				//changed to coding
				chartAnalysis.Status = ChartAnalysisStatus.Coding;
				chartAnalysis.DateAdded = DateTime.Now;
				chartAnalysis.DateAnalyzed = BelviZaEmptyTime.Value;
				chartAnalysis.AnalystID = 0; // new assignment
				chartAnalysis.LogID = chartLog.ID;				
				accessor.UpdateAnalysisForPhysician(chartAnalysis, ChartAnalysisStatus.CodingCompleted, 0);

				// NEW Analysis skip
				base.dataObject.chtanalysisreq &= 0x0000FFFF;
				Save();

				// Runs after Save, so the code-flow entry is made from the chart's saved state.
				ChartCodeFlow.Insert(Session, this);
			}
			else
			{
				// Tranisition to bypass queue
				Status = ChartStatus.AdminOverrideCoding;
				Save();
			}
		}

		/// <summary>
		/// The analysis counterpart of ForceChartCoding, with the same checks and the same two
		/// paths. A completed analysis row is switched back to Analysis and linked to a new queue
		/// log. Without one, the chart is set to AdminOverrideAnalysis.
		/// </summary>
		public void TransitionChartToAnalysis()
		{
			checkAccess();

			if (!(Privilege.HasPrivilege(Session, MedicalRecordsPrivilegeType.Administration)
				  || Privilege.HasPrivilege(Session, MedicalRecordsPrivilegeType.All)))
			{
				throw new MedicalRecordsNoPermissionException(Strings.GetString("STR_RC_USER_DOES_NOT_HAVE_MR_PRIVILEGES"));
			}
						
			if (MRControlSys.IsNotMRMS())
			{
				throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_CANNOT_TRANSITION_CHART_NOT_MRMS", Strings.GetString("STR_RC_ANALYSIS")));
			}
			
			if (Status.IsClosed())
			{
				throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_CANNOT_TRANSITION_CHART_CLOSED", Strings.GetString("STR_RC_ANALYSIS")));
			}
			if (ChartStatus.NeedsEForm == Status)
			{
				throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_CANNOT_TRANSITION_CHART_MISSING_EFORM", Strings.GetString("STR_RC_ANALYSIS")));
			}
			if (ChartStatus.NeedsReview == Status)
			{
				throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_CANNOT_TRANSITION_CHART_NEEDS_REVIEW", Strings.GetString("STR_RC_ANALYSIS")));
			}

			if (IsAnalysisRequired == false)
			{
				throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_CANNOT_TRANSITION_CHART_NOT_NEEDED", Strings.GetString("STR_RC_ANALYSIS")));
			}

			var accessor = new ChartAnalysisDataAccess(Session);
			var chartAnalysisList = accessor.GetAnalysisList(ID);

			if (chartAnalysisList.Any((p) => p.Status == ChartAnalysisStatus.Analysis))
			{
				throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_CANNOT_TRANSITION_CHART_ALREADY_IN_CONTEXT", Strings.GetString("STR_RC_ANALYSIS")));
			}

			if (chartAnalysisList.FirstOrDefault((p) => p.Status == ChartAnalysisStatus.AnalysisCompleted) != null) //We can move to analysis.
			{
				ExecuteSystemTask(ChartQueueType.Analysis);

				// Insert into workflow
				DeficiencyTransactionLogExtensions.LogAction(this, Common.MedicalRecords.DeficiencyTransactionLogAction.EnterAnalyzeQueue);

				var chartLog = new ChartQueueTransactionLog
				{
					Session = Session,
					ChartID = ID,
					Type = ChartQueueType.Analysis,
					AvailableTime = DateTime.Now,
					EntryTime = DateTime.Now,
					ExitTime = BelviZaEmptyTime.Value,
					UserID = Session.User.ID,
					Flags = 0
				};
				chartLog.Insert();
				// The data access call switches the AnalysisCompleted row to Analysis and stores
				// the new log's ID on it.
				accessor.UpdateStatusAnalysisCompletedToAnalysis(ID, chartLog.ID);
			}
			else
			{
				Status = ChartStatus.AdminOverrideAnalysis;
				Save();
			}
		}
		
		/// <summary>
		/// Runs the system task configured for entering the given queue. A missing configuration or
		/// a task ID of 0 or less is only traced and is not an error, so the transition goes on.
		/// </summary>
		private void ExecuteSystemTask(ChartQueueType type)
		{
			var queueTypeXSysTask = ChartQueueTypeXSystemTask.Find(Session, type);
			if (queueTypeXSysTask != null)
			{
				if (queueTypeXSysTask.EnterSystemTaskID > 0)
				{
					var acquiredLicense=false;
					var manager = LicenseManager.GetLicenseManager(Session.DataSourceName);
					try
					{
						//check and see if we already have a workflow license for this user, otherwise, try to acquire one
						var ranAsInheritedUser = manager.IsClientLicenseAcquired(Session, ClientProductCode.Workflow);
						if (!ranAsInheritedUser)
						{
							LicenseBase workflowLicense = null;
							acquiredLicense = manager
								.TryAcquireClientLicense(Session, ClientProductCode.Workflow, out workflowLicense);
						}
						// The task runs only with a license, either inherited or acquired here.
						// Otherwise the transition is aborted with a no-licenses error.
						if (ranAsInheritedUser || acquiredLicense)
						{
							var systemTaskList = Common.Core.ServiceProvider
								.GetRequiredService<ITaskListProvider>()
								.GetSystemTask(Session, queueTypeXSysTask.EnterSystemTaskID);

							// No task returned is treated as missing rights or an invalid task ID,
							// and it aborts the caller's transition.
							if (systemTaskList == null)
							{
								throw new ArgumentException(
									$"User does not have rights to the system task ({queueTypeXSysTask.EnterSystemTaskID}) or the system task ({queueTypeXSysTask.EnterSystemTaskID}) is invalid.");
							}
							ExecuteSystemTask(systemTaskList);
						}
						else
						{
							throw new MedicalRecordsInvalidOptionException(
								Strings.GetString("STR_RC_MRM_NO_WORKFLOW_LICENSES"));
						}
					}
					finally
					{
						//Free the license if we've acquired, otherwise don't, since we would have inherited this license.
						if (acquiredLicense)
						{
							// Only a license acquired in this call is freed. An inherited license
							// is left with its holder, and it is freed even when the task throws.
							manager.FreeClientLicense(Session, ClientProductCode.Workflow);
						}
					}
				}
				else
				{
					TraceLogWriter.Write($"System task not executed. No system task assigned for queue type: {type}");
				}
			}
			else
			{
				TraceLogWriter.Write($"System task not executed. No configuration found for queue type: {type}");
			}
		}
		#endregion

		#region Chart Holds

		/// <summary>
		/// Puts the chart on an analysis hold (Preanalysis or Analysis privilege) or on a separate
		/// coding hold (Coding privilege). Any other privilege leaves the chart unchanged without
		/// an error. The duration is limited by the MaxChartHoldTime setting.
		/// </summary>
		public void Suspend(MedicalRecordsPrivilegeType privilege, int days, int hours, string reason)
		{
			// Days and hours are combined into whole hours. For example, 2 days and 5 hours gives
			// 53, which passes when the maximum is 53 because only a greater value is rejected.
			long totalHours = Convert.ToInt64(new TimeSpan(days, hours, 0, 0).TotalHours);
			if (totalHours > MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).MaxChartHoldTime)
			{
				throw new MedicalRecordsInvalidOptionException($"The chart cannot be suspended for more than {MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).MaxChartHoldTime} hours.");
			}

			if (MedicalRecordsPrivilegeType.Preanalysis == privilege || MedicalRecordsPrivilegeType.Analysis == privilege)
			{
				if (IsOnHold)
				{
					throw new MedicalRecordsInvalidOptionException("The chart is already suspended.");
				}
				
				IsOnHold = true;
				HoldDate = DateTime.Now;
				HoldHours = totalHours;
				HoldReason = reason;
				HoldUserID = Session.User.ID;

				// The hold is saved before the action is logged.
				Save();
				DeficiencyTransactionLogExtensions.LogAction(this, Common.MedicalRecords.DeficiencyTransactionLogAction.StartChartHold);
			}
			else if (MedicalRecordsPrivilegeType.Coding == privilege)
			{
				if (IsOnCodingHold)
				{
					throw new MedicalRecordsInvalidOptionException("The chart is already suspended.");
				}

				IsOnCodingHold = true;
				CodingHoldDate = DateTime.Now;
				CodingHoldHours = totalHours;
				CodingHoldReason = reason;
				CodingHoldUserID = Session.User.ID;

				Save();
				DeficiencyTransactionLogExtensions.LogAction(this, Common.MedicalRecords.DeficiencyTransactionLogAction.StartChartCodingHold);
			}
		}

		/// <summary>
		/// Ends the hold that matches the privilege and adds its length to TotalHoursOnHold. The
		/// hold date, hours and reason stay on the chart.
		/// </summary>
		public void Unsuspend(MedicalRecordsPrivilegeType privilege)
		{
			if (MedicalRecordsPrivilegeType.Preanalysis == privilege || MedicalRecordsPrivilegeType.Analysis == privilege)
			{
				if (!IsOnHold)
				{
					throw new MedicalRecordsInvalidOptionException("The chart is not suspended.");
				}

				TimeSpan span = DateTime.Now - HoldDate;
				// Partial hours round up. A hold of 2.1 hours adds 3 to the total.
				TotalHoursOnHold += (long)Math.Ceiling(span.TotalHours);

				IsOnHold = false;

				Save();
				DeficiencyTransactionLogExtensions.LogAction(this, Common.MedicalRecords.DeficiencyTransactionLogAction.EndChartHold);
			}
			else if (MedicalRecordsPrivilegeType.Coding == privilege)
			{
				if (!IsOnCodingHold)
				{
					throw new MedicalRecordsInvalidOptionException("The chart is not suspended.");
				}

				// A coding hold adds to the shared total only when parallel processing is off.
				// With it on, a coding hold is not counted.
				if (!MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).ParallelProcessing)
				{
					TimeSpan span = DateTime.Now - CodingHoldDate;
					TotalHoursOnHold += (long)Math.Ceiling(span.TotalHours);
				}
				IsOnCodingHold = false;

				Save();
				DeficiencyTransactionLogExtensions.LogAction(this, Common.MedicalRecords.DeficiencyTransactionLogAction.EndChartCodingHold);
			}
		}
		#endregion
		#region Chart Deficiencies
		/// <summary>
		/// Assigns both chart-level and document-level deficiencies to the user. It returns the sum
		/// of the two counts.
		/// </summary>
		public long AssignDeficienciesToReanalyst(long userID)
		{
			long count = 0;
			count += ChartDeficiency.AssignDeficienciesToReanalyst(Session, ID, userID);
			count += DocumentDeficiency.AssignDeficienciesToReanalyst(Session, ID, userID);
			return count;
		}
		
		#endregion
		#region Chart Physicians

		/// <summary>
		/// Does nothing when the ID is unchanged. Otherwise the new ID is saved and the history
		/// gets the old and new IDs, which are kept before the overwrite.
		/// </summary>
		public void ChangeAdmitPhysician(long newAdmitPhysID)
		{
			if (AdmittingPhysicianID != newAdmitPhysID)
			{
				long oldAdmitPhysID = AdmittingPhysicianID;
				AdmittingPhysicianID = newAdmitPhysID;
				Save();
				ChartChangeHistory.Insert(Session, ChartChangeHistoryType.AdmittingPhysicianChange, ID, oldAdmitPhysID, newAdmitPhysID);
			}
		}

		/// <summary>
		/// Same pattern as ChangeAdmitPhysician, for the attending physician.
		/// </summary>
		public void ChangeAttendPhysician(long newAttendPhysID)
		{
			if (AttendingPhysicianID != newAttendPhysID)
			{
				long oldAttendPhysID = AttendingPhysicianID;
				AttendingPhysicianID = newAttendPhysID;
				Save();
				ChartChangeHistory.Insert(Session, ChartChangeHistoryType.AttendingPhysicianChange, ID, oldAttendPhysID, newAttendPhysID);
			}
		}

		#endregion
		#region Print Templates

		/// <summary>
		/// With error set to true, any call to this overload fails to compile. It looks up the
		/// template among all templates of the data source and applies no secure-document
		/// filtering.
		/// </summary>
		[Obsolete("Do not use. Use GetPrintTemplateChartDocuments", true)]
		public MedicalRecordsDocumentList GetPrintTemplateDocs(long templateID)
		{
			var template = PrintTemplate.GetPrintTemplates(Session.DataSourceName).Find(templateID);
			if (template != null)
			{
				return GetPrintTemplateDocs(template);
			}
			throw new MedicalRecordsInvalidOptionException("Invalid print template number.");
		}

		/// <summary>
		/// Looks up the template only among those available to the session's user. The resulting
		/// documents are then filtered for secure content by the given preference ID. An unknown
		/// template ID throws.
		/// </summary>
		public MedicalRecordsDocumentList GetPrintTemplateChartDocuments(long templateID, long preferenceID)
		{
			var template = PrintTemplate.GetTemplatesForUser(Session).Find(templateID);
			if (template != null)
			{
				var documents = GetPrintTemplateDocs(template);
				documents.FilterSecureDocuments(Session, preferenceID);
				return documents;
			}
			throw new MedicalRecordsInvalidOptionException("Invalid print template number.");
		}

		#endregion
	}
}
