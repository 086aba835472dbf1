using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Core.Workflow;
using static Meldanix.Core.AgendaMinutes.AgendaWorkflowQueueOptions;

namespace Meldanix.Core.AgendaMinutes
{
	/// <summary>
	/// Agenda Queue query element closely resembles <see cref="WorkflowQueueQueryElement"/>
	/// </summary>
	public class AgendaQueryElement : CustomQueryElementBase
	{
		/// <summary>
		/// The selected columns and joins all come from these options, so they must not change
		/// after construction.
		/// </summary>
		private AgendaWorkflowQueueOptions _queueOptions;

		/// <summary>
		/// Initializes this element with the proper <see cref="WorkflowQueueOptions"/>
		/// </summary>
		public AgendaQueryElement(AgendaWorkflowQueueOptions queueOptions)
		{
			_queueOptions = queueOptions;
		}

		/// <summary>
		/// Indicates that this element is to be joined to the primary query element
		/// </summary>
		public override bool JoinToPrimary => true;

		/// <summary>
		/// This element's alias 
		/// </summary>
		public override string Alias => Tables.AgendaItem.Alias;

		/// <summary>
		/// This element's table name, prefixed with the schema
		/// </summary>
		public override string TableName
		{
			get { return Tables.AgendaItem.NameWithPrefix; }
		}

		/// <summary>
		/// Number of select columns
		/// </summary>
		public override long SelectColumnCount => _queueOptions.SelectColumns.Count;

		/// <summary>
		/// Returns select column that corresponds to given <paramref name="index"/>
		/// </summary>
		public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
		{
			// Writes the option's column text into the builder, including any "as" alias. The
			// index must be within SelectColumns, or an ArgumentException is thrown.
			queryState.Builder.Append(_queueOptions.GetSelectClauseColumn(index));

			return true;
		}

		/// <summary>
		/// Function to return the column to order by. All columns are +1 the visual column because the ID column begins
		/// the select statement and not included in the display columns
		/// </summary>
		public override long GetSortItemColumn(QueryDisplayItem item)
		{
			// 0 is returned for every column except the title, which is shifted past the leading
			// ID column. For example, title index 1 gives sort column 2.
			long retColumn = 0;
			if ((Meldanix.DisplayItemAttribute)item.TokenValue == Meldanix.DisplayItemAttribute.Title)
			{
				retColumn = item.Index + 1; // +1 to skip the ID column
			}
			return retColumn;
		}


		/// <summary>
		/// Returns FROM clause for this element. Implementors are expected to use <see cref="QueryGeneratorState.CheckTableAlias"/> 
		/// </summary>
		/// <param name="queryState"></param>
		/// <param name="desc"></param>
		/// <returns></returns>
		public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
		{
			// The join text assumes the item data alias is already present, because JoinToPrimary
			// is always true here.
			return _queueOptions.AddFromClauseToQueryState(queryState, JoinToPrimary);
		}

		/// <summary>
		/// Returns a where clause for this element. For our purpose, this method is a NO-OP as
		/// this element will not contain <see cref="QueryCriterion"/>.
		/// </summary>
		/// <param name="queryState"></param>
		/// <param name="desc"></param>
		/// <returns></returns>
		public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
		{
			// Returning false adds no WHERE text, so filtering must come from other elements.
			return false;
		}

		/// <summary>
		/// Clone this element
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			// Shallow copy: the clone shares the same queue options object.
			return MemberwiseClone();
		}

		/// <summary>
		/// Uses reference equality
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			return object.ReferenceEquals(obj, this);
		}

		/// <summary>
		/// Returns a reference-based hash code
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// Get display list helper
		/// </summary>
		public List<QueryDisplayItem> GetQueryDisplayColumns()
		{
			var displayColumns = new List<QueryDisplayItem>();

			long i = 0;
			// The ID column is always first at index 0, so display headers start at 1. This
			// matches the ID-first select column list.
			displayColumns.Add(new QueryDisplayItem("ID", i++));

			foreach (string columnHeader in _queueOptions.DisplayColumns.Keys) 
			{
				displayColumns.Add(new QueryDisplayItem(columnHeader, i++));
			}

			return displayColumns;
		}
	}
}
