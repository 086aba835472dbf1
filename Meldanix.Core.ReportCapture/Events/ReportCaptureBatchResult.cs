/*
 * Carries a report-capture batch outcome to event receivers and lets them reconnect to the same
 * data source. The constructor snapshots the batch IDs, the source session's credentials and its
 * user, workstation and product IDs. RaiseBatchDone then reads Session, which connects lazily from
 * that snapshot, and calls FillDocumentsAdded on that connection. It passes the result to
 * EventManager.OnReportCaptureEvent and finally calls DisconnectSession.
 */
using System;
using System.Collections.Generic;
using Meldanix.Authentication;
using Meldanix.Common;
using Meldanix.Common.Core.ReportCapture;
using Meldanix.Core.ReportCapture.Handlers;
using Meldanix.Services;
using EventClient = Meldanix.Core.EventManager.ReportCaptureEventProperties;

namespace Meldanix.Core.ReportCapture.Events
{
	public class ReportCaptureBatchResult : EventArgs
	{
		public EventClient.ReportCaptureResult Result;
		/// <summary>
		/// Stays -1 when no batch was passed to the constructor.
		/// </summary>
		public long BatchID = -1;
		public ReportCaptureSource SourceName = ReportCaptureSource.Undefined;
		public string SourceID = string.Empty;
		public List<EventClient.ReportCaptureDocumentInfo> DocumentsAdded = new List<EventClient.ReportCaptureDocumentInfo>();

		private Session _session;
		private AppServices _services;

		//This stuff is used to create a session for the receiver that is in the right DB.
		//THe handlers for the events should dispose of the results.  Don't store these in the 
		//BatchesWaitingForResult/ReceivedResults objects, but store them here.
		private string dataSourceName = string.Empty;
		private string dbUser = string.Empty;
		private string dbPass = string.Empty;
		private bool isServiceUser;
		private long userID = -1;
		private long workstationID = -1;
		private long productID = -1;

		private string _sessionID = string.Empty;



		public ReportCaptureBatchResult()
		{

		}
		/// <summary>
		/// A null session leaves every connection field at its default.
		/// </summary>
		public ReportCaptureBatchResult(Session session, ReportCaptureBatch batch,
										EventClient.ReportCaptureResult result)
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
			if(batch != null)
			{
				this.BatchID = batch.BatchID;
				this.SourceName = batch.SourceName;
				this.SourceID = batch.ExternalBatchID;
			}
			this.Result = result;
		}

		/// <summary>
		/// Connects on first read and caches the session until DisconnectSession clears it.
		/// </summary>
		internal Session Session
		{
			get
			{
				if(_session == null)
				{
					var authProps = new AuthenticationProperties
					{
						Datasource = dataSourceName,
					};
					_services = new AppServices();

					// An empty or whitespace user name selects the pre-authenticated TC branch.
					// For example, a source session with null Authentication leaves dbUser empty,
					// so its stored user, workstation and product IDs are sent instead.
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

					// The ID from Connect is kept because GetSession here and Disconnect later
					// both look the session up by it.
					this._sessionID = _services.Connect(authProps);
					_session = _services.GetSession(this._sessionID);
				}
				return _session;
			}
		}

		/// <summary>
		/// Clearing all three fields makes a second call do nothing and lets a later Session read
		/// connect again.
		/// </summary>
		internal void DisconnectSession()
		{
			if(_session != null && _services != null && !string.IsNullOrEmpty(this._sessionID))
			{
				_services.Disconnect(_sessionID);
				this._sessionID = string.Empty;
				this._services = null;
				this._session = null;
			}
		}

		/// <summary>
		/// Reading Session here opens a connection if none exists yet, so DisconnectSession must
		/// follow.
		/// </summary>
		internal void FillDocumentsAdded()
		{
			if(this.Session != null)
			{
				this.DocumentsAdded = ReportCaptureDocument.GetDocumentsForBatchID(this.Session, this.BatchID);
			}
		}
	}
}
