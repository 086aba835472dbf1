using System;
using System.Collections.Generic;
using Meldanix.Common.Forms;
using Meldanix.Core.Audit;
using Meldanix.Core.UnityForms.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Types;
using Meldanix.Localization;

namespace Meldanix.Core.Forms.Data
{
	/// <summary>
	/// Log entry implementation that implements ICoreSessionState to support the SessionState trace flag.
	/// Handles the creation and saving of a log entry.  It is tied back to the uflog table in the database.
	/// </summary>
	public class FormFieldLogEntry : DataObjectContainer<uflog>, ICoreSessionState, Meldanix.Core.UnityForms.IFormLogEntry
	{
		/// <summary>
		/// Declared but not read by any member here.
		/// </summary>
		private const AuditSeverity _severityFlag = default(AuditSeverity);
		private String _userDisplayName = String.Empty;
		/// <summary>
		/// Gets and sets the session used for logging.
		/// </summary>
		public Session Session { get; set; }

		#region ISessionState Members
		public object SessionObject
		{
			get { return Session; }
			// A value that is not a Session is stored as null, so Save then falls back to
			// DataSourceName.
			set { Session = value as Session; }
		}

		public string DataSourceName { get; set; }

		#endregion

		protected Int64 Action
		{
			get { return dataObject.action; }
			set { dataObject.action = value; }
		}

		protected Int64 WorkstationId
		{
			set
			{
				dataObject.registernum = value;
			}
		}

		protected Int64 UserId
		{
			set
			{
				dataObject.usernum = value;
			}
		}

		/// <summary>
		/// Gets and sets LogRow.LogTime
		/// </summary>
		public DateTime LogTime
		{
			get { return this.dataObject.logdate; }
			set { this.dataObject.logdate = value; }
		}

		/// <summary>
		/// Gets and sets the type of action that was logged
		/// </summary>
		public Actions FormAction
		{
			get { return (Actions)dataObject.action; }
			set { dataObject.action = (Int64)value; }
		}

		/// <summary>
		/// Gets and sets the ufFormNum for the form log entry
		/// </summary>
		public Int64 FormID
		{
			get { return dataObject.ufformnum; }
			set { dataObject.ufformnum = value; }
		}

		/// <summary>
		/// Gets and sets the FormRevisionNum for the form log entry
		/// </summary>
		public Int64 FormRevisionNum
		{
			get { return dataObject.formrevnum; }
			set { dataObject.formrevnum = value; }
		}

		/// <summary>
		/// Gets and sets the Document ID (item number) for the form log entry
		/// </summary>
		public Int64 DocumentID
		{
			get { return dataObject.itemnum; }
			set { dataObject.itemnum = value; }
		}

		/// <summary>
		/// Gets and sets the Document revension num for the form log entry
		/// </summary>
		public Int64 DocumentRevisionNum
		{
			get { return dataObject.docrevnum; }
			set { dataObject.docrevnum = value; }
		}

		/// <summary>
		/// Gets and sets LogRow.ParentID
		/// </summary>
		public String ParentID
		{
			get { return dataObject.ufparentkey; }
			set { dataObject.ufparentkey = value; }
		}

		public String InstanceID
		{
			get { return dataObject.ufinstancekey; }
		}

		public String FieldID
		{
			get { return dataObject.uffieldkey; }
		}

		public String OldFieldValue
		{
			get { return dataObject.oldvalue; }
		}

		public String NewFieldValue
		{
			get { return dataObject.newvalue; }
		}

		public Int64 UserID
		{
			get { return dataObject.usernum; }
		}

		/// <summary>
		/// Gets and sets the trace level of the entry
		/// </summary>
		public AuditTraceLevel TraceLevel
		{
			get { return _traceLevel; }
			set { _traceLevel = value; }
		}
		private AuditTraceLevel _traceLevel;

		private AuditLogger _auditEntry;

        /// <summary>
        /// Actually create the new log entry.  Auto-fill the session variables if possible.
        /// Save the log entry to the db.
        /// </summary>
        public void Save()
		{
            // The session's data source wins when a session is present; DataSourceName is only the
            // fallback for session-less paths such as background processing.
            var dbc = new DatabaseContext(Session != null ? Session.DataSourceName : DataSourceName);
            Save(dbc);
		}

