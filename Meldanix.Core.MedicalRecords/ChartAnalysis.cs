/*
 * Creates, reads and moves chartanalysis rows, which tie a chart to a physician, an analyst and a
 * reanalyst, through completion and reanalysis statuses. Instance properties map onto fields of
 * the wrapped dataObject, and the static entry points build a fresh ChartAnalysisDataAccess on the
 * given session for each call. Alongside the row changes they write DeficiencyTransactionLog,
 * ChartQueueTransactionLog and ChartChangeHistory entries. SetCompletion routes to
 * UpdateCompletion for an existing physician row or to AddCompletion for a new one. The reassign
 * methods work through their chart IDs in order and throw on the first chart without a matching
 * row; ChartAnalysisList filters rows that are already loaded.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords

{
	/// <summary>
	/// Apart from Chart, each value property reads or writes one field of dataObject directly, so
	/// the entity holds no state of its own except the cached chart.
	/// </summary>
	public class ChartAnalysis : CoreDataObjectContainerSessionBased<chartanalysis>
	{
		/// <summary>
		/// Cache for the Chart property. It is filled on the first read and dropped by the ChartID
		/// setter whenever the chart number actually changes.
		/// </summary>
		private Chart _chart;

		public ChartAnalysis()
		{
		}

		/// <summary>
		/// Only Session, ChartID and PhysicianID are set here. Callers such as AddCompletion and
		/// Copy fill the remaining fields themselves.
		/// </summary>
		public ChartAnalysis(Session session, long chartID, long physicianID)
		{
			Session = session;
			ChartID = chartID;
			PhysicianID = physicianID;
		}

		public long AnalystID
		{
			get { return dataObject.analystnum; }
			set { dataObject.analystnum = value; }
		}

		public Chart Chart
		{
			// Loads the chart lazily through ChartDataAccess using ChartID. If GetChart yields
			// null, the field stays null and the load is tried again on the next read.
			get
			{
				if (_chart == null)
				{
					ChartDataAccess chartDA = new ChartDataAccess(Session);
					_chart = chartDA.GetChart(ChartID);
				}

				return _chart;
			}
			set
			{
				_chart = value;
				// Assigning null stores chart number 0.
				ChartID = (_chart != null) ? _chart.ID : 0; 
			}
		}

		public long ChartID
		{
			get { return dataObject.chtnum; }
			set
			{
				// Dropping the cache only on a real change keeps a loaded chart when the same
				// number is set again.
				if (value != dataObject.chtnum)
				{
					dataObject.chtnum = value;
					_chart = null;
				}
			}
		}

		public DateTime DateAdded
		{
			get { return dataObject.dateadded; }
			set { dataObject.dateadded = value; }
		}

		public DateTime DateAnalyzed
		{
			get { return dataObject.dateanalyzed; }
			set { dataObject.dateanalyzed = value; }
		}

		public DateTime DateAvailableToPhysician
		{
			get { return dataObject.availablephys; }
			set { dataObject.availablephys = value; }
		}

		public DateTime DateReanalyzed
		{
			get { return dataObject.datereanalyzed; }
			set { dataObject.datereanalyzed = value; }
		}

		public long LogID
		{
			get { return dataObject.chtqueuetxnum; }
			set { dataObject.chtqueuetxnum = value; }
		}
		
		public long MRControlSystem
		{
			get { return dataObject.mrcontrolsys; }
			set { dataObject.mrcontrolsys = value; }
		}

		public bool OpenDeficiencies
		{
			// Stored as 1 or 0; any stored value other than 1 reads as false.
			get { return (1 == dataObject.opendfcy); }
			set { dataObject.opendfcy = (value) ? 1 : 0; }
		}

		public long PhysicianID
		{
			get { return dataObject.physusernum; }
			set { dataObject.physusernum = value; }
		}

		public long ReanalystID
		{
			get { return dataObject.reanalystnum; }
			set { dataObject.reanalystnum = value; }
		}

		public ChartAnalysisStatus Status
		{
			// Raw chtstatus is cast to the enum with no range check. IsPostAnalysis compares this
			// numeric value directly.
			get { return (ChartAnalysisStatus)dataObject.chtstatus; }
			set { dataObject.chtstatus = (long)value; }
		}

		/// <summary>
		/// True for the two completion statuses; UpdateCompletion does nothing while this holds.
		/// </summary>
		private bool InCompletion
		{
			get
			{
				return
					ChartAnalysisStatus.PreanalysisCompletion == Status ||
					ChartAnalysisStatus.ChartCompletion == Status;
			}
		}

		/// <summary>
		/// When true, UpdateCompletion skips writing new transaction logs and keeps the existing
		/// LogID.
		/// </summary>
		private bool InPostCompletion
		{
			get
			{
				return
					ChartAnalysisStatus.PreanalysisPostCompletion == Status ||
					ChartAnalysisStatus.PostChartCompletion == Status;
			}
		}

		/// <summary>
		/// When true, UpdateCompletion first saves a copy of the row with PhysicianID 0.
		/// </summary>
		private bool InReanalysis
		{
			get
			{
				return
					ChartAnalysisStatus.Reanalysis == Status ||
					ChartAnalysisStatus.ReanalysisInProgress == Status;
			}
		}

		/// <summary>
		/// Collects distinct non-zero ReanalystIDs from the chart's Reanalysis and
		/// ReanalysisInProgress rows, in list order. For example, rows (Reanalysis,5),
		/// (ReanalysisInProgress,5), (Analysis,8) and (Reanalysis,0) give [5].
		/// </summary>
		public static List<long> GetAssignedReanalystIDs(Session session, long chartID)
		{
			List<long> assignedReanalystIDs = new List<long>();
			foreach (ChartAnalysis reanalysisRow in GetAnalysisList(session, chartID))
			{
				if ((reanalysisRow.Status == ChartAnalysisStatus.Reanalysis
					|| reanalysisRow.Status == ChartAnalysisStatus.ReanalysisInProgress)
					&& reanalysisRow.ReanalystID != 0
					&& !assignedReanalystIDs.Contains(reanalysisRow.ReanalystID))
				{
					assignedReanalystIDs.Add(reanalysisRow.ReanalystID);
				}
			}
			return assignedReanalystIDs;
		}
		
		/// <summary>
		/// Writes a deficiency log carrying the physician ID and a queue log, then inserts a new
		/// row whose LogID points at that queue entry.
		/// </summary>
		internal static void AddCompletion(Session session, long chartID, long physicianID, MedicalControlSystem controlSystem = MedicalControlSystem.MRMS)
		{
			new DeficiencyTransactionLog(session, chartID, DeficiencyTransactionLogAction.EnterPhysicianCompletion) { ExtraInfo1 = physicianID }.Save();
			ChartQueueTransactionLog queueTransactionLog = ChartQueueTransactionLog.LogEnterCompletion(session, chartID);
			ChartAnalysis chartAnalysis = new ChartAnalysis(session, chartID, physicianID);
			// The status is chosen before the insert, so IsPostAnalysis sees only the rows that
			// already exist for the chart.
			ChartAnalysisStatus status = (chartAnalysis.IsPostAnalysis() ? ChartAnalysisStatus.PostChartCompletion : ChartAnalysisStatus.ChartCompletion);
			chartAnalysis.AnalystID = 0;
			chartAnalysis.LogID = queueTransactionLog.ID;
			chartAnalysis.DateAdded = DateTime.Now;
			// The analysis and reanalysis dates start at Meldanix.BelviZaEmptyTime.Value, while
			// the added and available dates take the current local time.
			chartAnalysis.DateAnalyzed = Meldanix.BelviZaEmptyTime.Value;
			chartAnalysis.DateAvailableToPhysician = DateTime.Now;
			chartAnalysis.DateReanalyzed = Meldanix.BelviZaEmptyTime.Value;
			chartAnalysis.OpenDeficiencies = true;
			chartAnalysis.ReanalystID = 0;
			chartAnalysis.Status = status;
			chartAnalysis.MRControlSystem = (long)controlSystem;
			ChartAnalysisDataAccess chartAnalysisDataAccess = new ChartAnalysisDataAccess(session);
			chartAnalysisDataAccess.Insert(chartAnalysis);
		}

		public static ChartAnalysis GetAnalysis(Session session, long chartID, long physicianUserID)
		{
			ChartAnalysisDataAccess chartAnalysisDataAccess = new ChartAnalysisDataAccess(session);
			return chartAnalysisDataAccess.GetAnalysis(chartID, physicianUserID);
		}

		public static ChartAnalysis GetAnalysisRow(Session session, long chartID)
		{
			ChartAnalysisDataAccess chartAnalysisDataAccess = new ChartAnalysisDataAccess(session);
			// Looks only for the row in Analysis status; ReassignChartsForAnalysis treats a null
			// result as a missing row.
			return chartAnalysisDataAccess.GetAnalysisRow(chartID, ChartAnalysisStatus.Analysis);
		}

		public static ChartAnalysisList GetAnalysisRowsForPrivilegeType(Session session, long chartID, MedicalRecordsPrivilegeType privilegeType)
		{
			ChartAnalysisDataAccess chartAnalysisDataAccess = new ChartAnalysisDataAccess(session);
			return chartAnalysisDataAccess.GetAnalysisList(chartID, privilegeType);
		}

		public static void ReassignChartsForAnalysis(Session session, long[] chartIDs, long analystID, DeficiencyTransactionLogAction logAction)
		{
				// Each chart is handled in turn: reassign the analyst, optionally log, then remove
				// holds. Passing DeficiencyTransactionLogAction.None skips the log.
				foreach (long chartID in chartIDs)
			{
				ChartAnalysis analysisRow = ChartAnalysis.GetAnalysisRow(session, chartID);
				
				if (analysisRow == null)
				{
					throw new MedicalRecordsChangeAnalystException("Unable to reassign chart. Cannot find chartanalysis row with analysis status (12) for specified chart id " + chartID.ToString() + ".");
				}
				
				analysisRow.ReassignAnalyst(analystID);

				if (logAction != DeficiencyTransactionLogAction.None)
				{
					DeficiencyTransactionLog logDT = new DeficiencyTransactionLog(session, chartID, logAction);
					logDT.Save();
				}

				// Holds in the Analysis queue are removed only after the reassignment for that
				// chart has gone through.
				ChartHold.DeleteHoldsOnReassignChart(session,chartID, 0, 0, ChartHoldQueueType.Analysis);
			}
		}

		private void ReassignAnalyst(long analystID)
		{
			ChartAnalysisDataAccess chartAnalysisDataAccess = new ChartAnalysisDataAccess(Session);
			chartAnalysisDataAccess.ReassignChartForAnalysis(this, analystID);
			// The history entry pairs this object's current AnalystID, taken after the data-access
			// call, with the new analystID.
			ChartChangeHistory.Insert(Session, ChartChangeHistoryType.AnalystChange, ChartID, AnalystID, analystID);
		}

		public static void ReassignChartsForReanalysis(Session session, long[] chartIDs, long reanalystID, DeficiencyTransactionLogAction logAction)
		{
				// Requires at least one Reanalysis or ReanalysisInProgress row per chart. Holds
				// are cleared from the Reanalysis queue afterwards.
				foreach (long chartID in chartIDs)
			{
				ChartAnalysisList reanalysisRows = ChartAnalysis.GetReanalysisInProgressOrReanalysisRows(session, chartID);
				
				//At least one reanalysis row must already exist.
				if (reanalysisRows.Count < 1)
				{
					throw new MedicalRecordsChangeReanalystException("Unable to reassign chart. Cannot find chartanalysis row with reanalysis status (32,33) for specified chart id " + chartID.ToString() + ".");
				}
			
				reassignReanalystAndUpdateStatus(session, reanalysisRows, chartID, reanalystID);
				
				if (logAction != DeficiencyTransactionLogAction.None)
				{
					DeficiencyTransactionLog logDT = new DeficiencyTransactionLog(session, chartID, logAction);
					logDT.Save();
				}

				ChartHold.DeleteHoldsOnReassignChart(session,chartID, 0, 0, ChartHoldQueueType.Reanalysis);
			}
		}
		
		public static ChartAnalysisList GetReanalysisInProgressOrReanalysisRows(Session session, long chartID)
		{
			ChartAnalysisDataAccess chartAnalysisDataAccess = new ChartAnalysisDataAccess(session);
			return chartAnalysisDataAccess.GetReanalysisInProgressOrReanalysisRows(chartID);
		}
		
		//pre: reanalysisRows should not have any null elements, and they should already be ordered descending by dateadded
		private static void reassignReanalystAndUpdateStatus(Session session, ChartAnalysisList reanalysisRows, long chartID, long reanalystID)
		{
			// Writes one ReanalystChange history row per distinct previous reanalyst ID, including
			// 0. Shared QA data is deleted only when none of those IDs is positive. For example,
			// rows with ReanalystID 0 and 0 give [0], so QA is deleted; rows with 0 and 7 give
			// [0,7], so two history rows are written and QA is kept.
			ChartAnalysisDataAccess chartAnalysisDataAccess = new ChartAnalysisDataAccess(session);

			chartAnalysisDataAccess.ReassignChartForReanalysis(chartID, reanalystID);

			List<long> distinctPreviousUserIDs =
				reanalysisRows
				.Select(reanalystRow => reanalystRow.ReanalystID)
				.Distinct()
				.ToList();
			distinctPreviousUserIDs.ForEach(curReanalystID => ChartChangeHistory.Insert(session, ChartChangeHistoryType.ReanalystChange, chartID, curReanalystID, reanalystID));
			
			// The status change is requested only after the reassignment and the history rows have
			// been written.
			chartAnalysisDataAccess.UpdateStatusReanalysisInProgressToReanalysis(chartID, reanalystID);

			if (!(distinctPreviousUserIDs.Count(userID => userID > 0) > 0))
			{
				chartAnalysisDataAccess.DeleteQAForAssignReanalysis(chartID.AsEnumerable());
			}
		}

		public static void ReassignChartsForReanalyst(Session session, long[] chartIDs, long curReanalystID, long newReanalystID, DeficiencyTransactionLogAction logAction)
		{
	
				// Only rows whose ReanalystID equals curReanalystID qualify. Unlike the other two
				// reassign loops, no holds are deleted here.
				foreach (long chartID in chartIDs)
			{
				ChartAnalysisList reanalysisRows = ChartAnalysis.GetReanalysisInProgressOrReanalysisRows(session, chartID);

				ChartAnalysisList reanalysisWithMatchingReanalyst = new ChartAnalysisList();
				reanalysisWithMatchingReanalyst.AddRange(reanalysisRows.Where(r => r.ReanalystID == curReanalystID));

				if (reanalysisWithMatchingReanalyst.Count < 1)
				{
					throw new MedicalRecordsChangeReanalystException(string.Format("Unable to reassign chart. Cannot find chartanalysis row with reanalysis status (32,33) for chart id {0} and user id {1}.", chartID, curReanalystID));
				}

				reassignChartsForReanalystAndUpdateStatus(session, reanalysisWithMatchingReanalyst, chartID, curReanalystID, newReanalystID);

				if (logAction != DeficiencyTransactionLogAction.None)
				{
					DeficiencyTransactionLog logDT = new DeficiencyTransactionLog(session, chartID, logAction);
					logDT.Save();
				}
			}
		}

		//pre: reanalysisRows should not have any null elements, and they should already be ordered descending by dateadded
		private static void reassignChartsForReanalystAndUpdateStatus(Session session, ChartAnalysisList reanalysisRows, long chartID, long curReanalystID, long newReanalystID)
		{
			// Every row passed in already carries curReanalystID, so the distinct list is just
			// [curReanalystID]. QA data is therefore deleted only when curReanalystID is 0 or
			// negative; for example, curReanalystID 9 writes one history row from 9 to
			// newReanalystID and keeps QA.
			ChartAnalysisDataAccess chartAnalysisDataAccess = new ChartAnalysisDataAccess(session);

			chartAnalysisDataAccess.ReassignChartForReanalyst(chartID, curReanalystID, newReanalystID);

			List<long> distinctPreviousUserIDs =
				reanalysisRows
				.Select(reanalystRow => reanalystRow.ReanalystID)
				.Distinct()
				.ToList();
			distinctPreviousUserIDs.ForEach(
				reanalystID => ChartChangeHistory.Insert(session, ChartChangeHistoryType.ReanalystChange, chartID,
					reanalystID, newReanalystID));

			chartAnalysisDataAccess.UpdateStatusReanalysisInProgressToReanalysis(chartID, newReanalystID);

			if (!(distinctPreviousUserIDs.Count(userID => userID > 0) > 0))
			{
				chartAnalysisDataAccess.DeleteQAForAssignReanalysis(chartID.AsEnumerable());
			}
		}

		public static void UpdateChartForReanalysisInProgress(Session session, long chartID)
		{
			// Uses the session's user. The reassignment runs only if that user already owns a
			// ReanalysisInProgress row, but the status update below runs in every case.
			if (ChartAnalysis.GetReanalysisInProgressRows(session, chartID).FirstOrDefault(reanalystRow => reanalystRow.ReanalystID == session.User.ID) != null)
			{
				reassignChartForReanalysisInProgress(session, chartID, session.User.ID);
			}

			UpdateStatusForReanalysisInProgress(session, chartID, session.User.ID);
		}

		private static void reassignChartForReanalysisInProgress(Session session, long chartID, long reanalystID)
		{
			ChartAnalysisDataAccess chartAnalysisDataAccess = new ChartAnalysisDataAccess(session);
			chartAnalysisDataAccess.ReassignChartForReanalysisInProgress(chartID, reanalystID);
		}

		public static void UpdateStatusForReanalysisInProgress(Session session, long chartID, long reanalystID)
		{
			ChartAnalysisDataAccess chartAnalysisDataAccess = new ChartAnalysisDataAccess(session);
			chartAnalysisDataAccess.UpdateStatusReanalysisToReanalysisInProgress(chartID, reanalystID);
		}

		public static ChartAnalysisList GetReanalysisInProgressRows(Session session, long chartID)
		{
			ChartAnalysisDataAccess chartAnalysisDataAccess = new ChartAnalysisDataAccess(session);
			// Returns the chart's rows in ReanalysisInProgress status.
			return chartAnalysisDataAccess.GetAnalysisRows(chartID, ChartAnalysisStatus.ReanalysisInProgress);
		}

		public static ChartAnalysisList GetAnalysisList(Session session, long chartID)
		{
			ChartAnalysisDataAccess chartAnalysisDataAccess = new ChartAnalysisDataAccess(session);
			return chartAnalysisDataAccess.GetAnalysisList(chartID);
		}

		/// <summary>
		/// Updates the physician's existing row when there is one, otherwise inserts a new
		/// completion row under the given control system.
		/// </summary>
		public static void SetCompletion(Session session, long chartID, long physicianID, MedicalControlSystem controlSystem = MedicalControlSystem.MRMS)
		{
			ChartAnalysisDataAccess chartAnalysisDataAccess = new ChartAnalysisDataAccess(session);
			ChartAnalysis analysis = chartAnalysisDataAccess.GetAnalysis(chartID, physicianID);

			// An existing row keeps its own MRControlSystem; controlSystem matters only when a new
			// row is inserted.
			if (analysis != null)
			{
				analysis.UpdateCompletion();
			}
			else
			{
				AddCompletion(session, chartID, physicianID, controlSystem);
			}
		}

		public static void UpdateOpenDeficiencyStatus(Session session, long chartID, long physicianUserID)
		{
			ChartAnalysis analysis = GetAnalysis(session, chartID, physicianUserID);
			// Does nothing when the chart has no row for this physician.
			if (analysis != null)
			{
				analysis.UpdateOpenDeficiencyStatus();
			}
		}

		public static void UpdateAnalysisStatus(Session session, long chartID, long analystID, long reanalystID, ChartAnalysisStatus previousStatus, ChartAnalysisStatus newStatus, bool resetOpenDeficiency, long physicianID)
		{
			ChartAnalysisDataAccess chartAnalysisDataAccess = new ChartAnalysisDataAccess(session);
			chartAnalysisDataAccess.UpdateAnalysis_Status(chartID, analystID, reanalystID, previousStatus, newStatus, resetOpenDeficiency, physicianID);
		}

		public bool AssignAnalyst(long analystID)
		{
			// The property is set before the data-access call, so the in-memory value changes even
			// when AssignAnalyst returns false.
			AnalystID = analystID;
			ChartAnalysisDataAccess chartAnalysisDataAccess = new ChartAnalysisDataAccess(Session);
			return chartAnalysisDataAccess.AssignAnalyst(this);
		}

		public bool AssignReanalyst(long reanalystID)
		{
			// As in AssignAnalyst, ReanalystID changes in memory regardless of the returned
			// result.
			ReanalystID = reanalystID;
			ChartAnalysisDataAccess chartAnalysisDataAccess = new ChartAnalysisDataAccess(Session);
			return chartAnalysisDataAccess.AssignReanalyst(this);
		}

		public void Insert()
		{
			ChartAnalysisDataAccess chartAnalysisDataAccess = new ChartAnalysisDataAccess(Session);
			chartAnalysisDataAccess.Insert(this);
		}

		private bool IsPostAnalysis()
		{
			// Returns true as soon as any stored row for the chart has a raw status value of 16 or
			// more; a chart with no rows gives false.
			ChartAnalysisDataAccess chartDA = new ChartAnalysisDataAccess(Session);
			bool isPostAnalysis = false;

			foreach (ChartAnalysis analysis in chartDA.GetAnalysisList(ChartID))
			{
				if ((long)analysis.Status >= 16)
				{
					isPostAnalysis = true;
					break;
				}
			}

			return isPostAnalysis;
		}

		public void UpdateOpenDeficiencyStatus()
		{
			// Acts only in ChartCompletion, PreanalysisCompletion or ReanalysisComplete. The flag
			// counts as open while any of the three open-deficiency lists for this physician is
			// non-empty.
			if (Status == ChartAnalysisStatus.ChartCompletion || Status == ChartAnalysisStatus.PreanalysisCompletion || Status == ChartAnalysisStatus.ReanalysisComplete)
			{
				bool openDeficiencies = true;

				if ((Chart.GetDocumentDeficiencies(DeficiencyStatus.Open, PhysicianID).Count == 0) &&
					(Chart.GetChartDeficiencies(DeficiencyStatus.Open, PhysicianID).Count == 0) &&
					(Chart.GetChartDeficiencies(DeficiencyStatus.Open, PhysicianID, true).Count == 0))
				{
					openDeficiencies = false;
				}

				// Nothing is written unless the flag actually changes. For example,
				// ChartCompletion with the flag true and all lists empty becomes
				// PostChartCompletion with the flag false. Reopening deficiencies never moves the
				// status back, and ReanalysisComplete keeps its status either way.
				if (OpenDeficiencies != openDeficiencies)
				{
					OpenDeficiencies = openDeficiencies;
					// Captured before the status moves, and passed to the data access together
					// with the new values.
					ChartAnalysisStatus previousStatus = Status;
					if (OpenDeficiencies == false)
					{
						if (Status == ChartAnalysisStatus.ChartCompletion)
						{
							Status = ChartAnalysisStatus.PostChartCompletion;
						}
						else if (Status == ChartAnalysisStatus.PreanalysisCompletion)
						{
							Status = ChartAnalysisStatus.PreanalysisPostCompletion;
						}
					}

					ChartAnalysisDataAccess chartAnalysisDA = new ChartAnalysisDataAccess(Session);

					// Copies the first positive ReanalystID found among the chart's rows, in list
					// order, onto this row before it is saved.
					ChartAnalysis reanalysisRow = chartAnalysisDA.GetAnalysisList(ChartID)
						.FirstOrDefault(e => e.ReanalystID > 0);
					if (reanalysisRow != null)
					{
						ReanalystID = reanalysisRow.ReanalystID;
					}

					chartAnalysisDA.UpdateAnalysisForPhysician(this, previousStatus, PhysicianID);
				}

			}
		}

		internal ChartAnalysis Copy()
		{
			// Copies every data field into a new object on the same Session; the cached chart is
			// not carried over.
			ChartAnalysis value = new ChartAnalysis(Session, ChartID, PhysicianID)
			{
				AnalystID = AnalystID,
				DateAdded = DateAdded,
				DateAnalyzed = DateAnalyzed,
				DateAvailableToPhysician = DateAvailableToPhysician,
				DateReanalyzed = DateReanalyzed,
				LogID = LogID,
				MRControlSystem = MRControlSystem,
				OpenDeficiencies = OpenDeficiencies,
				ReanalystID = ReanalystID,
				Status = Status
			};
			return value;
		}

		internal void UpdateCompletion()
		{
			// Does nothing when the row is already in completion.
			if (!InCompletion)
			{
				if (InReanalysis)
				{
					// Keeps a record of the reanalysis state before this row changes: the copy
					// keeps the current status and reanalyst but has PhysicianID 0.
					ChartAnalysis reanalysisEndRow = this.Copy();
					reanalysisEndRow.PhysicianID = 0;
					reanalysisEndRow.Insert();
				}

				if (!InPostCompletion)
				{
					new DeficiencyTransactionLog(Session, ChartID, DeficiencyTransactionLogAction.EnterPhysicianCompletion) { ExtraInfo1 = PhysicianID }.Save();

					ChartQueueTransactionLog chartQueueTransactionLog = ChartQueueTransactionLog.LogEnterCompletion(Session, ChartID);
					LogID = chartQueueTransactionLog.ID;
				}

				// With AutoAssignReanalyst off in the data source's settings, the reanalyst is
				// cleared.
				if (MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).AutoAssignReanalyst == false)
				{
					ReanalystID = 0;
				}

				DateAvailableToPhysician = DateTime.Now;

				ChartAnalysisStatus previousStatus = Status;
				// IsPostAnalysis reads the chart's stored rows, including this row before its
				// update and any copy inserted just above.
				ChartAnalysisStatus newStatus = IsPostAnalysis() ? ChartAnalysisStatus.PostChartCompletion : ChartAnalysisStatus.ChartCompletion;
				Status = newStatus;
				OpenDeficiencies = true;

				ChartAnalysisDataAccess chartAnalysisDataAccess = new ChartAnalysisDataAccess(Session);
				chartAnalysisDataAccess.UpdateCompletion(this, previousStatus);
			}
		}

		internal static void UpdateChartAnalysisForGetDocsForChart(Session session, long chartID, MedicalRecordsContextType contextType)
		{
				// Reanalysis context marks the chart in progress for the session user and updates
				// ChartXItemData. Analysis context updates only ChartXItemData, and any other
				// context changes nothing.
				if (MedicalRecordsContextType.Reanalysis == contextType)
			{
				UpdateChartForReanalysisInProgress(session, chartID);
				ChartXItemData.UpdateAnalysisStatusForChart(session, chartID, ChartXItemDataAnalysisStatus.ReanalysisInProgress);
			}
			else if (MedicalRecordsContextType.Analysis == contextType)
			{
				ChartXItemData.UpdateAnalysisStatusForChart(session, chartID, ChartXItemDataAnalysisStatus.Analysis);
			}
		}
	}

	/// <summary>
	/// Adds in-memory filters over loaded rows. Each result is a new list holding the same row
	/// objects in their original order.
	/// </summary>
	public class ChartAnalysisList : DataObjectList<ChartAnalysis>
	{
		public ChartAnalysisList GetSubsetForAnalysisStatus(ChartAnalysisStatus status)
		{
            ChartAnalysisList subset = new ChartAnalysisList();

			for (int x = 0; x < Count; x++)
			{
				ChartAnalysis curChartAnalysisRow = this[x];
				if (curChartAnalysisRow.Status == status)
				{
					subset.Add(curChartAnalysisRow);
				}
			}

            return subset;
		}

		public ChartAnalysisList GetSubsetForChart(long chartID)
		{
            ChartAnalysisList subset = new ChartAnalysisList();

			for (int x = 0; x < Count; x++)
			{
				ChartAnalysis curChartAnalysisRow = this[x];
                if (curChartAnalysisRow.ChartID == chartID)
				{
					subset.Add(curChartAnalysisRow);
				}
			}

            return subset;
		}

		public bool ContainsAnalysis(ChartAnalysis analysisRow)
		{
			// Matches on chart and analyst only, so rows in different statuses count as the same.
			Predicate<ChartAnalysis> containsAnalysisPredicate = delegate(ChartAnalysis curChartAnalysisRow)
			{
                return (curChartAnalysisRow.ChartID == analysisRow.ChartID && curChartAnalysisRow.AnalystID == analysisRow.AnalystID);
			};

			return Find(containsAnalysisPredicate) != null;
		}

		public bool ContainsReanalysis(ChartAnalysis reanalysisRow)
		{
			// Matches on chart and reanalyst only, ignoring status and physician.
			Predicate<ChartAnalysis> containsReanalysisPredicate = delegate(ChartAnalysis curChartAnalysisRow)
			{
				return (curChartAnalysisRow.ChartID == reanalysisRow.ChartID && curChartAnalysisRow.ReanalystID == reanalysisRow.ReanalystID);
			};

			return Find(containsReanalysisPredicate) != null;
		}
	}
}
