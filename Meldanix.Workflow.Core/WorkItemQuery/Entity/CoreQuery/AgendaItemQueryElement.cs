/*
 * Builds the agenda-item part of an entity query, with its columns chosen by agenda display flags
 * read from the settings table. Assigning Session loads those flags once and turns them into queue
 * options. The options then supply the select columns, the FROM clause and the Show* switches.
 * Rows flow from the data reader into a proxy under database column names, then onto the element
 * under short property keys. Both steps test the same switches, so every optional key written is
 * later read. Session must be assigned before any other member is used, since they all dereference
 * the options.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Versioning;

using Meldanix.Common.Canvas;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

using Meldanix.Data;
using Meldanix.Core.AgendaMinutes;
using FenteLor;
using Meldanix.Unity.Logging;


namespace Meldanix.Workflow.Core.WorkItemQuery.Entity.CoreQuery
{
	internal class AgendaItemQueryElement : EntityCoreQueryElement
	{
		#region Private Members

		/// <summary>
		/// Null until Session is assigned. After Clone it is shared with the copy, because
		/// MemberwiseClone copies the reference.
		/// </summary>
		private AgendaWorkflowQueueOptions _queueOptions;
		// If we ever allow users to numerically pick which column should be the primary sort column this will need to be updated.
		private const long _itemNameSelectColumn = 2;

		#endregion

		#region Overrides

		public override Session Session
		{
			set
			{
				// Each assignment queries the settings table again and replaces the options, so
				// assigning another session refreshes which columns are shown.
				_queueOptions = GetAgendaQueueOptions(value);
			}
		}

		public override string Alias
		{
			get
			{
				return AgendaWorkflowQueueOptions.Tables.AgendaItem.Alias;
			}
		}

		public override string TableName
		{
			get
			{
				return AgendaWorkflowQueueOptions.Tables.AgendaItem.NameWithPrefix;
			}
		}

		public override long SelectColumnCount
		{
			get
			{
				// The count comes from the options, so it varies with the display flags loaded for
				// the session.
				return _queueOptions.SelectColumns.Count;
			}
		}

		public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
		{
			Guard.DoNotVerify(queryState);
			Guard.DoNotVerify(desc);
			Guard.DoNotVerify(index);

			// The options alone decide the SQL text for each index; queryState's builder only
			// receives it.
			queryState.Builder.Append
				(_queueOptions.GetSelectClauseColumn(index));

			return true;
		}

		// Default column for query is Primary Item Name
		public override long GetSortItemColumn(QueryDisplayItem item)
		{
			Guard.DoNotVerify(item);
			// Display items other than the three name tokens fall back to column 0.
			long retValue = 0;

			switch (item.TokenValue)
			{
				case DisplayItemAttribute.ItemName:
				case DisplayItemAttribute.TreeViewItemNameColumnTitle:
				case DisplayItemAttribute.WorkFlowExplorerPrimaryItemName:
					retValue = _itemNameSelectColumn;
					break;
				default:
					break;
			}
			return retValue;
		}

		public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
		{
			Guard.DoNotVerify(queryState);
			Guard.DoNotVerify(desc);
			
			// The options write the FROM text, joined to the primary table through the inherited
			// JoinToPrimary, and their result is returned unchanged.
			return _queueOptions.AddFromClauseToQueryState(queryState, JoinToPrimary);
		}

		public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
		{
			Guard.DoNotVerify(queryState);
			Guard.DoNotVerify(desc);
			// Appends nothing to the builder.
			return false;
		}

		public override object Clone()
		{
			return MemberwiseClone();
		}

		#endregion

		#region Inflation

		protected override void InflateProxy(IPropertyContainer proxy, IDataReader reader)
		{
			Guard.DoNotVerify(proxy);
			Guard.DoNotVerify(reader);
			
			// The meeting type and status names are read whatever the flags are; Convert.ToString
			// turns a database null into an empty string.
			proxy["ammeetingtypename"] = Convert.ToString(reader["ammeetingtypename"]);
			proxy["amaistatustypename"] = Convert.ToString(reader["amaistatustypename"]);
			// Each optional column is read only when its flag is on, matching the checks in
			// CopyProxyValuesToElement.
			if (_queueOptions.ShowTargetMeetName)
			{
				proxy["TargetName"] = Convert.ToString(reader["TargetName"]);
			}
			if (_queueOptions.ShowTargetMeetDate)
			{
				// Dates go through AddDatetoProxy, so blank or empty-marker values become null
				// instead of a DateTime.
				AddDatetoProxy(proxy, reader, "TargetTime");
			}
			if (_queueOptions.ShowAssignedMeetName)
			{
				proxy["AssignedName"] = Convert.ToString(reader["AssignedName"]);
			}
			if (_queueOptions.ShowAssignedMeetDate)
			{
				AddDatetoProxy(proxy, reader, "AssignedTime");
			}
			if (_queueOptions.ShowItemOwner)
			{
				proxy["ItemOwner"] = Convert.ToString(reader["ItemOwner"]);
			}
			if (_queueOptions.ShowItemGroup)
			{
				proxy["OwnerGroup"] = Convert.ToString(reader["OwnerGroup"]);
			}
		}

		public override void CopyProxyValuesToElement(IPropertyContainer proxy, Element element)
		{
			Guard.DoNotVerify(proxy);
			Guard.DoNotVerify(element);

			// MT and ST are always added. The others are added under the same flags InflateProxy
			// used, so each proxy value read here was written there.
			element.Properties.Add("MT", proxy["ammeetingtypename"]);
			element.Properties.Add("ST", proxy["amaistatustypename"]);
			if (_queueOptions.ShowTargetMeetName)
			{
				element.Properties.Add("TMN", proxy["TargetName"]);
			}
			if (_queueOptions.ShowTargetMeetDate)
			{
				element.Properties.Add("TMT", proxy["TargetTime"]);
			}
			if (_queueOptions.ShowAssignedMeetName)
			{
				element.Properties.Add("AMN", proxy["AssignedName"]);
			}
			if (_queueOptions.ShowAssignedMeetDate)
			{
				element.Properties.Add("AMT", proxy["AssignedTime"]);
			}
			if (_queueOptions.ShowItemOwner)
			{
				element.Properties.Add("IO", proxy["ItemOwner"]);
			}
			if (_queueOptions.ShowItemGroup)
			{
				element.Properties.Add("OG", proxy["OwnerGroup"]);
			}
		}

		public override IDictionary<string, DisplayColumn> ColumnNamesToDisplayColumns { get; }

		#endregion

		#region Helper Methods

		// Only add value to proxy if really a date and not BelviZaEmptyTime
		private void AddDatetoProxy(IPropertyContainer proxy, IDataReader reader, string column)
		{
			Guard.DoNotVerify(proxy);
			Guard.DoNotVerify(reader);
			Guard.DoNotVerify(column);

			// Null or blank values, and dates that BelviZaEmptyTime treats as empty, are stored as
			// null so no placeholder date is shown.
			if (reader[column] == null || string.IsNullOrEmpty(reader[column].ToString()))
			{
				proxy[column] = null;
				return;
			}
			// Convert.ToDateTime accepts a DateTime or a parseable string; the full timestamp,
			// including the time of day, is kept.
			var aDate = Convert.ToDateTime(reader[column]);
			if (BelviZaEmptyTime.IsBelviZaNull(aDate))
			{
				proxy[column] = null;
				return;
			}
			proxy[column] = aDate;
		}

		#endregion

		#region Methods

		private static AgendaWorkflowQueueOptions GetAgendaQueueOptions(Session session)
		{
			Guard.DoNotVerify(session);
			// The data access object connects through the session's data source and lives only for
			// this one read.
			var dal = new AgendaItemQueryColumnVisibilityDataAccess(session);
			// The flags value, zero when no settings row is found, goes straight into the options
			// constructor.
			return new AgendaWorkflowQueueOptions(dal.GetColumnDisplayFlags());
		}

		#endregion

		#region DataAccess class

		internal class AgendaItemQueryColumnVisibilityDataAccess : DataAccessBase
		{
			private Session _session;

			/// <summary>
			/// Connects through the session's data source name and also keeps the session in a
			/// field.
			/// </summary>
			internal AgendaItemQueryColumnVisibilityDataAccess(Session session) : base(session.DataSourceName)
			{
				Guard.DoNotVerify(session);
				_session = session;
			}

			public long GetColumnDisplayFlags()
			{
				long retVal = 0;
				var whereClause = new WhereClause();
				// Only a settings row whose agenda flags are set (zero or above) is selected.
				whereClause.Add(amsettings.Columns.AMAGENDAFLAGS, 0, Operator.GreaterThanEqual);
				// A null result leaves retVal at 0.
				var amSettings = NewDataOperation().Select<amsettings>(whereClause);
				if (amSettings != null)
				{
					retVal = amSettings.amagendaflags;
				}
				return retVal;
			}
		}

        #endregion
    }
}
