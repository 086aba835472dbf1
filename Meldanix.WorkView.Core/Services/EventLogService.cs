using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Providers;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView.Data;
using System;
using System.Collections.Generic;
using Meldanix.WorkView.Services;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Services
{
	/// <summary>
	/// Service for working with event logs.
	/// </summary>
	internal class EventLogService : IEventLogService
	{
		#region dependencies

		private readonly IMetadataListDataAccess _metadataListDataAccess;
		private readonly ILegacyWorkView _legacyWorkView;
		private readonly IAuditHelper _auditHelper;
		private readonly IWorkViewUtility _workViewUtility;
		private readonly IKeyGenerator _keyGenerator;

		#endregion

		/// <summary>
		/// Inner class for system audit event log entries
		/// </summary>
		private class EventLogAudit : IAuditable
		{
			#region PrivateMember

			private readonly string _dataSourceName;
			private readonly IMetadataListDataAccess _dataAccess;
			private rmeventlog _dataObject;

			#endregion

			/// <summary>
			/// Initializes a new instance of the EventLogAudit class.
			/// </summary>
			/// <param name="dataSourceName"></param>
			/// <param name="dObj"></param>
			/// <param name="dataAccess"></param>
			public EventLogAudit( string dataSourceName, rmeventlog dObj, IMetadataListDataAccess dataAccess )
			{
				_dataSourceName = dataSourceName;
				_dataAccess = dataAccess;
				_dataObject = dObj;
			}

			#region IAuditable Interface Methods

			private string getReadableEventType()
			{
				// The stored long is cast back through int to the enum; a value that is not
				// defined in the enum prints as its number.
				return ( (EventLogType)(int)_dataObject.eventtype ).ToString();
			}

			void IAuditable.InsertData()
			{
				_dataAccess.Insert( _dataSourceName, _dataObject );
			}

			public IEnumerable<KeyValuePair<string, object>> GetLogData()
			{
				foreach ( ColumnValue column in _dataObject.ColumnValues )
				{
					// Only the event type column is swapped for its readable name in the audit
					// data; every other column is logged as its raw value.
					if ( column.ColumnName == rmeventlog.ColumnNames.EVENTTYPE )
					{
						yield return new KeyValuePair<string, object>( column.ColumnName, this.getReadableEventType() );
					}
					else
					{
						yield return new KeyValuePair<string, object>( column.ColumnName, column.Value );
					}
				}
			}

			#endregion
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EventLogService" /> class.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">Required dependency.</exception>
		/// <param name="metadataListDataAccess">Access to the metadata list data objects.</param>
		/// <param name="auditHelper">Access to the Audit helper.</param>
		/// <param name="workViewUtility">The WorkView utility.</param>
		/// <param name="keyGenerator">The key generator.</param>
		/// <param name="legacyWorkView">Instance of the legacy WorkView class.</param>
		public EventLogService(
				IMetadataListDataAccess metadataListDataAccess,
				IAuditHelper auditHelper,
				IWorkViewUtility workViewUtility,
				IKeyGenerator keyGenerator,
				ILegacyWorkView legacyWorkView )
		{
			Guard.VerifyArgumentNotNull( metadataListDataAccess, nameof( metadataListDataAccess ) );
			Guard.VerifyArgumentNotNull( legacyWorkView, nameof( legacyWorkView ) );
			Guard.VerifyArgumentNotNull( auditHelper, nameof( auditHelper ) );
			Guard.VerifyArgumentNotNull( workViewUtility, nameof( workViewUtility ) );
			Guard.VerifyArgumentNotNull( keyGenerator, nameof( keyGenerator ) );

			_metadataListDataAccess = metadataListDataAccess;
			_legacyWorkView = legacyWorkView;
			_auditHelper = auditHelper;
			_workViewUtility = workViewUtility;
			_keyGenerator = keyGenerator;
		}

		/// <summary>
		/// Store an event log entry.
		/// </summary>
		/// <param name="session">The current session.</param>
		/// <param name="eventLogType">Event log type.</param>
		/// <param name="objectId">Object ID.</param>
		/// <param name="classId">Class ID.</param>
		/// <param name="comment">Entry text.</param>
		public void StoreEventLogEntry( ISession session, EventLogType eventLogType, long objectId, long classId, string comment )
		{
			storeEventLogEntry( session, eventLogType, objectId, classId, comment );
		}

		/// <summary>
		/// Store an event log entry.
		/// </summary>
		/// <param name="session">The current session.</param>
		/// <param name="eventLogType">Event log type.</param>
		/// <param name="objectId">Object ID.</param>
		/// <param name="classId">Class ID.</param>
		/// <param name="comment">Entry text.</param>
		private void storeEventLogEntry( ISession session, EventLogType eventLogType, long objectId, long classId, string comment )
		{
			// This is a local time; the round trip through Convert leaves the value unchanged.
			DateTime eventDate = Convert.ToDateTime( DateTime.Now, System.Globalization.CultureInfo.CurrentCulture );

			// Negative types are stored as Information, so eventtype is never negative.
			if ( Convert.ToInt64( eventLogType ) < 0 )
				eventLogType = EventLogType.Information;

			// Main eventlog record ... 
			rmeventlog eventLog = new rmeventlog();
			eventLog.eventdate = eventDate;
			eventLog.eventtype = Convert.ToInt64( eventLogType );
			eventLog.username = session.User.Name;
			eventLog.objectid = objectId;
			// The class ID is kept only when the object ID is negative; otherwise it is stored as
			// 0.
			eventLog.classid = (objectId < 0) ? classId : 0;
			eventLog.eventdescription = comment;

			// Log the current action ... 
			this.insertEventLogEntry( session.DataSourceName, eventLog );
		}

		/// <summary>
		/// Insert an eventlog record.
		/// </summary>
		/// <param name="dataSourceName"></param>
		/// <param name="eventLog"></param>
		private void insertEventLogEntry( string dataSourceName, rmeventlog eventLog )
		{
			// Set the eventid
			string tableName = TableDefinitionManager.GetTableDefinition<rmeventlog>().TableName;
			// The key is assigned before auditing, so the record and its audit log data both carry
			// the event ID.
			eventLog.eventid = _keyGenerator.GenerateKey<rmkey>( dataSourceName, tableName );

			// now audit
			EventLogAudit eventLogAuditRecord = new EventLogAudit( dataSourceName, eventLog, this._metadataListDataAccess );
			// The audit helper calls InsertData, so saving the audit record is also what inserts
			// the row.
			_auditHelper.Save( eventLogAuditRecord );
		}
	}
}
