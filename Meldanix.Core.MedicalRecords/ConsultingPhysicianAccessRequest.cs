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
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Summary description for ConsultingPhysicianAccessRequest.
	/// </summary>
	public class ConsultingPhysicianAccessRequest : CoreDataObjectContainerSessionBased<consultaccessreq>, IDataIndexed, IDataIndexedById, IDataIndexedByName
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ConsultingPhysicianAccessRequest()
		{
		}	// end of ConsultingPhysicianAccessRequest()

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="session">Session Object.</param>
		public ConsultingPhysicianAccessRequest(Session session)
		{
			this.Session = session;
		}	// end of ConsultingPhysicianAccessRequest()

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="session">Session Object.</param>
		/// <param name="request">Dataset Row Containing Access Request Information.</param>
		/// <param name="chart">The Chart Info Associated With the Request.</param>
		public ConsultingPhysicianAccessRequest(Session session, consultaccessreq request, chart chart)
		{
			this.Session = session;
			// The row is held by reference, so the property setters on this object write straight
			// into the given request row.
			this.dataObject = request;
			_chart = chart;
		}	// end of ConsultingPhysicianAccessRequest()

		#region IDataIndexed Members

		private chart _chart;

		/// <summary>
		/// Stores the Chart Id.
		/// </summary>
		public long ChartID
		{
			get
			{
				return dataObject.chtnum;
			}
			set
			{
				dataObject.chtnum = value;
			}
		}	// end of ChartID

		/// <summary>
		/// Stores the Consulting Physician Id.
		/// </summary>
		public long ConsultingPhysicianID
		{
			get
			{
				return dataObject.consultphysnum;
			}
			set
			{
				dataObject.consultphysnum = value;
			}
		}	// end of ConsultingPhysicianID

		/// <summary>
		/// Stores the Number of Days Requested.
		/// </summary>
		public long DaysRequested
		{
			get
			{
				return dataObject.numdaysreq;
			}
			set
			{
				dataObject.numdaysreq = value;
			}
		}	// end of DaysRequested

		private bool Deleted
		{
			// Only the ChartMerged flag counts as deleted; any other bits in deletestatus are
			// ignored here.
			get { return FlagUtility.IsFlagSet(dataObject.deletestatus, RequestDeleteStatus.ChartMerged); }
		}	// end of Deleted

		/// <summary>
		/// Stores the Request Id.
		/// </summary>
		public long ID
		{
			get
			{
				return dataObject.chtrequestnum;
			}
			set
			{
				dataObject.chtrequestnum = value;
			}
		}	// end of ID
		
		/// <summary>
		/// Stores the Master Patient Index Id.
		/// </summary>
		public long MasterPatientIndexID
		{
			get
			{
				return dataObject.mpinum;
			}
			set
			{
				dataObject.mpinum = value;
			}
		}	// end of MasterPatientIndexID

		/// <summary>
		/// Stores the Medical Record Id.
		/// </summary>
		public long MedicalRecordID
		{
			get
			{
				return dataObject.mrnum;
			}
			set
			{
				dataObject.mrnum = value;
			}
		}	// end of MedicalRecordID

		/// <summary>
		/// Name of the request.
		/// </summary>
		public string Name
		{
			get
			{
				// Name is always empty, because a request has no name of its own.
				return "";
			}
		}	// end of Name


		/// <summary>
		/// Stores the Request Date.
		/// </summary>
		public DateTime RequestDate
		{
			get
			{
				return dataObject.requestdate;
			}
			set
			{
				dataObject.requestdate = value;
			}
		}	// end of RequestDate

		/// <summary>
		/// Stores the Request Reason.
		/// </summary>
		public string RequestReason
		{
			get
			{
				return dataObject.requestreason;
			}
			set
			{
				dataObject.requestreason = value;
			}
		}	// end of RequestReason

		/// <summary>
		/// Stores the Requestor Id.
		/// </summary>
		public long RequestingUserID
		{
			get
			{
				return dataObject.reqphysnum;
			}
			set
			{
				dataObject.reqphysnum = value;
			}
		}	// end of RequestingUserID

		/// <summary>
		/// Stores the Status.
		/// </summary>
		public AccessRequestStatus Status
		{
			get
			{
				// The stored value is cast without a range check, so an unknown number comes back
				// as an unnamed enum value rather than an error.
				return (AccessRequestStatus)dataObject.requeststatus;
			}
			set
			{
				dataObject.requeststatus = (long)value;
			}
		}	// end of Status

		/// <summary>
		/// Stores the Type.
		/// </summary>
		public AccessRequestType Type
		{
			get
			{
				return (AccessRequestType)dataObject.chtorrec;
			}
			set
			{
				dataObject.chtorrec = (long)value;
			}
		}	// end of Type

		/// <summary>
		/// Stores the Urgency.
		/// </summary>
		public AccessRequestUrgency Urgency
		{
			get
			{
				return (AccessRequestUrgency)dataObject.requesturgency;
			}
			set
			{
				dataObject.requesturgency = (long)value;
			}
		}	// end of Urgency
		#endregion	// end of IDataIndexed Members

		/// <summary>
		/// Facility the chart is at
		/// </summary>
		public long FacilityID
		{
			get
			{
				// _chart is set only by the three-argument constructor. Requests built any other
				// way report 0 for this property and for MPIID, and an empty ChartNumber.
				if (_chart == null)
				{
					return 0;
				}
				else
				{
					return _chart.facilitynum;
				}
			}
		}

		/// <summary>
		/// Chart number for the request
		/// </summary>
		public string ChartNumber
		{
			get
			{
				if (_chart == null)
				{
					return String.Empty;
				}
				else
				{
					return _chart.chtidnumber;
				}
			}
		}

		/// <summary>
		/// MPI Chart ID for the request
		/// </summary>
		public long MPIID
		{
			get
			{
				if (_chart == null)
				{
					return 0;
				}
				else
				{
					return _chart.mpinum;
				}
			}
		}

		/// <summary>
		/// Returns the Consulting Physician Access Request with the given Id.
		/// </summary>
		/// <param name="session">The Session Object.</param>
		/// <param name="requestID">The Request Id.</param>
		/// <returns>The Consulting Physician Access Request with the given Id.</returns>
		public static ConsultingPhysicianAccessRequest FromID(Session session, long requestID)
		{
			ConsultingPhysicianAccessRequestDataAccess dA = new ConsultingPhysicianAccessRequestDataAccess(session);
			return dA.FromID(requestID);
		}	// end of FromID()

		/// <summary>
		/// Returns a list of all of the Consulting Physician Access Requests in the system.
		/// </summary>
		/// <param name="session">The Session Object.</param>
		/// <returns>The list of all of the Consulting Physician Access Requests in the system.</returns>
		public static ConsultingPhysicianAccessRequestList GetConsultingPhysicianAccessRequests(Session session)
		{
			ConsultingPhysicianAccessRequestDataAccess dA = new ConsultingPhysicianAccessRequestDataAccess(session);
			return dA.GetConsultingPhysicianAccessRequests();
		}	// end of GetConsultingPhysicianAccessRequests()

		/// <summary>
		/// Returns the count of all of the Consulting Physician Access Requests in the system.
		/// </summary>
		/// <param name="session">The Session Object.</param>
		/// <returns>The count of all of the Consulting Physician Access Requests in the system.</returns>
		public static long GetConsultingPhysicianAccessRequestCount(Session session)
		{
			ConsultingPhysicianAccessRequestDataAccess dA = new ConsultingPhysicianAccessRequestDataAccess(session);
			return dA.GetConsultingPhysicianAccessRequestCount();
		}	// end of GetConsultingPhysicianAccessRequestCount()


		private static void approveConsultingRequest(Session session, ConsultingPhysicianAccessRequest request, string notes)
		{
			// The privilege check runs before anything is built or written, so a user without
			// GrantAccess changes nothing.
			Privilege.CheckPrivilege(session, MedicalRecordsPrivilegeType.GrantAccess);

			//user wants to approve of request
			//part 1
			//create consulting chart access rec
			ConsultingPhysicianAccess access = new ConsultingPhysicianAccess();
			access.Session = session;

			access.ConsultingPhysicianID = request.ConsultingPhysicianID;
			// Expiry is counted from now on this server's local clock, not from the request date.
			// A 7-day request approved at 10:00 expires at 10:00 seven days later, and a zero day
			// count expires at once.
			access.AccessExpirationDate = DateTime.Now.AddDays(request.DaysRequested);
			// GrantedDate reads the clock a second time, so it can trail the expiry base by a few
			// ticks. Copy both values from access so the log matches the grant exactly.
			access.GrantedDate = DateTime.Now;
			access.GrantorID = session.User.ID;
			access.GrantorAccessNotes = notes;
			access.MasterPatientIndexID = request.MasterPatientIndexID;
			access.MedicalRecordID = request.MedicalRecordID;
			access.ChartID = request.ChartID;

			//part 1a
			//create log of consulting chart access rec
			ConsultingPhysicianAccessLog log = new ConsultingPhysicianAccessLog();
			log.Session = session;
			// The log copies its fields from access rather than from request, so the two always
			// agree. Set access fully before this block, because fields added to it later are not
			// carried over here.
			log.ConsultingPhysicianID = access.ConsultingPhysicianID;
			log.AccessExpirationDate = access.AccessExpirationDate;
			log.GrantorID = access.GrantorID;
			log.GrantedDate = access.GrantedDate;
			log.MasterPatientIndexID = access.MasterPatientIndexID;
			log.MedicalRecordID = access.MedicalRecordID;
			log.ChartID = access.ChartID;
			//done with consulting chart access rec
			DataAccess accessDataAccess = new DataAccess(session);
			// Order matters here. The grant and its log are written first and the request is
			// deleted last, so a failure part way leaves the request in place and it can be
			// approved again.
			accessDataAccess.Insert<ConsultingPhysicianAccess>(access);
			accessDataAccess.Insert<ConsultingPhysicianAccessLog>(log);

			//done with this request
			//delete the chart access request
			ConsultingPhysicianAccessRequestDataAccess dA = new ConsultingPhysicianAccessRequestDataAccess(session);
			// Deleting the request is the only change made to it. Its Status is never set to
			// approved.
			dA.Delete<ConsultingPhysicianAccessRequest>(request);
		}	// end of approveConsultingRequest()

		public static void ApproveConsultingRequest(Session session, long requestID, string notes)
		{
			ConsultingPhysicianAccessRequestDataAccess dA = new ConsultingPhysicianAccessRequestDataAccess(session);
			// The request is reloaded by ID rather than trusted from the caller, so approval
			// always uses the stored day count and chart IDs.
			ConsultingPhysicianAccessRequest request = dA.FromID(requestID);

			if (request != null)
			{
				approveConsultingRequest(session, request, notes);
			}
			else
			{
				// An unknown or already handled ID throws here instead of being ignored. A second
				// approve or reject of the same request lands here because the first one deleted
				// it.
				throw new MedicalRecordsInvalidOptionException("Could not find consulting access request by id.");
			}
		}
		
		private static void rejectConsultingRequest(Session session, ConsultingPhysicianAccessRequest request)
		{
			// This uses the same GrantAccess privilege as approval. Rejecting only deletes the
			// request and leaves no grant or log behind.
			Privilege.CheckPrivilege(session, MedicalRecordsPrivilegeType.GrantAccess);

			ConsultingPhysicianAccessRequestDataAccess dA = new ConsultingPhysicianAccessRequestDataAccess(session);
			dA.Delete<ConsultingPhysicianAccessRequest>(request);
		}	// end of rejectConsultingRequest()

		public static void RejectConsultingRequest(Session session, long requestID)
		{
			ConsultingPhysicianAccessRequestDataAccess dA = new ConsultingPhysicianAccessRequestDataAccess(session);
			ConsultingPhysicianAccessRequest request = dA.FromID(requestID);

			if (request != null)
			{
				rejectConsultingRequest(session, request);
			}
			else
			{
				throw new MedicalRecordsInvalidOptionException("Could not find consulting access request by id.");
			}
		}


	}	// end of ConsultingPhysicianAccessRequest
}	// end of namespace
