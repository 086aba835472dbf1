/*
 * Describes plan review projects for the entity query. It selects five fixed columns: four from
 * the project table, plus a due date from a left-joined review cycle table. It builds the FROM
 * clause with that join and adds no WHERE conditions. Reader values go into a proxy, then onto the
 * element under the keys used by the static column map. Due and transaction dates are kept as
 * dates without a time. Nothing here reads settings, so the generated SQL is the same for every
 * session.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Versioning;
using System.Text;

using Meldanix.Common.Canvas;
using Meldanix.Core;
using Meldanix.Localization;
using Meldanix.Types;

using Meldanix.Unity.Logging;
using Meldanix.Data; 
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Logging.Audit;


namespace Meldanix.Workflow.Core.WorkItemQuery.Entity.CoreQuery
{
	class PlanReviewProjectQueryElement : EntityCoreQueryElement
	{
		private Session _session;

		#region Overrides

		public override Session Session
		{
			set
			{
				_session = value;
			}
		}

		public override string Alias
		{
			get
			{
				return "proj";
			}
		}
		
		public override string TableName
		{
			get
			{
				return "dranerel.eplanproject";
			}
		}

		public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
		{
			Guard.DoNotVerify(queryState);
			Guard.DoNotVerify(desc);
			Guard.DoNotVerify(index);
			// The index fixes the column order: 0 project number, 1 name, 2 identifier, 3 external
			// id, 4 review cycle due date. Any other index, such as 5, throws ArgumentException.
			switch (index)
			{
				case 0:
					queryState.Builder.AppendFormat("{0}.epprojectnum", Alias);
					break;
				case 1:
					queryState.Builder.AppendFormat("{0}.epprojname", Alias);
					break;
				case 2:
					queryState.Builder.AppendFormat("{0}.epprojidentifier", Alias);
					break;
				case 3:
					queryState.Builder.AppendFormat("{0}.epprojextid", Alias);
					break;
				case 4:
					queryState.Builder.Append("rc.epduedate");
					break;
				default:
					throw new ArgumentException("Invalid column index:  " + index.ToString());
			}
			return true;
		}

		public override long SelectColumnCount
		{
			get
			{
				// Matches the five cases in GetSelectClauseColumn.
				return 5;
			}
		}

		public override long GetSortItemColumn(QueryDisplayItem item)
		{
			Guard.DoNotVerify(item);
			// Index 2 is emitted by GetSelectClauseColumn as epprojidentifier. Other tokens give
			// 0, the project number.
			long retValue = 0;

			switch (item.TokenValue)
			{
				case DisplayItemAttribute.ItemName:
				case DisplayItemAttribute.TreeViewItemNameColumnTitle:
				case DisplayItemAttribute.WorkFlowExplorerPrimaryItemName:
					// Sort by the item name select column.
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
			// Both aliases are checked before any text is appended, since rc is introduced by the
			// join below.
			queryState.CheckTableAlias(Alias);
			queryState.CheckTableAlias("rc");
			// With alias proj the full text reads: dranerel.eplanproject proj LEFT OUTER JOIN
			// dranerel.eplanreviewcycle rc ON (rc.epprojectnum = proj.epprojectnum and rc.status =
			// 1). Because the join is outer, a project with no status 1 cycle still appears, with
			// a null due date that AddDatetoProxy stores as null.
			queryState.Builder.Append(TableName).Append(" ").Append(Alias);
			// This is to cover the case where we might be getting duplicate results from different project review rows in the review cycle table
			queryState.Builder.AppendFormat(" LEFT OUTER JOIN dranerel.eplanreviewcycle rc ON (rc.epprojectnum = {0}.epprojectnum and rc.status = 1)", Alias);
			return true;
		}

		public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
		{
			Guard.DoNotVerify(queryState);
			Guard.DoNotVerify(desc);
			// If we ever need to join to anything, we should change this to call the join method, like the other classes.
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
			// Both dates pass through AddDatetoProxy, so nulls, blanks and empty-marker dates
			// become null.
			AddDatetoProxy(proxy, reader, "epduedate");
			AddDatetoProxy(proxy, reader, "transdate");
			// The proxy keys differ from the reader columns (epxtid, epprojid), and
			// CopyProxyValuesToElement reads these shorter keys.
			proxy["epxtid"] = Convert.ToString(reader["epprojextid"]);
			proxy["epprojid"] = Convert.ToString(reader["epprojidentifier"]);
		}

		public override void CopyProxyValuesToElement(IPropertyContainer proxy, Element element)
		{
			Guard.DoNotVerify(proxy);
			Guard.DoNotVerify(element);
				// The element keys match the display column names in the static map, except Name,
				// which is not set here.
				element.Properties.Add("projDD", proxy["epduedate"]);
				element.Properties.Add("projxtID", proxy["epxtid"]);
				element.Properties.Add("wfTransDate", proxy["transdate"]);
				element.Properties.Add("projID", proxy["epprojid"]);
		}

		public override IDictionary<string, DisplayColumn> ColumnNamesToDisplayColumns
		{
			get { return _columnNamesToDisplayColumns; }
		}

		private void AddDatetoProxy(IPropertyContainer proxy, IDataReader reader, string column)
		{
			Guard.DoNotVerify(proxy);
			Guard.DoNotVerify(reader);
			Guard.DoNotVerify(column);

			if (reader[column] == null || string.IsNullOrEmpty(reader[column].ToString()))
			{
				proxy[column] = null;
				return;
			}
			DateTime aDate = Convert.ToDateTime(reader[column]);
			if (BelviZaEmptyTime.IsBelviZaNull(aDate))
			{
				proxy[column] = null;
				return;
			}
			// Only the date part is kept: a value at 14:30 becomes midnight of the same day.
			proxy[column] = aDate.Date;
		}

		#endregion

		private const long _itemNameSelectColumn = 2;

		/// <summary>
		/// Static, so all instances share one map, and the localized headers are looked up once,
		/// when the type initializes. The star weights 3:1:1:1:1 give Name three sevenths of the
		/// star-sized width.
		/// </summary>
		static readonly IDictionary<string, DisplayColumn> _columnNamesToDisplayColumns = new Dictionary<string, DisplayColumn>
		{
			{ "Name", new DisplayColumn("Name", Strings.GetString("STR_RC_NAME")){Size = DisplayColumn.SizeInfo.StarSizedColumn(3)} },
			{ "projID", new DisplayColumn("projID", Strings.GetString("STR_RC_PROJECT_ID")){Size = DisplayColumn.SizeInfo.StarSizedColumn(1)} },
			{ "projxtID", new DisplayColumn("projxtID", Strings.GetString("STR_EP_ALTERNATEID")){Size = DisplayColumn.SizeInfo.StarSizedColumn(1)} },
			{ "wfTransDate", new DisplayColumn("wfTransDate", Strings.GetString("STR_RC_ENTRYDATE")){IsDate = true, Size = DisplayColumn.SizeInfo.StarSizedColumn(1)} },
			{ "projDD", new DisplayColumn("projDD", Strings.GetString("STR_RC_PLANREVIEW_RCTABLE_DUEDATE")){IsDate = true, Size = DisplayColumn.SizeInfo.StarSizedColumn(1)} }
		};
	}
}
