/*
 * Wraps a chart access request row together with the chart row it was joined with, and exposes the
 * request's columns as properties. The static lookups run the RequestAccessToChart privilege check
 * before querying. Approving builds a ChartAccess grant and a matching ChartAccessLog entry,
 * inserts both, and then deletes the request. Rejecting only deletes the request. Both paths then
 * try to email the requesting user through notifyUser, and the out flag reports whether that step
 * finished without throwing instead of failing the whole operation.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Net.Mail;
using System.Text;
using Meldanix.Core.Distribution;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Common.Core;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Services;
using Meldanix.Types;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.MedicalRecords
{
	public class ChartAccessRequest : CoreDataObjectContainerSessionBased<chartaccessreq>, Meldanix.Data.Legacy.IDataIndexed, Meldanix.Data.Legacy.IDataIndexedById, ICoreObjectIndexedById, Meldanix.Data.Legacy.IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed
	{
		/// <summary>
		/// Set only by the three-argument constructor; the parameterless constructor leaves it
		/// null.
		/// </summary>
		private chart _chart;

		#region "Constructor"
		public ChartAccessRequest()
		{
		}

		/// <summary>
		/// GetChartAccessRequests uses this to pair each request row with the chart row from the
		/// same aggregate result.
		/// </summary>
		public ChartAccessRequest(Session session, chartaccessreq chartAccessRequest, chart chart)
		{
			this.Session = session;
			this.dataObject = chartAccessRequest;
			_chart = chart;
		}
		#endregion

		#region IMRObjectIndexed Members

		/// <summary>
		/// Returns -1 when no chart row was supplied, for example on an instance built with the
		/// parameterless constructor.
		/// </summary>
		public long FacilityID => _chart != null ? _chart.facilitynum : -1;

		public string ChartIDNumber => _chart != null ? _chart.chtidnumber : string.Empty;
		#endregion

		public long ChartID
		{
			get => dataObject.chtnum;
			set => dataObject.chtnum = value;
		}

		public long Flags
		{
			get => dataObject.flags;
			set => dataObject.flags = value;
		}

		public long ID
		{
			get => dataObject.chtrequestnum;
			set => dataObject.chtrequestnum = value;
		}

		public long MasterPatientIndexID
		{
			get => dataObject.mpinum;
			set => dataObject.mpinum = value;
		}

		public long MedicalRecordID
		{
			get => dataObject.mrnum;
			set => dataObject.mrnum = value;
		}

		/// <summary>
		/// Always empty; it exists to satisfy the name-indexed interfaces the class implements.
		/// </summary>
		public string Name => "";

		public string Notes
		{
			get => dataObject.requestaccnote;
			set => dataObject.requestaccnote = value;
		}

		public string Reason
		{
			get => dataObject.requestreason;
			set => dataObject.requestreason = value;
		}

		public long ReasonID
		{
			get => dataObject.chtaccreasonnum;
			set => dataObject.chtaccreasonnum = value;
		}

		public System.DateTime RequestDate
		{
			get => dataObject.requestdate;
			set => dataObject.requestdate = value;
		}

		public long RequestDays
		{
			get => dataObject.requestdays;
			set => dataObject.requestdays = value;
		}

		public long RequestingUserID
		{
			get => dataObject.requsernum;
			set => dataObject.requsernum = value;
		}

		/// <summary>
		/// The enum is stored as a long in the emergencyaccess column, and the getter casts it
		/// back, so a stored number outside the enum's members comes back as an unnamed enum value.
		/// </summary>
		public ChartAccessRequestType Type
		{
			get => (ChartAccessRequestType)dataObject.emergencyaccess;
			set => dataObject.emergencyaccess = Convert.ToInt64(value);
		}

		public long MPIID => MasterPatientIndexID;

		/// <summary>
		/// The privilege check runs before any query. Each aggregate row is then turned into a
		/// request paired with its chart row, kept in the order the data layer returns them.
		/// </summary>
		public static ChartAccessRequestList GetChartAccessRequests(Session session)
		{
			Privilege.CheckPrivilege(session, MedicalRecordsPrivilegeType.RequestAccessToChart);

			ChartAccessRequestDataAccess data = new ChartAccessRequestDataAccess(session);

			System.Collections.Generic.IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> dataRows
				= data.GetChartAccessRequests();
			ChartAccessRequestList results = new ChartAccessRequestList();

			foreach (var item in dataRows)
			{
				// Both objects are read from the same aggregate item, so each request keeps the
				// chart it was joined with.
				chartaccessreq accessReqRow = item.GetDataObject<chartaccessreq>(null);
				chart chartRow = item.GetDataObject<chart>(null);
				results.Add(new ChartAccessRequest(session, accessReqRow, chartRow));
			}

			return results;
		}

		public static long GetChartAccessRequestCount(Session session)
		{
			Privilege.CheckPrivilege(session, MedicalRecordsPrivilegeType.RequestAccessToChart);

			ChartAccessRequestDataAccess data = new ChartAccessRequestDataAccess(session);

			return data.GetChartAccessRequestCount();
		}

		/// <summary>
		/// Returns whatever the data layer yields for the ID. The approve and reject paths treat a
		/// null result as "not found".
		/// </summary>
		public static ChartAccessRequest FromID(Session session, long requestID)
		{
			Privilege.CheckPrivilege(session, MedicalRecordsPrivilegeType.RequestAccessToChart);

			ChartAccessRequestDataAccess data = new ChartAccessRequestDataAccess(session);
			return data.GetChartAccessRequest(requestID);
		}

		/// <summary>
		/// Removes the request row. Both approve and reject call this after their own privilege
		/// check.
		/// </summary>
		internal void Delete()
		{
			ChartAccessRequestDataAccess requestData = new ChartAccessRequestDataAccess(Session);
			requestData.Delete(this);
		}

		/// <summary>
		/// Overwrites the request's Notes with the approver's notes, so they become the grantor
		/// notes and appear in the email. An unknown ID raises
		/// MedicalRecordsInvalidOptionException.
		/// </summary>
		public static void ApproveChartAccessRequest(Session session,
													long requestID,
													TimeSpan accessTime,
													string notes,
													out bool isNotifyUser)
		{
			ChartAccessRequestDataAccess data       = new ChartAccessRequestDataAccess(session);
			ChartAccessRequest           MRListItem = data.GetChartAccessRequest(requestID);
			if (MRListItem != null)
			{
				MRListItem.Notes = notes;
				approveChartAccessRequest(session, MRListItem, accessTime, out isNotifyUser);
			}
			else
			{
				throw new MedicalRecordsInvalidOptionException("Could not find chart access request by id.");
			}
		}

		private static void approveChartAccessRequest(Session    session,
													  ChartAccessRequest request,
													  TimeSpan   accessTime,
													  out bool   isNotifyUser)
		{
			Privilege.CheckPrivilege(session, MedicalRecordsPrivilegeType.RequestAccessToChart);

			// Add record to chart access table
			ChartAccess access = new ChartAccess();
			access.Session        = session;
			access.ChartRequestID = request.ID;
			access.ChartID        = request.ChartID;
			access.MasterPatientIndexID        = request.MasterPatientIndexID;
			access.MedicalRecordID             = request.MedicalRecordID;
			access.UserID                      = request.RequestingUserID;
			// DateTime.Now is read separately for each date, so expiry is about accessTime after
			// the grant. For example, a grant at 09:00 with 48 hours expires at about 09:00 two
			// days later.
			access.GrantedDate                 = System.DateTime.Now;
			access.AccessExpireDate            = System.DateTime.Now + accessTime;
			access.GrantingUserID              = session.User.ID;
			access.GrantorNotes                = request.Notes;
			// The grant is always Regular, whatever the request's own Type holds.
			access.Type                        = ChartAccessRequestType.Regular;

			// The log copies the grant's fields so the audit entry matches it. It also takes
			// ReasonID from the request, which the grant does not receive here.
			ChartAccessLog accessLog = new ChartAccessLog();
			accessLog.Session               = session;
			accessLog.ChartID               = access.ChartID;
			accessLog.MasterPatientIndexID  = access.MasterPatientIndexID;
			accessLog.MedicalRecordID       = access.MedicalRecordID;
			accessLog.UserID                = access.UserID;
			accessLog.GrantedDate           = access.GrantedDate;
			accessLog.AccessExpireDate      = access.AccessExpireDate;
			accessLog.GrantingUserID        = access.GrantingUserID;
			accessLog.GrantorNotes          = access.GrantorNotes;
			accessLog.Type                  = access.Type;
			accessLog.ReasonID              = request.ReasonID;

			// Both inserts run before the request is deleted, so if an insert throws, the request
			// is still there to be approved again.
			access.Insert();
			accessLog.Insert();

			// Delete request
			request.Delete();

			// Mail failures are logged and turned into isNotifyUser = false, so a grant that has
			// already been written is not lost to an email problem.
			try
			{
				bool isApproved = true;
				notifyUser(session, request, isApproved);
				isNotifyUser = true;

			}
			catch (Exception exception)
			{
				ErrorViewerWriter.Write(exception, true, level: LogLevel.Error);
				isNotifyUser = false;
			}
		}

		/// <summary>
		/// Works like the approve path, but the notes are stored on the request only so that the
		/// rejection email can include them.
		/// </summary>
		internal static void RejectChartAccessRequest(Session session,
													  long requestID,
													  string notes,
													  out bool isNotifyUser)
		{
			ChartAccessRequestDataAccess data = new ChartAccessRequestDataAccess(session);
			ChartAccessRequest MRListItem = data.GetChartAccessRequest(requestID);
			if (MRListItem != null)
			{
				MRListItem.Notes = notes;
				rejectChartAccessRequest(session, MRListItem, out isNotifyUser);
			}
			else
			{
				throw new MedicalRecordsInvalidOptionException("Could not find chart access request by id.");
			}
		}

		/// <summary>
		/// No grant or log entry is written; rejecting only removes the request.
		/// </summary>
		private static void rejectChartAccessRequest(Session session,
													 ChartAccessRequest request,
													 out bool isNotifyUser)
		{
			Privilege.CheckPrivilege(session, MedicalRecordsPrivilegeType.RequestAccessToChart);

			request.Delete();

			try
			{
				bool isApproved = false;
				notifyUser(session, request, isApproved);
				isNotifyUser = true;
			}
			catch (Exception exception)
			{
				ErrorViewerWriter.Write(exception, true, level: LogLevel.Error);
				isNotifyUser = false;
			}
		}

		/// <summary>
		/// Sends an email to the person requesting access to the record
		/// </summary>
		/// <param name="session">Session object</param>
		/// <param name="request">Request object</param>
		/// <param name="IsRequestApproved">Is the request approved or not</param>
		private static void notifyUser(Session               session,
									   ChartAccessRequest    request,
									   bool                  IsRequestApproved)
		{
			StringCollection mailToRecipients = null;
			// The email starts with no recipients. The requester's address is added only after
			// both the chart and the user are found.
			EmailRequest request2 = new EmailRequest("", mailToRecipients, "", "", (ArrayList)null, MailPriority.Normal);
			// User details come from a cache keyed by the session's data source name.
			CachedUserInfoProvider provider = UserInfoList.GetCachedUserInfo(session.DataSourceName);
			// The chart is loaded again under the same privilege so that its name and ID number
			// can go into the subject.
			Chart chart = Chart.GetChart(session,
										 request.ChartID,
										 MedicalRecordsPrivilegeType.RequestAccessToChart);

			// If the chart or the user is missing, nothing is queued and no exception is raised,
			// so callers still get isNotifyUser = true.
			if (chart != null)
			{
				UserInfo info = provider.Find(request.RequestingUserID);
				if (info != null)
				{
					// The subject is the localized subject text, formatted with the chart name and
					// ID number, followed by the approve or denied text.
					StringBuilder headerMsg = new StringBuilder(64);
					headerMsg.Append
						(
							Strings.GetString
							(
								"STR_RC_NOTIFY_USER_EMAIL_SUBJECT",
								chart.Name,
								chart.ChartIDNumber
							)
						);

					if (IsRequestApproved)
					{
						headerMsg.Append(Strings.GetString("STR_RC_NOTIFY_USER_EMAIL_APPROVE"));
					}
					else
					{
						headerMsg.Append(Strings.GetString("STR_RC_NOTIFY_USER_EMAIL_DENIED"));
					}

					string tmpHeaderMessage = headerMsg.ToString();
					// The body repeats the subject, then the notes if there are any, then the
					// footer, with a blank line between each. For example, notes "Call me" give
					// subject + "\n\n" + "Call me" + "\n\n" + footer.
					StringBuilder bodyMsg = new StringBuilder(tmpHeaderMessage.Length + 32);
					bodyMsg.Append(tmpHeaderMessage);

					if (!string.IsNullOrEmpty(request.Notes))
					{
						bodyMsg.Append("\n\n");
						bodyMsg.Append(request.Notes);
					}

					bodyMsg.Append("\n\n");
					bodyMsg.Append(Strings.GetString("STR_RC_NOTIFY_USER_EMAIL_FOOTER"));

					request2.AddRecipient(info.EmailAddress, EmailRecipientType.To);
					request2.Body = bodyMsg.ToString();
					request2.Subject = tmpHeaderMessage;

					// The message is handed to the email queue with this session, not sent inline.
					EmailRequest.Enqueue(session, request2);
				}
			}
		}
	}
}