        ///<summary>
		/// Session Property: Ideally, you would want to pass through a session object to your logging class.
		/// There are paths that do no express require a session (IE. background processing).   In this case you can
		/// actually set the DataSourceName as part of your logging code.
        /// </summary>
        public void Save(DatabaseContext dbc)
		{
		    // The logger is built once per entry. Its save delegate captures the dbc from the
		    // first call, so later calls with a different context still write through that first
		    // one.
		    if (_auditEntry == null)
			{
				// Populate the audit entry only on first time usage.
				_auditEntry = new AuditLogger();
				_auditEntry.SaveMessage = m => save(dbc);
				// The audit message is filled from this row's columns, with the action code turned
				// into localized text.
				_auditEntry.PopulateAuditMessage = (m, o) => DataObjectToDictionary(m, o);
			}
			_auditEntry.WriteSuccess(_auditEntry.CreateAuditMessage(this.dataObject));
		}

		protected System.Globalization.CultureInfo ServerLogLocale
		{
			get
			{
				var sprops = SystemProperties.GetSystemProperties(Session != null ? Session.DataSourceName : DataSourceName);
				return sprops.ServerLogLocale;
			}
		}

		/// <summary>
		/// Convert the Log Row to an element for returning to a web client.
		/// </summary>
		public Element ToElement()
		{
			var result = new Element();

			result.SetProperty("logdate", this.dataObject.logdate);
			// The same logdate value goes out under both the "logdate" and "logtime" keys.
			result.SetProperty("logtime", this.dataObject.logdate);
			result.SetProperty("field", this.dataObject.uffieldkey);
			result.SetProperty("oldvalue", this.dataObject.oldvalue);
			result.SetProperty("newvalue", this.dataObject.newvalue);
			result.SetProperty("username", this.GetUsersDisplayName());
			result.SetProperty("Action", GetTranslatedActionText(this.dataObject.action));
			// "instanceid" carries the document item number, not ufinstancekey.
			result.SetProperty("instanceid", this.dataObject.itemnum);

			return result;
		}

		private string GetUsersDisplayName()
		{
			var displayName = string.Empty;
			// The lookup uses DataSourceName only, so it must be set even when a Session is
			// present. An unknown user gives an empty display name.
			var userInfo = CachedUserInfoProvider.GetCachedUserInfo(DataSourceName).Find(dataObject.usernum);
			if (userInfo != null)
				displayName = userInfo.DisplayName;
			return displayName;
		}

		/// <summary>
		/// Action codes outside the listed cases map to an empty string rather than throwing.
		/// </summary>
		private static string GetTranslatedActionText(Int64 action)
		{
			string actionText;
			switch ((Actions)action)
			{
				case Actions.Added:
					actionText = Strings.GetString("STR_RC_UFORMS_LOGACTION_ADDED");
					break;
				case Actions.Deleted:
					actionText = Strings.GetString("STR_RC_UFORMS_LOGACTION_DELETED");
					break;
				case Actions.Modified:
					actionText = Strings.GetString("STR_RC_UFORMS_LOGACTION_MODIFIED");
					break;
				case Actions.Attached:
					actionText = Strings.GetString("STR_RC_UFORMS_LOGACTION_ATTACHED");
					break;
				case Actions.Detached:
					actionText = Strings.GetString("STR_RC_UFORMS_LOGACTION_DETACHED");
					break;
				case Actions.Error:
					actionText = Strings.GetString("STR_RC_UFORMS_LOGACTION_ERROR");
					break;
				case Actions.RevisionChanged:
					actionText = Strings.GetString("STR_RC_UFORMS_LOGACTION_REVISION_CHANGED");
					break;
				default:
					actionText = string.Empty;
					break;
			}

			return actionText;
		}

