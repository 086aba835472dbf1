using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Localization;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Represents a completed <see cref="Deficiency"/> object within the curent <see cref="Database"/>.
    /// </summary>
	public class CompletedChartDeficiency : CoreDataObjectContainerSessionBased<completedchtdfcy>
	{
		#region Ctor

		/// <summary>Creates an instance of the CompletedChartDeficiency class</summary>
		public CompletedChartDeficiency()
		{
		}

		/// <summary>Creates a new <see cref="CompletedChartDeficiency"/> using <see cref="Session"/>.</summary>
		public CompletedChartDeficiency(Session session)
		{
			Session = session;
		}
		#endregion

		#region Properties

		/// <summary>Gets or sets the unique ID for the analyst.</summary>
		public long AnalystNum
		{
			get { return dataObject.analystnum; }
			set { dataObject.analystnum = value; }
		}

		/// <summary>Gets or sets the unique ID for the Chart.</summary>
		public long ChartID
		{
			get { return dataObject.chtnum; }
			set { dataObject.chtnum = value; }
		}

		/// <summary>Gets or sets the date completed.</summary>
		public DateTime CompletedDate
		{
			get { return dataObject.completeddate; }
			set { dataObject.completeddate = value; }
		}
        
		/// <summary>Gets or sets the date added.</summary>
		public DateTime DateAdded
		{
			get { return dataObject.dateadded; }
			set { dataObject.dateadded = value; }
		}

		/// <summary>Gets or sets the date reanalyzed.</summary>
		public DateTime DateReanalyzed
		{
			get { return dataObject.datereanalyzed; }
			set { dataObject.datereanalyzed = value; }
		}

		/// <summary>Gets or sets the delinquency level.</summary>
		public long DelinquencyLevel
		{
			get { return dataObject.delinqlevel; }
			set { dataObject.delinqlevel = value; }
		}

		/// <summary>Gets or sets the deficiency message.</summary>
		public string DeficiencyMessage
		{
			get { return dataObject.dfcymessage; }
			set { dataObject.dfcymessage = value; }
		}

		/// <summary>Gets or sets the unique ID for the Deficiency</summary>
		public long DfcyNum
		{
			get { return dataObject.dfcynum; }
			set { dataObject.dfcynum = value; }
		}

		/// <summary>Gets or sets the unique ID for the CompletedByPhysician.</summary>
		public long PhysicianCompletedID
		{
			get { return dataObject.physcompletednum; }
			set { dataObject.physcompletednum = value; }
		}

		/// <summary>Gets or sets the unique ID for the CompletedByResident.</summary>
		public long ResidentCompletedID
		{
			get { return dataObject.rescompletednum; }
			set { dataObject.rescompletednum = value; }
		}

		/// <summary>Gets or sets the unique ID for the AssignedToPhysician.</summary>
		public long PhysicianAssignedID
		{
			get { return dataObject.physassignednum; }
			set { dataObject.physassignednum = value; }
		}

		/// <summary>Gets or sets the unique ID for the Assigned To Resident.</summary>
		public long ResidentAssignedID
		{
			get { return dataObject.resassignednum; }
			set { dataObject.resassignednum = value; }
		}

		#endregion

        /// <summary>
        /// Gets whether the deficiency is a physician query; always false.
        /// </summary>
        public bool IsPhysicianQuery { get { return false; } }

		#region Distributables Interface

		/// <summary>
		/// ID and DfcyNum are backed by the same column, so setting one changes the other.
		/// </summary>
		public long ID
		{
			get { return dataObject.dfcynum; }
			set { dataObject.dfcynum = value; }
		}

	    /// <summary>
        /// Gets or sets the deficiency type.
        /// </summary>
        public DeficiencyType Type
	    {
	        get { return (DeficiencyType)dataObject.dfcytype; }
			 set { dataObject.dfcytype = (long)value; }
	    }

        /// <summary>
        /// Returns the deficiency's type abreviation.
        /// </summary>
        public string TypeAbbreviation { get { return Deficiency.GetDeficiencyTypeAbbreviation(Type, IsPhysicianQuery); } }

		/// <summary>
		/// The row is deleted first; the log entry, the analysis status updates and the hold
		/// cleanup follow in that order, each separately, with no rollback if a later step fails.
		/// </summary>
		public void Delete()
		{
			var dao = new CompletedChartDeficiencyDataAccess(Session);
			dao.DeleteByDfcyNum(ID);

			DeficiencyTransactionLog dtl = new DeficiencyTransactionLog(Session, ChartID, DeficiencyTransactionLogAction.ChartCompletedDefDeleted);
			dtl.ExtraInfo1 = PhysicianAssignedID;
			dtl.ExtraInfo2 = ResidentAssignedID;
			// The log records the deficiency's assignees and type so the deleted row can still be
			// traced.
			dtl.ExtraInfo3 = (int)Type;
			dtl.DeficiencyID = ID;
			dtl.StringValue = TypeAbbreviation;
			dtl.Save();

			var chartAnalysisdao = new ChartAnalysisDataAccess(Session);
			ChartAnalysis chartAnalysis = null;
			//if the analysis isn't a resident analysis, the deficiency is assigned to a phys
			if (PhysicianAssignedID != 0)
			{
				chartAnalysis = chartAnalysisdao.GetAnalysis(ChartID, PhysicianAssignedID);
			}
			//if the analysis isn't a phys analysis, the deficiency is assigned to a resident
			else if (ResidentAssignedID != 0)
			{
				chartAnalysis = chartAnalysisdao.GetAnalysis(ChartID, ResidentAssignedID);
			}
			if(chartAnalysis != null)
			{
				chartAnalysis.UpdateOpenDeficiencyStatus();
			}

			//if both a physician and resident are assigned to the deficiency, free up the resident analysis as well
			if (PhysicianAssignedID != 0 && ResidentAssignedID > 0)
			{
				//get a resident analysis now that the phys analysis has been taken care of
				chartAnalysis = chartAnalysisdao.GetAnalysis(ChartID, ResidentAssignedID);
				if(chartAnalysis != null)
				{
				//call update on it
				chartAnalysis.UpdateOpenDeficiencyStatus();
				}
			}
			//try to delete any deficiency holds that were created when this chart was concluded
			ChartHold.DeleteHoldsOnDeleteDeficiency(Session, ID, true);
		}

		#endregion
	}
}
