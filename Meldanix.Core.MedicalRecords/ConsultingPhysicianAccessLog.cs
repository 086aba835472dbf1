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
	/// Data object representing a row in consltphysacclog
	/// </summary>
	public class ConsultingPhysicianAccessLog : CoreDataObjectContainerSessionBased<consltphysacclog>
	{
		/// <summary>
		/// Instantiates an instance of the <see cref="ConsultingPhysicianAccessLog" />
		/// </summary>
		public ConsultingPhysicianAccessLog()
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
			// As in ConsultingPhysicianAccess, 0 means the system granted the access.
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
			// Uses the instance's Session, which must be set before Save is called.
			var dataAccess = new DataAccess(this.Session);

			dataAccess.Save<ConsultingPhysicianAccessLog>(this);
		}
	}
}
