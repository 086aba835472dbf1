/*
 * Keeps a query's display, sort, group and filter columns as QueryDisplayItem entries in the
 * shared State.DisplayItems list. The public and internal Add overloads look up keyword types by
 * id or name in the data source's keyword-type list, build a CustomQueryToken with default width
 * and indexes, and pass it to one of three private merge routines. Those routines update an
 * existing entry for the same keyword type or attribute instead of appending a second one. They
 * give each new display or sort position one more than the current maximum. WorkflowAttributeType
 * supplies headings, data types and sort query elements for workflow attributes, and every
 * workflow attribute in one query shares a single WorkflowQueryElement kept in query state.
 */
using System;
using Meldanix.Common.Core.Keywords;
using System.Text;
using System.Collections.Generic;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;

using Meldanix.Common;
using Meldanix.Common.Core;

using Meldanix.Types;
using Meldanix.Keywords;
using Meldanix.Localization;

using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
	/// <summary>
	/// Summary description for SortableQuery.
	/// </summary>
	public abstract class SortableQuery : QueryBase
	{

		#region Constructors

		protected SortableQuery(Session session, QueryState state) : base(session, state)
		{
		}

		#endregion

		#region Display and Sorting

		/// <summary>
		/// Every add and clear method below reads and writes State.DisplayItems, which this
		/// property returns, so edits made through it affect the same columns.
		/// </summary>
		public List<QueryDisplayItem> DisplayItems
		{
			get
			{
				return this.State.DisplayItems;
			}
		}

		/// <summary>
		/// Keyword items go to the keyword merge with the item itself as the token; attribute items
		/// go to the full-parameter attribute merge using the item's own settings. Any other item
		/// type is rejected with false and the list is not changed.
		/// </summary>
		public bool AddDisplayItem(QueryDisplayItem item)
		{
			if (item.Type == DisplayItemTokenType.Keyword)
			{
				this.addDisplayKeywordType(item.KeywordType, item, item.SortOrder);
			}
			else if (item.Type == DisplayItemTokenType.Attribute)
			{
				this.addDisplayAttribute(item.TokenValue, item.SortOrder, item.Display, item.Sort, item.ColumnWidth,
					item.GroupIndex, item.FilterIndex, item.FilterType);
			}
			else
				return false;

			return true;
		}

		/// <summary>
		/// For a keyword token, Field1 holds the keyword type id as text and is parsed with
		/// Convert.ToInt64; an unknown id throws ArgumentException. The caller's token is marked
		/// display-only in place. Any other token goes to the token-based attribute merge, which
		/// takes the attribute name from Field2 and returns false when that name maps to Undefined.
		/// </summary>
		internal bool AddDisplayAttribute(CustomQueryToken displayToken)
		{
			if (displayToken.IsKeyword())
			{
                KeywordType type = (KeywordType)(KeywordType.GetKeywordTypes(this.Session.DataSourceName))
                    .Find(System.Convert.ToInt64(displayToken.Field1));
				if (type == null)
					throw new System.ArgumentException(
                        string.Format("Invalid keyword type id ({0}) specified", System.Convert.ToInt64(displayToken.Field1)), "id");
				((CustomQueryToken)displayToken).Display = true;
				((CustomQueryToken)displayToken).Sort = false;
				return this.addDisplayKeywordType(type, displayToken, 0);
			}

			return this.addDisplayAttribute(displayToken, 0, true, false);
		}

		/// <summary>
		/// Unlike the display variant, the keyword path works on a copy, so the caller's token
		/// keeps its width, indexes and flags. The attribute path uses Field2 for the attribute and
		/// the token's SortOrder, with no width, group or filter.
		/// </summary>
		internal bool AddSortAttribute(CustomQueryToken sortToken)
		{
			if (sortToken.IsKeyword())
			{
                KeywordType type = (KeywordType)(KeywordType.GetKeywordTypes(this.Session.DataSourceName))
                    .Find(System.Convert.ToInt64(sortToken.Field1));
				if (type == null)
					throw new System.ArgumentException(
                        string.Format("Invalid keyword type id ({0}) specified", System.Convert.ToInt64(sortToken.Field1)), "id");

				// Copying first means the resets below never change the token the caller passed
				// in.
				sortToken = new CustomQueryToken(sortToken);
				sortToken.ColumnWidth = 0;
				sortToken.GroupIndex = -1;
				sortToken.FilterIndex = -1;
				sortToken.Display = false;
				sortToken.Sort = true;
				// Clearing all three filter flags leaves a sort-only column with no filter; the
				// guard then checks that the token reports its filter type as None.
				sortToken.Flags = FlagUtility.SetFlag(sortToken.Flags, (CustomQueryToken.TokenFlags.DateFilter |
						CustomQueryToken.TokenFlags.NumericFilter | CustomQueryToken.TokenFlags.StringFilter), false);
				Guard.VerifyArgumentNotFalse(sortToken.FilterType == DisplayItemFilterType.None, "sortToken.GetFilterType()");

				return this.addDisplayKeywordType(type, sortToken, sortToken.SortOrder);
			}

			return this.addDisplayAttribute(QueryDisplayItem.AttributeFromName(sortToken.Field2), sortToken.SortOrder,
				false, true, 0, -1, -1, DisplayItemFilterType.None);
		}

        /// <summary>
        /// Unknown ids throw ArgumentException naming "id"; a found type becomes a display column
        /// with width 0.
        /// </summary>
        public bool AddDisplayKeywordType(long id)
		{
            KeywordType type = (KeywordType)(KeywordType.GetKeywordTypes(this.Session.DataSourceName)).Find(id);
			if (type == null)
				throw new ArgumentException(string.Format("Invalid keyword type id ({0}) specified", id), "id");

			return this.AddDisplayKeywordType(type, 0);
		}
		
		/// <summary>
		/// Same as the id overload, but the lookup is by name and the exception names "name".
		/// </summary>
		public bool AddDisplayKeywordType(string name)
		{
            KeywordType keyType = (KeywordType)(KeywordType.GetKeywordTypes(this.Session.DataSourceName)).Find(name);
			if (keyType == null)
				throw new ArgumentException(string.Format("Invalid keyword type name ({0}) specified", name), "name");

			return this.AddDisplayKeywordType(keyType, 0);
		}

		/// <summary>
		/// Group and filter indexes of -1 mean none, because the merge routines treat only values
		/// above -1 as a grouping or filtering request. Order 0 is passed since a display-only
		/// column has no sort order.
		/// </summary>
		public bool AddDisplayKeywordType(KeywordType keyType, long width)
		{
			CustomQueryToken token = new CustomQueryToken();
			token.ColumnWidth = width;
			token.GroupIndex = -1;
			token.FilterIndex = -1;
			token.Display = true;
			token.Sort = false;
			token.Flags = FlagUtility.SetFlag(token.Flags, (CustomQueryToken.TokenFlags.DateFilter |
					CustomQueryToken.TokenFlags.NumericFilter | CustomQueryToken.TokenFlags.StringFilter), false);
			Guard.VerifyArgumentNotFalse(token.FilterType == DisplayItemFilterType.None, "token.GetFilterType()");

			return this.addDisplayKeywordType(keyType, token, 0);
		}

		public bool AddDisplayKeywordType(KeywordType keyType)
		{
			return this.AddDisplayKeywordType(keyType, 0);
		}

		/// <summary>
		/// Display-only attribute column with width 0, no grouping and no filter.
		/// </summary>
		public bool AddDisplayAttribute(DisplayItemAttribute attribute)
		{
			return this.addDisplayAttribute(attribute, 0, true, false, 0, -1, -1, DisplayItemFilterType.None);
		}

		/// <summary>
		/// Like the public overload, but the caller sets the column width.
		/// </summary>
		internal bool AddDisplayAttribute(DisplayItemAttribute attribute, long width)
		{
			return this.addDisplayAttribute(attribute, 0, true, false, width, -1, -1, DisplayItemFilterType.None);
		}

        /// <summary>
        /// Sorting defaults to ascending when no order is given; the same holds for the name and
        /// KeywordType overloads below.
        /// </summary>
        public bool AddSortKeywordType(long id)
		{
			return this.AddSortKeywordType(id, DisplayItemOrder.Ascending);
		}

		/// <summary>
		/// Unknown ids throw ArgumentException before anything is added.
		/// </summary>
		public bool AddSortKeywordType(long id, DisplayItemOrder order)
		{
            KeywordType keyType = (KeywordType)(KeywordType.GetKeywordTypes(this.Session.DataSourceName)).Find(id);
			if (keyType == null)
				throw new ArgumentException(string.Format("Invalid keyword type id ({0}) specified", id), "id");

			return this.AddSortKeywordType(keyType, order);
		}
		
		public bool AddSortKeywordType(string name)
		{
			return this.AddSortKeywordType(name, DisplayItemOrder.Ascending);
		}

		public bool AddSortKeywordType(string name, DisplayItemOrder order)
		{
            KeywordType keyType = (KeywordType)(KeywordType.GetKeywordTypes(this.Session.DataSourceName)).Find(name);
			if (keyType == null)
				throw new ArgumentException(string.Format("Invalid keyword type name ({0}) specified", name), "name");

			return this.AddSortKeywordType(keyType, order);
		}

		public bool AddSortKeywordType(KeywordType keyType)
		{
			return this.AddSortKeywordType(keyType, DisplayItemOrder.Ascending);
		}
		
		/// <summary>
		/// The AscendingSort flag is set only for ascending order; otherwise the flags of the new
		/// token are left as they are. The order itself is passed to the merge, which stores it on
		/// the item.
		/// </summary>
		public bool AddSortKeywordType(KeywordType keyType, DisplayItemOrder order)
		{
			CustomQueryToken token = new CustomQueryToken();
			token.ColumnWidth = 0;
			token.GroupIndex = -1;
			token.FilterIndex = -1;
			token.Display = false;
			token.Sort = true;
			if (order == DisplayItemOrder.Ascending)
				token.Flags = FlagUtility.SetFlag(token.Flags, CustomQueryToken.TokenFlags.AscendingSort, true);
			token.Flags = FlagUtility.SetFlag(token.Flags, (CustomQueryToken.TokenFlags.DateFilter |
				CustomQueryToken.TokenFlags.NumericFilter | CustomQueryToken.TokenFlags.StringFilter), false);
			Guard.VerifyArgumentNotFalse(token.FilterType == DisplayItemFilterType.None, "token.GetFilterType()");

			return this.addDisplayKeywordType(keyType, token, order);
		}

		public bool AddSortAttribute(DisplayItemAttribute attribute)
		{
			return this.AddSortAttribute(attribute, DisplayItemOrder.Ascending);
		}

		/// <summary>
		/// Sort-only attribute column: display is off, width 0, no grouping and no filter.
		/// </summary>
		public bool AddSortAttribute(DisplayItemAttribute attribute, DisplayItemOrder order)
		{
			return this.addDisplayAttribute(attribute, order, false, true, 0, -1, -1, DisplayItemFilterType.None);
		}

		/// <summary>
		/// Every item loses its display flag and gets display index -1. Only items still flagged
		/// for sort are kept, so a display-only, group-only or filter-only column is removed.
		/// Example: with A displayed and B displayed and sorted, the list becomes [B] with
		/// B.Display false. Group and filter settings on kept items are left unchanged.
		/// </summary>
		public void ClearDisplay()
		{
			List<QueryDisplayItem> temp = new List<QueryDisplayItem>();

			foreach (QueryDisplayItem item in this.State.DisplayItems)
			{
				item.DisplayIndex = -1;
				item.Display = false;

				if (item.Sort)
				{
					temp.Add(item);
				}
			}

			// The list is rebuilt after the loop because removing from a List while enumerating it
			// with foreach throws InvalidOperationException.
			this.State.DisplayItems.Clear();
			this.State.DisplayItems.AddRange(temp);
		}

		/// <summary>
		/// Mirror of ClearDisplay: sort flags and indexes are reset on every item, and only items
		/// still displayed survive.
		/// </summary>
		public virtual void ClearSort()
		{
			List<QueryDisplayItem> temp = new List<QueryDisplayItem>();

			foreach (QueryDisplayItem item in this.State.DisplayItems)
			{
				item.SortIndex = -1;
				item.Sort = false;

				if (item.Display)
				{
					temp.Add(item);
				}
			}

			this.State.DisplayItems.Clear();
			this.State.DisplayItems.AddRange(temp);
		}

		public virtual void ClearSortAndDisplay()
		{
			this.State.DisplayItems.Clear();
		}

		/// <summary>
		/// The token's settings are read once up front. An entry with the same keyword type ID is
		/// updated rather than duplicated: roles are only switched on, never off, and a role
		/// already set keeps its index, so repeated adds do not reorder columns. The method returns
		/// true whenever it finishes normally.
		/// </summary>
		private bool addDisplayKeywordType(KeywordType keyType, IQueryDisplayItem token, DisplayItemOrder order)
		{
			long width = token.ColumnWidth;
			long groupIndex = token.GroupIndex;
			long filterIndex = token.FilterIndex;
			bool display = token.Display;
			bool sort = token.Sort;
			DisplayItemFilterType type = token.FilterType;

			foreach (QueryDisplayItem item in this.State.DisplayItems)
			{
				// Matching is by keyword type ID, not by object reference, so two lookups of the
				// same type still hit the same entry.
				if (item.Type == DisplayItemTokenType.Keyword && item.KeywordType.ID == keyType.ID)
				{
					if (display && !item.Display)
					{
						item.Display = true;
						item.DisplayIndex = this.getNextDisplayIndex();
						item.ColumnWidth = width;
						item.DisplayToken = token;
					}
					if (sort && !item.Sort)
					{
						item.Sort = true;
						// Sort order is taken from the order argument; calls from the display-only
						// paths pass 0.
						item.SortOrder = order;
						item.SortIndex = this.getNextSortIndex();
					}
					// Grouping needs a visible column, so a group request first makes the item
					// displayed if it is not.
					if (groupIndex > -1)
					{
						if (!item.Display)
						{
							item.Display = true;
							item.DisplayIndex = this.getNextDisplayIndex();
							item.ColumnWidth = width;
							item.DisplayToken = token;
						}
						if (!item.Group)
						{
							item.Group = true;
							item.GroupIndex = groupIndex;
						}
					}
					// A filter request also forces display, and records the filter type taken from
					// the token.
					if (filterIndex > -1)
					{
						if (!item.Display)
						{
							item.Display = true;
							item.DisplayIndex = this.getNextDisplayIndex();
							item.ColumnWidth = width;
							item.DisplayToken = token;
						}
						if (!item.Filter)
						{
							item.Filter = true;
							item.FilterIndex = filterIndex;
							item.FilterType = type;
						}
					}

					// Returning on the first match keeps at most one entry per keyword type as
					// long as all additions go through this routine.
					return true;
				}
			}

			QueryDisplayItem newItem = new QueryDisplayItem(token, keyType, order);

			if (display)
			{
				newItem.Display = true;
				// The index is computed before the item is added, so the new item is not counted.
				// Example: with displayed indexes 0 and 2, the new column gets 3.
				newItem.DisplayIndex = this.getNextDisplayIndex();
				newItem.ColumnWidth = width;
			}
			if (sort)
			{
				newItem.Sort = true;
				newItem.SortIndex = this.getNextSortIndex();
			}
			if (groupIndex > -1)
			{
				newItem.Group = true;
				newItem.GroupIndex = groupIndex;
			}
			if (filterIndex > -1)
			{
				newItem.Filter = true;
				newItem.FilterIndex = filterIndex;
				newItem.FilterType = type;
			}
			
			this.State.DisplayItems.Add(newItem);
			return true;
		}

		/// <summary>
		/// Display and sort come from the arguments, while width, group index, filter index and
		/// filter type come from the token. Unlike the parameter-based overload, existing items
		/// that gain display here also get this token as their DisplayToken.
		/// </summary>
		private bool addDisplayAttribute(CustomQueryToken token, DisplayItemOrder order, bool display, bool sort)
		{
			DisplayItemAttribute attribute = QueryDisplayItem.AttributeFromName(token.Field2);
			if (attribute == DisplayItemAttribute.Undefined)
				return false;

			long width = token.ColumnWidth;
			long groupIndex = token.GroupIndex;
			long filterIndex = token.FilterIndex;
			DisplayItemFilterType type = token.FilterType;

			foreach (QueryDisplayItem item in this.State.DisplayItems)
			{
				if (item.Type == DisplayItemTokenType.Attribute && item.TokenValue == attribute)
				{
					if (display && !item.Display)
					{
						item.Display = true;
						item.DisplayIndex = this.getNextDisplayIndex();
						item.ColumnWidth = width;
						item.DisplayToken = token;
					}
					if (sort && !item.Sort)
					{
						item.Sort = true;
						item.SortOrder = order;
						item.SortIndex = this.getNextSortIndex();
					}
					if (groupIndex > -1)
					{
						if (!item.Display)
						{
							item.Display = true;
							item.DisplayIndex = this.getNextDisplayIndex();
							item.ColumnWidth = width;
							item.DisplayToken = token;
						}
						if (!item.Group)
						{
							item.Group = true;
							item.GroupIndex = groupIndex;
						}
					}
					if (filterIndex > -1)
					{
						if (!item.Display)
						{
							item.Display = true;
							item.DisplayIndex = this.getNextDisplayIndex();
							item.ColumnWidth = width;
							item.DisplayToken = token;
						}
						if (!item.Filter)
						{
							item.Filter = true;
							item.FilterIndex = filterIndex;
							item.FilterType = type;
						}
					}

					return true;
				}
			}

			QueryDisplayItem newItem;
			// These attributes are wrapped in WorkflowAttributeType so their heading, data type
			// and sort elements come from that class. Any attribute added to this list also needs
			// entries in its _dataTypes and heading tables and a case in CreateSortElement, or
			// those members throw InvalidOperationException.
			if (attribute == DisplayItemAttribute.EntryDate ||
                attribute == DisplayItemAttribute.Priority ||
				attribute == DisplayItemAttribute.CurrentQueue || 
				attribute == DisplayItemAttribute.CurrentQueueId ||
				attribute == DisplayItemAttribute.Owner || 
				attribute == DisplayItemAttribute.OwnershipStatus ||
				attribute == DisplayItemAttribute.OwnedSince || 
				attribute == DisplayItemAttribute.CurrentItemId ||
				attribute == DisplayItemAttribute.CurrentItemClassId || 
				attribute == DisplayItemAttribute.ContentType ||
				attribute == DisplayItemAttribute.Name ||
				attribute == DisplayItemAttribute.AssignedTo ||
				attribute == DisplayItemAttribute.LifeCycle)
				newItem = new QueryDisplayItem(new WorkflowAttributeType(this.Session, attribute), order);
			else
				newItem = new QueryDisplayItem(token, attribute, order);

			if (display)
			{
				newItem.Display = true;
				newItem.DisplayIndex = this.getNextDisplayIndex();
				newItem.ColumnWidth = width;
			}
			if (sort)
			{
				newItem.Sort = true;
				newItem.SortIndex = this.getNextSortIndex();
			}
			if (groupIndex > -1)
			{
				newItem.Group = true;
				newItem.GroupIndex = groupIndex;
			}
			if (filterIndex > -1)
			{
				newItem.Filter = true;
				newItem.FilterIndex = filterIndex;
				newItem.FilterType = type;
			}

			this.State.DisplayItems.Add(newItem);
			return true;
		}

		/// <summary>
		/// The same merge rules apply, but all settings come from the arguments and no token is
		/// stored, so an existing item's DisplayToken is left as it was. Undefined attributes are
		/// rejected with false.
		/// </summary>
		private bool addDisplayAttribute(DisplayItemAttribute attribute, DisplayItemOrder order,
										bool display, bool sort, long width, long groupIndex, long filterIndex,
									    DisplayItemFilterType type)
		{
			if (attribute == DisplayItemAttribute.Undefined)
				return false;

			foreach (QueryDisplayItem item in this.State.DisplayItems)
			{
				if (item.Type == DisplayItemTokenType.Attribute && item.TokenValue == attribute)
				{
					if (display && !item.Display)
					{
						item.Display = true;
						item.DisplayIndex = this.getNextDisplayIndex();
						item.ColumnWidth = width;
					}
					if (sort && !item.Sort)
					{
						item.Sort = true;
						item.SortOrder = order;
						item.SortIndex = this.getNextSortIndex();
					}
					if (groupIndex > -1)
					{
						if (!item.Display)
						{
							item.Display = true;
							item.DisplayIndex = this.getNextDisplayIndex();
							item.ColumnWidth = width;
						}
						if (!item.Group)
						{
							item.Group = true;
							item.GroupIndex = groupIndex;
						}
					}
					if (filterIndex > -1)
					{
						if (!item.Display)
						{
							item.Display = true;
							item.DisplayIndex = this.getNextDisplayIndex();
							item.ColumnWidth = width;
						}
						if (!item.Filter)
						{
							item.Filter = true;
							item.FilterIndex = filterIndex;
							item.FilterType = type;
						}
					}
					return true;
				}
			}

			QueryDisplayItem newItem;

			// This list is the same as the one in the token-based overload; keep the two in step.
			if (attribute == DisplayItemAttribute.EntryDate ||
                attribute == DisplayItemAttribute.Priority ||
				attribute == DisplayItemAttribute.CurrentQueue || 
				attribute == DisplayItemAttribute.CurrentQueueId ||
				attribute == DisplayItemAttribute.Owner || 
				attribute == DisplayItemAttribute.OwnershipStatus ||
				attribute == DisplayItemAttribute.OwnedSince || 
				attribute == DisplayItemAttribute.CurrentItemId ||
				attribute == DisplayItemAttribute.CurrentItemClassId || 
				attribute == DisplayItemAttribute.ContentType ||
				attribute == DisplayItemAttribute.Name ||
				attribute == DisplayItemAttribute.AssignedTo ||
				attribute == DisplayItemAttribute.LifeCycle)
				newItem = new QueryDisplayItem(new WorkflowAttributeType(this.Session, attribute), order);
			else
				newItem = new QueryDisplayItem(attribute, order);

			if (display)
			{
				newItem.Display = true;
				newItem.DisplayIndex = this.getNextDisplayIndex();
				newItem.ColumnWidth = width;
			}
			if (sort)
			{
				newItem.Sort = true;
				newItem.SortIndex = this.getNextSortIndex();
			}
			if (groupIndex > -1)
			{
				newItem.Group = true;
				newItem.GroupIndex = groupIndex;
			}
			if (filterIndex > -1)
			{
				newItem.Filter = true;
				newItem.FilterIndex = filterIndex;
				newItem.FilterType = type;
			}
			this.State.DisplayItems.Add(newItem);

			return true;
		}

		/// <summary>
		/// Counts entries flagged for sort, whatever their index; subclasses can use it to check
		/// whether any sort is set.
		/// </summary>
		protected long getSortItemCount()
		{
			long count = 0;
			foreach (QueryDisplayItem item in this.State.DisplayItems)
			{
				if (item.Sort)
					count++;
			}

			return count;
		}

        /// <summary>
        /// Counts entries flagged for display; gaps in display indexes do not affect the count.
        /// </summary>
        protected long getDisplayItemCount()
		{
			long count = 0;
			foreach (QueryDisplayItem item in this.State.DisplayItems)
			{
				if (item.Display)
					count++;
			}

			return count;
		}

        /// <summary>
        /// Returns one more than the highest index among displayed items, or 0 when none are
        /// displayed. Gaps are not closed: with displayed indexes 0 and 5 the next index is 6.
        /// After ClearDisplay every index is -1, so numbering restarts at 0.
        /// </summary>
        private long getNextDisplayIndex()
		{
			long MaxDisplayIndex = -1;
			foreach (QueryDisplayItem item in this.State.DisplayItems)
			{
				if (item.Display && item.DisplayIndex > MaxDisplayIndex)
					MaxDisplayIndex = item.DisplayIndex;
			}

			return ++MaxDisplayIndex;
		}

        /// <summary>
        /// Same rule for sort positions: 0 when nothing is sorted, otherwise the highest SortIndex
        /// plus one.
        /// </summary>
        private long getNextSortIndex()
		{
			long MaxSortIndex = -1;
			foreach (QueryDisplayItem item in this.State.DisplayItems)
			{
				if (item.Sort && item.SortIndex > MaxSortIndex)
					MaxSortIndex = item.SortIndex;
			}

			return ++MaxSortIndex;
		}

		#endregion
	}

	/// <summary>
	/// Summary description for WorkflowAttributeType.
	/// </summary>
	internal class WorkflowAttributeType : QueryDisplayItem.AttributeType
	{
		/// <summary>
		/// Maps each attribute accepted by the workflow wrapper lists to the keyword data type it
		/// reports; an attribute missing here makes DataType throw.
		/// </summary>
		private static readonly Dictionary<DisplayItemAttribute, KeywordDataType> _dataTypes =
			new Dictionary<DisplayItemAttribute, KeywordDataType>()
			{
				{DisplayItemAttribute.EntryDate, KeywordDataType.DateTime},
                {DisplayItemAttribute.Priority, KeywordDataType.Integer},
				{DisplayItemAttribute.CurrentQueue, KeywordDataType.AlphaNumeric},
				{DisplayItemAttribute.LifeCycle, KeywordDataType.AlphaNumeric},
				{DisplayItemAttribute.CurrentQueueId, KeywordDataType.Integer},
				{DisplayItemAttribute.Owner, KeywordDataType.AlphaNumeric},
				{DisplayItemAttribute.OwnershipStatus, KeywordDataType.Integer},
				{DisplayItemAttribute.OwnedSince, KeywordDataType.DateTime},
				{DisplayItemAttribute.CurrentItemId, KeywordDataType.Integer},
				{DisplayItemAttribute.CurrentItemClassId, KeywordDataType.Integer},
				{DisplayItemAttribute.ContentType, KeywordDataType.Integer},
				{DisplayItemAttribute.Name, KeywordDataType.AlphaNumeric},
				{DisplayItemAttribute.AssignedTo, KeywordDataType.AlphaNumeric}
			};
		
		/// <summary>
		/// Used for the per-session heading cache.
		/// </summary>
		private readonly Session _session;

        public WorkflowAttributeType(Session session, DisplayItemAttribute attribute) : base(attribute)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			this._session = session;
		}

		/// <summary>
		/// The heading table is built once and stored in the session cache under
		/// WorkflowDisplayColumns, then reused on later reads. Most headings are localized strings,
		/// while a few are literal text. A token missing from the table throws
		/// InvalidOperationException.
		/// </summary>
		public override string Heading
		{
			get
			{
				Dictionary<DisplayItemAttribute, String> headers;
				if (!this._session.Cache.TryGetItem(CacheKey.WorkflowDisplayColumns, out headers))
				{
					headers = new Dictionary<DisplayItemAttribute, String>()
					{
						{DisplayItemAttribute.EntryDate, Strings.GetString("STR_RC_ENTRYDATE")},
						{DisplayItemAttribute.Priority, Strings.GetString("STR_RC_PRIORITY")},
						{DisplayItemAttribute.CurrentQueue, Strings.GetString("STR_RC_WORKFLOWQUEUE")},
						{DisplayItemAttribute.LifeCycle, Strings.GetString("STR_RC_WORKFLOW_LIFE_CYCLE")},
						{DisplayItemAttribute.CurrentQueueId, "Queue ID"},
						{DisplayItemAttribute.Owner, Strings.GetString("STR_RC_OWNER")},
						{DisplayItemAttribute.OwnershipStatus, "Ownership Status (TBL)"},
						{DisplayItemAttribute.OwnedSince, "Owned Since (TBL)"},
						{DisplayItemAttribute.CurrentItemId, "Item Id (TBL)"},
						{DisplayItemAttribute.CurrentItemClassId, "Item Class Id (TBL)"},
						{DisplayItemAttribute.ContentType, Strings.GetString("STR_RC_CONTENTTYPE")},
						{DisplayItemAttribute.Name, Strings.GetString("STR_RC_NAME")},
						{DisplayItemAttribute.AssignedTo, Strings.GetString("STR_RC_ASSIGNEDTO")}
					};

					this._session.Cache.AddItem(CacheKey.WorkflowDisplayColumns, headers);
				}

				String heading;
				if (!headers.TryGetValue(this.Token, out heading))
					throw new InvalidOperationException("Invalid Workflow Attribute " + this.Token);

				return heading;
			}
		}

		/// <summary>
		/// Adds the query elements needed to sort on this attribute. All workflow attributes share
		/// one WorkflowQueryElement kept in state under "WorkflowQueryElement", so a query with
		/// several of them joins the workflow table once. The GenericWorkflow option comes from the
		/// generator options in state.
		/// </summary>
		internal override void CreateSortElement(Session session, QueryClauseDescription desc, QueryStateBase state,
			QueryElementSet queryElements)
		{
			bool generic = FlagUtility.IsFlagSet(state.Options, QueryGeneratorOptions.GenericWorkflow);

			switch (this.Token)
			{
				case DisplayItemAttribute.CurrentQueueId:
				case DisplayItemAttribute.EntryDate:
				case DisplayItemAttribute.AssignedTo:
				case DisplayItemAttribute.Priority:
				case DisplayItemAttribute.Owner:
				case DisplayItemAttribute.OwnershipStatus:
				case DisplayItemAttribute.OwnedSince:
				case DisplayItemAttribute.CurrentItemId:
				case DisplayItemAttribute.CurrentItemClassId:
				case DisplayItemAttribute.ContentType:
				case DisplayItemAttribute.Name:
					// generic options require that the workflow table element already be added
					if (generic)
						break;

					// Check to see if the workflow table query element is already in
					// queryElements, no need to add two of them even if they are unique
					bool have = false;
					IQueryElement workflowElement = state.GetItem<IQueryElement>("WorkflowQueryElement");
					if (workflowElement != null)
					{
						// The check is by reference against the shared element, so an equal but
						// separate instance would not count as present.
						foreach (IQueryElement element in queryElements)
						{
							if (element == workflowElement)
								have = true;
						}
					}

					// Actaully we don't need to add this clause if it is in the query already because this is
					// redundant.
					if (have)
						break;

					// The element is created and recorded in state only the first time, so later
					// attributes reuse it.
					if (workflowElement == null)
					{
						workflowElement = new WorkflowQueryElement();
						state.SetItem("WorkflowQueryElement", workflowElement);
					}
					queryElements.Add(workflowElement);
					break;

				// Queue and life-cycle sorts need a translated element wrapped around the workflow
				// element. That element is created and recorded even in generic mode, but it is
				// added to queryElements only when the mode is not generic.
				case DisplayItemAttribute.CurrentQueue:
				case DisplayItemAttribute.LifeCycle:
					// need to add the workflow table query element regardless
					IQueryElement qe = state.GetItem<IQueryElement>("WorkflowQueryElement");
					if (qe == null)
					{
						qe = new WorkflowQueryElement();
						state.SetItem("WorkflowQueryElement", qe);
					}
					if (!generic)
						queryElements.Add(qe);

					// need to determine whether the sort is for a queue or a ("public") state
					TranslatedQueryElementBase sortQueryElement;
					// LifeCycle gets the life-cycle element and CurrentQueue gets the queue
					// element; both wrap the same shared workflow element.
					if (this.Token != DisplayItemAttribute.CurrentQueue)
						sortQueryElement = new WorkflowLifeCycleQueryElement(qe);
					else
						sortQueryElement = new WorkflowQueueQueryElement(qe);

					// An LCID is set only when the data source does not use its primary language,
					// so the sort follows the active language's translated names.
					if (!LocalizedConfigItem.UsePrimaryLanguage(session.DataSourceName))
						sortQueryElement.LCID = LocalizedConfigItem.GetActiveLCID(session.DataSourceName);

					queryElements.Add(sortQueryElement);

					break;

				// Any attribute not listed above, such as one outside the workflow set, cannot be
				// sorted here and throws InvalidOperationException.
				default:
					throw new InvalidOperationException("Invalid Workflow Attribute " + this.Token);
			}
		}

		/// <summary>
		/// Looks the token up in _dataTypes; for example, EntryDate reports DateTime and
		/// CurrentQueue reports AlphaNumeric.
		/// </summary>
		public override KeywordDataType DataType
		{
			get
			{
				KeywordDataType type;
				if (!_dataTypes.TryGetValue(this.Token, out type))
					throw new InvalidOperationException("Invalid Workflow Attribute " + this.Token);
				return type;
			}
		}
	}
}
