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

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Data object representing a row in consltphysacc
	/// </summary>
	public class ConsultingPhysicianAccess : CoreDataObjectContainerSessionBased<consltphysacc>
	{
		/// <summary>
		/// Instantiates an instance of the <see cref="ConsultingPhysicianAccess" />
		/// </summary>
		public ConsultingPhysicianAccess()
		{
		}

		/// <summary>
		/// The id of the consulting physician
		/// </summary>
		public long ConsultingPhysicianID
		{
			get { return this.dataObject.consultphysnum; }
			set { this.dataObject.consultphysnum = value; }
		}

		/// <summary>
		/// The expiration date on the access
		/// </summary>
		public DateTime AccessExpirationDate
		{
			get { return this.dataObject.accessexpiredate; }
			set { this.dataObject.accessexpiredate = value; }
		}

		/// <summary>
		/// The ID of the user that granted the access. 0 if it was the system that granted the access.
		/// </summary>
		public long GrantorID
		{
			// 0 marks a grant made by the system rather than by a user.
			get { return this.dataObject.grantingusernum; }
			set { this.dataObject.grantingusernum = value; }
		}

		/// <summary>
		/// The date the access was granted
		/// </summary>
		public DateTime GrantedDate
		{
			get { return this.dataObject.granteddate; }
			set { this.dataObject.granteddate = value; }
		}

		/// <summary>
		/// The notes about generating access
		/// </summary>
		public string GrantorAccessNotes
		{
			get { return this.dataObject.grantoraccnote; }
			set { this.dataObject.grantoraccnote = value; }
		}

		/// <summary>
		/// Gets or sets the master patient index ID the consulting physician was given access to
		/// </summary>
		public long MasterPatientIndexID
		{
			get { return this.dataObject.mpinum; }
			set { this.dataObject.mpinum = value; }
		}

		/// <summary>
		/// Gets or sets the medical record the access is for
		/// </summary>
		public long MedicalRecordID
		{
			get { return this.dataObject.mrnum; }
			set { this.dataObject.mrnum = value; }
		}

		/// <summary>
		/// Gets or sets the chart the access is for
		/// </summary>
		public long ChartID
		{
			get { return this.dataObject.chtnum; }
			set { this.dataObject.chtnum = value; }
		}

		/// <summary>
		/// Saves object to database
		/// </summary>
		public void Save()
		{
			// Saving goes through the instance's own Session, so the object must have its Session
			// set before Save is called.
			var dataAccess = new DataAccess(this.Session);

			dataAccess.Save<ConsultingPhysicianAccess>(this);
		}

		/// <summary>
		/// Gets any access requests that don't yet have access granted for a chart
		/// </summary>
		/// <param name="session">The <see cref="Session" /> from which this request is being made</param>
		/// <param name="chart">The chart to get the requests for</param>
		/// <returns>The list of access requests for the chart</returns>
		public static ConsultingPhysicianAccessRequestList GetConsultingPhysicianAccessRequestsForChart(Session session, Chart chart)
		{
			var dataAccess = new ConsultingPhysicianAccessRequestDataAccess(session);
			// These are access requests for the chart, returned as a request list rather than
			// ConsultingPhysicianAccess rows.
			return dataAccess.ForChart(chart);
		}

		/// <summary>
		/// Gets the access granted to a user
		/// </summary>
		/// <param name="session">The <see cref="Session" /> from which this request is being made</param>
		/// <returns>List of access granted based on user</returns>
		internal static ConsultingPhysicianAccessList GetConsultingPhysicianAccessForUser(Session session)
		{
			var dataAccess = new ConsultingPhysicianAccessDataAccess(session);
			// The lookup is keyed by session.User.ID, so the session must have an authenticated
			// user.
			return dataAccess.GetConsultingPhysicianAccessForUser(session.User.ID);
		}
	}
}
