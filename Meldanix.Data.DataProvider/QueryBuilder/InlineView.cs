/*
 * Turns joins and inline views (subqueries used as join sources) into builder calls.
 * JoinClause.CompileJoin gets a join builder from the SelectQueryBuilder by join type, fills it
 * from a table and alias or from an inline view configured into a sub-query builder, attaches the
 * join items, and registers the join on the parent builder. Both classes build their hash codes
 * from the members their Equals compares.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data.DataProvider;
using System.Linq;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
	internal class InlineView : IEquatable<InlineView>
	{
		internal IEnumerable<DatabaseColumn> ProjectedDatabaseColumns { set; get; }
		internal SelectQuery Query { set; get; }
		internal AliasedTable AliasedTable { set; get; }

		/// <summary>
		/// Equality rests on the query and alias only; ProjectedDatabaseColumns is not compared, so
		/// views differing only in projected columns are equal.
		/// </summary>
		public bool Equals(InlineView other)
		{
			if (other == null)
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}
			return
				EqualsHelper.EqualTo(Query, other.Query)
				&& EqualsHelper.StringEqualTo(AliasedTable?.Alias, other.AliasedTable?.Alias);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as InlineView);
		}

		public override int GetHashCode()
		{
			return HashCodeHelper.Combine(Query, AliasedTable?.Alias);
		}
	}

	internal class JoinClause : IEquatable<JoinClause>
	{
		internal IEnumerable<IJoinItem> JoinItems { set; get; }
		internal InternalJoinType InternalJoinType { set; get; }
		internal string TableAlias { set; get; } 
		internal DataObject Table { set; get; }
		internal InlineView InlineView { set; get; }

		internal void CompileJoin(SelectQueryBuilder selectQueryBuilder)
		{
			JoinQueryBuilder joinQueryBuilder = null;


			switch (InternalJoinType)
			{
				case InternalJoinType.Inner:
					joinQueryBuilder = selectQueryBuilder.CreateInner();
					break;
				case InternalJoinType.LeftOuter:
					joinQueryBuilder = selectQueryBuilder.CreateLeftOuter();
					break;
				case InternalJoinType.RightOuter:
					joinQueryBuilder = selectQueryBuilder.CreateRightOuter();
					break;
			}

			// A non-null Table takes precedence; otherwise InlineView and its AliasedTable must be
			// set, since their members are read without null checks.
			if (Table != null)
			{
				joinQueryBuilder.SetTable(Table.GetTableDefinition(), TableAlias)
					.SetIJoinItems(JoinItems);
			}
			else
			{
				// The view's query is configured into a fresh sub-query builder from the parent,
				// which then becomes the join source under the view's alias.
				SelectQueryBuilder subQueryBuilder = selectQueryBuilder.CreateSubQueryBuilder();
				InlineView.Query.ConfigureSelectQuery(subQueryBuilder);
				joinQueryBuilder.SetInlineView(subQueryBuilder, InlineView.AliasedTable.Alias);
			}

			joinQueryBuilder.SetIJoinItems(JoinItems);

			selectQueryBuilder.AddJoinClause(joinQueryBuilder);
		}

		public bool Equals(JoinClause other)
		{
			if (other == null)
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}
			return EqualsHelper.EqualTo(InlineView, other.InlineView)
				&& EqualsHelper.EqualTo(Table?.GetTableDefinition(), other.Table?.GetTableDefinition())
				&& (InternalJoinType == other.InternalJoinType)
				&& EqualsHelper.SequenceEqualTo(JoinItems, other.JoinItems)
				&& EqualsHelper.StringEqualTo(TableAlias, other.TableAlias);

		}

		public override bool Equals(object obj)
		{
			return Equals(obj as JoinClause);
		}

		public override int GetHashCode()
		{
			var hashCodeHelper = new HashCodeHelper();
			hashCodeHelper.Add(InlineView);
			hashCodeHelper.Add(Table?.GetTableDefinition());
			hashCodeHelper.Add(InternalJoinType);
			hashCodeHelper.Add(TableAlias);
			// Each join item is added to the hash, so it covers the same join items that Equals
			// compares.
			if (JoinItems?.Any() == true)
			{
				foreach (var joinItem in JoinItems)
				{
					hashCodeHelper.Add(joinItem);
				}
			}

			return hashCodeHelper.ToHashCode();
		}
	}
}
