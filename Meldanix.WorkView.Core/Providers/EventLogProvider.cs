/*
 * Reads event log entries straight from the rmeventlog table, filtered by object, by object and
 * class, by transaction, user, event type or date. Every query method builds a fluent select with
 * value placeholders and passes it through AppendOrderClause. It then hands the query and the
 * matching values to the metadata list data access, which turns each returned aggregate row into
 * an EventLog through CreateEventLog. No data source cache is read, so each call goes to the
 * store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Providers
{
	internal class EventLogProvider : ProviderBase, IEventLogProvider
	{
		private readonly IMetadataListDataAccess _metadataListDataAccess;
		private readonly ICoreAbsStrings _strings;
		private readonly IDataObjectHelper _dataObjectHelper;

		public EventLogProvider(IDataSourceCacheProvider dataSourceCacheProvider,
		                        IMetadataListDataAccess metadataListDataAccess,
		                        ICoreAbsStrings strings,
		                        IDataObjectHelper dataObjectHelper,
		                        IUserSecurityService userSecurityService)
			: base(dataSourceCacheProvider, userSecurityService)
		{
			Guard.VerifyArgumentNotNull(metadataListDataAccess, "metadataListDataAccess");
			Guard.VerifyArgumentNotNull(strings, "strings");
			Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");

			_metadataListDataAccess = metadataListDataAccess;
			_strings = strings;
			_dataObjectHelper = dataObjectHelper;
		}

		// Event log is never cached
		protected override IEnumerable<string> CacheKeysToClear()
		{
			// Returning an empty sequence gives the base class nothing to clear for this provider.
			return Enumerable.Empty<string>();
		}

		#region IEventLogProvider Members

		public ICoreObjectList<IEventLog> GetEventLogEntriesForObject(string dataSourceName, long objectId)
		{
			// Value is a placeholder; objectId, passed last below, supplies it.
			IQuery query = AppendOrderClause(
				Select.From<rmeventlog>().Where.Column(rmeventlog.Columns.OBJECTID).Equals.Value);
			return _metadataListDataAccess.GetDataObjects(dataSourceName, query,
			                                              aggObj => CreateEventLog(dataSourceName, aggObj),
			                                              objectId);
		}

		public ICoreObjectList<IEventLog> GetEventLogEntriesForObject(
			string dataSourceName, long objectId, long classId)
		{
			// Placeholders are filled in argument order, so objectId must come before classId to
			// line up with OBJECTID and CLASSID.
			IQuery query =
				AppendOrderClause(Select.From<rmeventlog>().Where.Column(rmeventlog.Columns.OBJECTID).Equals.Value.And
				                  	.Column(rmeventlog.Columns.CLASSID).Equals.Value);
			return _metadataListDataAccess.GetDataObjects(dataSourceName, query,
			                                              aggObj => CreateEventLog(dataSourceName, aggObj), objectId,
			                                              classId);
		}

		public ICoreObjectList<IEventLog> GetEventLogEntriesForObject(
			string dataSourceName, long[] objectIds)
		{
			// In.Values takes the whole objectIds array as one list argument rather than a single
			// value.
			IQuery query = AppendOrderClause(Select.From<rmeventlog>().Where.Column(rmeventlog.Columns.OBJECTID).In.Values);
			return _metadataListDataAccess.GetDataObjects(dataSourceName, query,
			                                              aggObj => CreateEventLog(dataSourceName, aggObj), objectIds);
		}

		public ICoreObjectList<IEventLog> GetEventLogEntriesForObject(
			string dataSourceName, long[] objectIds, long classId)
		{
			// The array fills the IN list and classId fills the following equality, matching the
			// argument order below.
			IQuery query =
				AppendOrderClause(Select.From<rmeventlog>().Where.Column(rmeventlog.Columns.OBJECTID).In.Values.And.Column(rmeventlog.Columns.CLASSID).Equals.Value);
			return _metadataListDataAccess.GetDataObjects(dataSourceName, query,
			                                              aggObj => CreateEventLog(dataSourceName, aggObj), objectIds,
			                                              classId);
		}

		public ICoreObjectList<IEventLog> GetEventLogEntriesForTransaction(
			string dataSourceName, long transactionId)
		{
			IQuery query =
				AppendOrderClause(Select.From<rmeventlog>().Where.Column(rmeventlog.Columns.TRANSACTIONID).Equals.Value);
			return _metadataListDataAccess.GetDataObjects(dataSourceName, query,
			                                              aggObj => CreateEventLog(dataSourceName, aggObj),
			                                              transactionId);
		}

		public ICoreObjectList<IEventLog> GetEventLogEntriesForUser(string dataSourceName, string userName)
		{
			IQuery query =
				AppendOrderClause(Select.From<rmeventlog>().Where.Column(rmeventlog.Columns.USERNAME).Equals.Value);
			// userName is bound as a string value and matched by equality on USERNAME.
			return _metadataListDataAccess.GetDataObjects(dataSourceName, query,
			                                              aggObj => CreateEventLog(dataSourceName, aggObj), userName);
		}

		public ICoreObjectList<IEventLog> GetEventLogEntriesForEvent(string dataSourceName, EventLogType logType)
		{
			IQuery query =
				AppendOrderClause(Select.From<rmeventlog>().Where.Column(rmeventlog.Columns.EVENTTYPE).Equals.Value);
			// The enum is cast to long, so the query receives the numeric value of the event type.
			return _metadataListDataAccess.GetDataObjects(dataSourceName, query,
			                                              aggObj => CreateEventLog(dataSourceName, aggObj), (long) logType);
		}

		public ICoreObjectList<IEventLog> GetEventLogEntriesForDate(
			string dataSourceName, DateTime eventDate)
		{
			IQuery query =
				AppendOrderClause(Select.From<rmeventlog>().Where.Column(rmeventlog.Columns.EVENTDATE).Equals.Value);
			// Matching is by equality on EVENTDATE against the given DateTime.
			return _metadataListDataAccess.GetDataObjects(dataSourceName, query,
			                                              aggObj => CreateEventLog(dataSourceName, aggObj), eventDate);
		}

		#endregion

		/// <summary>
		/// Orders newest first by EVENTDATE and breaks ties by ascending EVENTID; for two entries
		/// at the same time with IDs 12 and 9, entry 9 comes first. EndQuery turns the sort builder
		/// into the finished IQuery.
		/// </summary>
		private IQuery AppendOrderClause(ISortOrder query)
		{
			return
				query.OrderDescendingBy.Column(rmeventlog.Columns.EVENTDATE).OrderAscendingBy.Column(
					rmeventlog.Columns.EVENTID).EndQuery;
		}

		private IEventLog CreateEventLog(string dataSourceName, AggregateDataObject aggObj)
		{
			// Only the rmeventlog part of the aggregate row is taken, and the strings interface is
			// handed to the new EventLog as well.
			return new EventLog(aggObj.GetDataObject<rmeventlog>(), _strings);
		}
	}
}
