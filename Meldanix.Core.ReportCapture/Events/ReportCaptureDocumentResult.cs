/*
 * Carries the outcome of one captured document to event receivers, along with enough of the source
 * session to reconnect to its data source. The constructor snapshots the session's credentials and
 * its user, workstation and product IDs, and copies the batch and document values it is given.
 * RaiseDocumentAdded reads Session, which connects lazily from that snapshot, and wraps
 * DocumentAdded into a list through DocumentsAdded. It hands both to
 * EventManager.OnReportCaptureEvent and then calls DisconnectSession.
 */
using System;
using System.Collections.Generic;
using Meldanix.Authentication;
using Meldanix.Common.Core.ReportCapture;
using Meldanix.Services;
using EventClient = Meldanix.Core.EventManager.ReportCaptureEventProperties;

namespace Meldanix.Core.ReportCapture.Events
{
	public class ReportCaptureDocumentResult : EventArgs
	{
		/// <summary>
		/// Holds whatever the caller passed; -1 remains only after the parameterless constructor.
		/// </summary>
		public long BatchID = -1;
		public ReportCaptureSource SourceName = ReportCaptureSource.Undefined;
		public string SourceID = string.Empty;
		public EventClient.ReportCaptureResult Result;
		public string ResultDetails = string.Empty;
		public EventClient.ReportCaptureDocumentInfo DocumentAdded;

		private Session _session;
		private AppServices _services;

		//This stuff is used to create a session for the receiver that is in the right DB.
		//THe handlers for the events should dispose of the results.  Don't store these in this object, but store them in the receiving object.
		private long userID = -1;
		private long workstationID = -1;
		private long productID = -1;

		private string _sessionID = string.Empty;
		private string dataSourceName = string.Empty;
		private string dbUser = string.Empty;
		private string dbPass = string.Empty;
		private bool isServiceUser;

		public ReportCaptureDocumentResult()
		{

		}

		/// <summary>
		/// Chains to the empty parameterless constructor. A null session leaves the connection
		/// fields at their defaults, so a later Session read takes the pre-authenticated branch.
		/// </summary>
		public ReportCaptureDocumentResult(Session session, long batchID, ReportCaptureSource sourceName, string sourceID,
										   EventClient.ReportCaptureResult result, string details,
										   EventClient.ReportCaptureDocumentInfo docInfo) : this()
		{
			if(session != null)
			{
				this.dataSourceName = session.DataSourceName;
				if(session.Authentication != null)
				{
					this.dbUser = session.Authentication.Username;
					this.dbPass = session.Authentication.Password;
					if(session.Authentication.SignedProperties != null)
						this.isServiceUser = session.Authentication.SignedProperties.ServiceLogin;
				}

				this.userID = session.User.ID;
				this.workstationID = session.Workstation.ID;
				this.productID = session.PrimaryProduct.ID;

			}
			this.BatchID = batchID;
			this.SourceName = sourceName;
			this.SourceID = sourceID;
			this.Result = result;
			this.ResultDetails = details;
			this.DocumentAdded = docInfo;
		}

		internal Session Session
		{
			get
			{
				// Connects once and caches the session until DisconnectSession clears it.
				if(_session == null)
				{
					var authProps = new AuthenticationProperties
					{
						Datasource = dataSourceName,
					};
					_services = new AppServices();

					// A blank user name switches to the TC method, sending the stored user,
					// workstation and product IDs in place of a password.
					if(!string.IsNullOrWhiteSpace(this.dbUser))
					{
						authProps.Username = this.dbUser;
						authProps.Password = this.dbPass;
						authProps.SignedProperties.ServiceLogin = this.isServiceUser;
					}
					else
					{
						authProps.AuthenticationMethod = AuthenticationMethod.TC;
						authProps.SignedProperties.PreAuthenticatedUser = this.userID;
						authProps.SignedProperties.PreAuthenticatedWorkstation = this.workstationID;
						authProps.SignedProperties.PreAuthenticatedProductType = this.productID;
					}
					authProps.SignedProperties.ConsumeLicense = false;

					// The returned ID is kept for GetSession here and for the later Disconnect.
					this._sessionID = _services.Connect(authProps);
					_session = _services.GetSession(this._sessionID);
				}
				return _session;
			}
		}

		internal void DisconnectSession()
		{
			// Requires a connection made through Session; because all three fields are then
			// cleared, a second call does nothing.
			if(_session != null && _services != null && !string.IsNullOrEmpty(this._sessionID))
			{
				_services.Disconnect(_sessionID);
				this._sessionID = string.Empty;
				this._services = null;
				this._session = null;
			}
		}

		internal List<EventClient.ReportCaptureDocumentInfo> DocumentsAdded
		{
			get
			{
				// A missing document or a DocumentID below 1 yields an empty list. For example,
				// DocumentID 0 gives no entries, while 42 gives a one-item list.
				if (this.DocumentAdded == null || this.DocumentAdded.DocumentID < 1)
					return new List<EventClient.ReportCaptureDocumentInfo>();

				return new List<EventClient.ReportCaptureDocumentInfo> { this.DocumentAdded };
			}
		}
	}
}
