using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.Logging;
using Meldanix.Core.MedicalRecords.Data;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// MedicalRecords context class for QA users who review an analysis, coding task or stage.
	/// </summary>
	/// <seealso cref="Meldanix.Core.MedicalRecords.MedicalRecordsContext" />
	internal class QAContext : MedicalRecordsContext
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="QAContext"/> class.
		/// </summary>
		/// <param name="session">The session.</param>
		public QAContext(Session session)
			: base(session)
		{ }

		/// <summary>
		/// Gets the chart.
		/// </summary>
		/// <param name="chartID">The chart identifier.</param>
		/// <param name="oQaType">Type of the o qa.</param>
		/// <returns></returns>
		/// <exception cref="MedicalRecordsInvalidOptionException">No QA type or an invalid QA type was passed in.</exception>
		/// <exception cref="MedicalRecordsQAAssignedException">A different qa has already been assigned to the chart.</exception>
		public override Chart GetChart(long chartID, Object oQaType)
		{
			// A QA type is required here because it selects which analysis status the reviewer is
			// assigned to.
			if (oQaType == null)
			{
				throw new MedicalRecordsInvalidOptionException("A QA type has to be specified to get a chart by ID.");
			}

			// The cast throws InvalidCastException if the object is not a QAType, and that happens
			// before the try block.
			QAType qaType = (QAType)oQaType;

			//get the chart
			Chart chart = base.GetChart(chartID);
			// A missing chart is returned as null without any attempt at assignment.
			if (chart == null)
			{
				return null;
			}

			// Only the assignment and invalid-option exceptions propagate; any other failure is
			// logged and the caller gets null.
			try 
			{
				ChartAnalysisStatus qaStatus;
				switch (qaType)
				{
					case QAType.Coding:
						qaStatus = ChartAnalysisStatus.QACoding;
						break;
					case QAType.Analysis:
						qaStatus = ChartAnalysisStatus.QAAnalysis;
						break;
					case QAType.Reanalysis:
						qaStatus = ChartAnalysisStatus.QAReanalysis;
						break;
                    default:
                        throw new MedicalRecordsInvalidOptionException("Invalid QA type.");
				}
			
				// now get all the analysis objects for a chart
				ChartAnalysisDataAccess oAnalysisAccess = new ChartAnalysisDataAccess(this.Session);
				ChartAnalysisList oAnalysisList = oAnalysisAccess.GetAnalysisList(chart.ID);
				for (int i = 0; i < oAnalysisList.Count; ++i)
				{
					ChartAnalysis oAnalysis = oAnalysisList[i];

					// Only the first analysis in the matching QA status is claimed, since a
					// successful claim breaks the loop.
					if (oAnalysis.Status == qaStatus)
					{
						// A ReanalystID of 0 means no reviewer holds this analysis yet.
						if (oAnalysis.ReanalystID == 0)
						{
							// A false result means the claim did not succeed, which is treated as
							// another reviewer having taken it.
							if (oAnalysis.AssignReanalyst(this.Session.User.ID))
							{
								break;
							}
							else
							{
								throw new MedicalRecordsQAAssignedException("A different qa has already been assigned to this chart.");
							}
						}
						else if (oAnalysis.ReanalystID != this.Session.User.ID)
						{
							throw new MedicalRecordsQAAssignedException("A different qa has already been assigned to this chart.");
						}
					}
				}
			}
			catch(MedicalRecordsQAAssignedException)
			{
				throw;
			}
			catch(MedicalRecordsInvalidOptionException)
			{
				throw;
			}
			catch(Exception ex)
			{
				// The chart is discarded so that a failed check never hands out a chart without
				// its assignment.
				ErrorViewerWriter.Write(ex, true, null, LogLevel.Error);
				chart = null;
			}

			return chart;
		}

		/// <summary>
		/// Access is granted as soon as any analysis is in a status from QAAnalysis to QAReanalysis
		/// inclusive; this relies on the enum order.
		/// </summary>
		protected override Chart applyAccessRights(Chart chart)
		{
			try
			{
				ChartAnalysisDataAccess oAnalysisDataAccess = new ChartAnalysisDataAccess(this.Session);
				ChartAnalysisList oAnalysisList = oAnalysisDataAccess.GetAnalysisList(chart.ID);
				for (int i = 0; i < oAnalysisList.Count; ++i)
				{
					ChartAnalysis oAnalysis = oAnalysisList[i];

					if (oAnalysis.Status >= ChartAnalysisStatus.QAAnalysis && oAnalysis.Status <= ChartAnalysisStatus.QAReanalysis)
					{
						grantAccess(chart);
						break;
					}
				}
			}
			catch(Exception ex)
			{
				// On failure the error is logged and the chart is returned without access being
				// granted.
				ErrorViewerWriter.Write(ex, true, null, LogLevel.Error);
			}

			return chart;
		}
	}
}