		/// <summary>
		/// Gets the history element for form serialization based on the document ID passed in
		/// </summary>
		public static ElementList GetFormHistory(string dataSourceName, long documentid)
		{
			// One element is produced per uflog row returned for the document. No rows gives an
			// empty list.
			var logDataAccess = new FormFieldLogDataAccess(dataSourceName);
			IReadOnlyList<uflog> formLogEntries = logDataAccess.GetLogEntries(documentid);

			var result = new ElementList();

			foreach (var entry in formLogEntries)
			{
				// Map to a FormFieldLogEntry then serialize that into an element
				var logEntry = new FormFieldLogEntry();
				// ToElement resolves user names by DataSourceName, so it must be set before
				// serializing.
				logEntry.DataSourceName = dataSourceName;
				logEntry.dataObject = entry;
				result.Add(logEntry.ToElement());
			}

			return result;
		}

		#region Log entry constructors

		/// <summary>
		/// session and session.User must be non-null, since both are dereferenced here. TraceLevel
		/// keeps its default unless set afterwards.
		/// </summary>
		internal static Meldanix.Core.UnityForms.IFormLogEntry CreateEntry(
			Session session, 
			Actions action, 
			Int64 formId,
			Int64 formRevisionNum,
			Int64 documentId,
			DateTime logTime,
			String oldFieldValue,
			String newFieldValue,
			String parentId = null,
			String instanceId = null,
			String fieldId = null)
		{
			// Note: Could get DSN from session, but wanted to be clear that we must do this.
			return new FormFieldLogEntry
			{
				Session = session,
				DataSourceName = session.DataSourceName,
				dataObject =
				{
					ufformnum = formId,
					formrevnum = formRevisionNum,
					itemnum = documentId,
					ufparentkey = parentId,
					ufinstancekey = instanceId,
					uffieldkey = fieldId,
					oldvalue = oldFieldValue,
					newvalue = newFieldValue,
					usernum = session.User.ID,
					action = (long)action,
					logdate = logTime
				}
			};
		}
		#endregion Log entry constructors

		#region Logging Code

		/// <summary>
		/// This function converts the DataObject itself to a dictionary for the log entry before one is created
		/// </summary>
		protected void DataObjectToDictionary(AuditMessage message, Object o)
		{
			// A null o passes through the cast and then leaves the message untouched.
			uflog logEntry = (uflog)o;
			if (o != null)
			{
				foreach (ColumnValue cv in logEntry.ColumnValues)
				{
					// The raw action number is replaced by its localized text so the audit message
					// reads in words.
					if (cv.ColumnName == "action")
					{
						message[cv.ColumnName] = GetTranslatedActionText(logEntry.action);
					}
					else
					{
						message[cv.ColumnName] = cv.Value;
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Fills in the user, the workstation and the log time as needed, then inserts the row.
		/// </summary>
		private void save(DatabaseContext d)
		{
			// Need to make sure not to write a log row that exceeds the server's trace level
			if (TraceLevel > SystemProperties.GetSystemProperties(Session != null ? Session.DataSourceName : DataSourceName).TraceCutoff)
				return;

			Workstation ws = null;
			Exception ex = null;
			try
			{
				// The session user overrides any usernum set earlier. Without a session, the
				// usernum from the entry is kept.
				if (Session != null && Session.User != null)
				{
					UserId = Session.User.ID;
					ws = Session.Workstation;
				}
				if (ws == null)
				{
					ws = DataSource.GetWorkstation(Session != null ? Session.DataSourceName : DataSourceName);
				}
			}
			catch (Exception e)
			{
				ex = e;
			}

			// 101 is the fallback workstation id used when no workstation could be resolved.
			WorkstationId = ws != null ? ws.ID : 101L;

			// fill in missing log data
			if (BelviZaEmptyTime.IsBelviZaNull(LogTime) || LogTime == default(DateTime))
			{
				LogTime = DataSource.GetDataSourceTime(Session != null ? Session.DataSourceName : DataSourceName);
			}

			// This runs even when the session or workstation lookup threw.
			d.Insert<uflog>(dataObject, false);
			if (ex != null)
			{
				// If we encountered an exception earlier, throw it;
				// however, we still want to attempt to write the uflog row!
				throw ex;
			}
		}
	}
}
