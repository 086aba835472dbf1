using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer
{
	/// <summary>
	/// A record composed of the data from a single execution of the Assigning Authority Initializer.
	/// </summary>
	/// <remarks>
	/// This class and its tied database table keep track of information regarding any given
	/// execution of the Assigning Authority Initializer.
	/// </remarks>
	internal class RootInitializer : CoreDataObjectContainerDataSourceBased<hl7rootinitializer>
	{
		/// <summary>
		/// Passing true makes any compiled call to this constructor an error; it remains only so
		/// list construction can create instances.
		/// </summary>
		[Obsolete("Only needed for list initialization. Do not use.", true)]
		public RootInitializer() { }

		/// <summary>
		/// A new record always starts in the Started status, with the start time taken from the
		/// data source clock rather than the local clock, so it can be compared with other stored
		/// times.
		/// </summary>
		public RootInitializer(string dataSourceName, long taskID, AssigningAuthorityInitializerStepType stepType, long groupID)
		{
			this.DataSourceName = dataSourceName;
			this.TaskID = taskID;
			this.ProcessingStep = stepType;
			this.GroupID = groupID;
			this.Status = AssigningAuthorityInitializerStatus.Started;
			this.StartTime = DataSource.GetDataSourceTime(dataSourceName);
		}

		#region Properties
		/// <summary>
		/// ID.
		/// </summary>
		public long ID => this.dataObject.hl7rootinitnum;

		/// <summary>
		/// Group ID.
		/// </summary>
		public long GroupID
		{
			get => this.dataObject.hl7rootinitgrpnum;
			private set => this.dataObject.hl7rootinitgrpnum = value;
		}

		/// <summary>
		/// Task ID.
		/// </summary>
		public long TaskID
		{
			get => this.dataObject.schedtasknum;
			private set => this.dataObject.schedtasknum = value;
		}

		/// <summary>
		/// Processing step date/time of start.
		/// </summary>
		public DateTime StartTime
		{
			get => this.dataObject.starttime;
			private set => this.dataObject.starttime = value;
		}

		/// <summary>
		/// Processing step date/time of end.
		/// </summary>
		public DateTime EndTime
		{
			get => this.dataObject.endtime;
			set => this.dataObject.endtime = value;
		}

		/// <summary>
		/// Execution Time in Seconds.
		/// </summary>
		public long ElapsedTime
		{
			get => this.dataObject.elapsedtime;
			set => this.dataObject.elapsedtime = value;
		}

		/// <summary>
		/// Processing Step.
		/// </summary>
		public AssigningAuthorityInitializerStepType ProcessingStep
		{
			// The step is stored as a long and cast back; a stored number with no matching enum
			// member comes back as an unnamed value without any exception.
			get => (AssigningAuthorityInitializerStepType)this.dataObject.processingstep;
			set => this.dataObject.processingstep = (long)value;
		}

		/// <summary>
		/// Execution Status.
		/// </summary>
		public AssigningAuthorityInitializerStatus Status
		{
			get => (AssigningAuthorityInitializerStatus)this.dataObject.executionstatus;
			set => this.dataObject.executionstatus = (long)value;
		}

		/// <summary>
		/// Count of records affected. Possible influences include:
		///		Number of errors found.
		///		Number of documents processed.
		/// </summary>
		public long RecordCount
		{
			get => this.dataObject.recordcount;
			set => this.dataObject.recordcount = value;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Saves object using the object's data source name.
		/// </summary>
		public bool Save()
		{
			// Saves through the data source name captured at construction, so the record is
			// written back to the data source it was created against.
			HL7RootInitializerDataAccess da = new HL7RootInitializerDataAccess(this.DataSourceName);
			return da.Save(this.dataObject);
		}
		#endregion
	}
}
