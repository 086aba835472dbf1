/*
 * Translates filter definitions into the Meldanix dynamic query builder, and also into raw SQL
 * text. Where items go through AddDyanmicWhereClauses, which picks a scope count for each item.
 * buildWhereClause then chains createOpeningClause, buildWhereValueClause and appendClosingClauses
 * into one Where, and order items go through AddDynamicOrderClause. Other members resolve dotted
 * addresses to attributes, aliases and DatabaseColumns, and test whether a related class is
 * external. GenerateSqlForQuery builds a select over an instance table with optional composite-key
 * and extension joins, and the rest are helpers for type mapping, value conversion, operator text
 * and join detection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Meldanix.Common.Core.WorkView;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.WorkView.FilterQuery.DynamicQuery;

namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery {
	/// <summary>
	/// Declares no fields, so calls share no state through this class; each method works from its
	/// arguments and the providers reached through them.
	/// </summary>
	public static class DynamicQueryUtility {
		/// <summary>
		/// Walks the where items in list order and appends each one to dynamicQuery as left
		/// parentheses, clause, right parentheses. The connector passed with an item is the one
		/// stored on the previous item, so an item's Connector joins it to the next clause, and the
		/// first clause uses And. The loops leave LeftParenCount and RightParenCount at zero or
		/// below and may reset Connector, so the items are changed in place. A maxResults of -1
		/// adds no row limit.
		/// </summary>
		internal static void AddDyanmicWhereClauses(Meldanix.Data.DynamicQuery.DynamicQuery dynamicQuery, List<IDynamicWhereClause> dynamicWhereItems, long maxResults) {
			Connector connector = Connector.And;
			Where clause = null;
			foreach (IDynamicWhereClause item in dynamicWhereItems) {
				wvGrouping grouping = item.Grouping;
				// Grouping decides whether the item owns an opening scope, a closing scope, both
				// or neither, and Scope adds one more on its side. Example: Begin grouping with
				// Begin scope gives DoubleStartingScope, two BeginScopes before the column, while
				// Begin grouping with End scope gives BothScope.
				if (grouping == wvGrouping.Begin) {
					if (item.Scope == ConstraintScope.Begin) {
						clause = buildDynamicWhereClause(DynamicScope.DoubleStartingScope, item, dynamicQuery);
					} else if (item.Scope == ConstraintScope.End) {
						clause = buildDynamicWhereClause(DynamicScope.BothScope, item, dynamicQuery);
						// After a Scope of End the item's Connector is forced to And, so the
						// clause that follows is always joined with And whatever connector the
						// item carried.
						item.Connector = Connector.And;
					} else if (item.Scope == 0) {
						clause = buildDynamicWhereClause(DynamicScope.SingleStartingScope, item, dynamicQuery);
					}
					// One left parenthesis of the grouping is already opened inside the clause, so
					// it is taken off the count before the remaining ones are emitted separately
					// below.
					item.LeftParenCount--;
				} else if (grouping == wvGrouping.End) {
					if (item.Scope == ConstraintScope.Begin) {
						clause = buildDynamicWhereClause(DynamicScope.BothScope, item, dynamicQuery);
					} else if (item.Scope == ConstraintScope.End) {
						clause = buildDynamicWhereClause(DynamicScope.DoubleEndingScope, item, dynamicQuery);
						item.Connector = Connector.And;
					} else if (item.Scope == 0) {
						clause = buildDynamicWhereClause(DynamicScope.SingleEndingScope, item, dynamicQuery);
					}
					// One right parenthesis is already closed inside the clause, so only the rest
					// are emitted after it.
					item.RightParenCount--;
				} else if (grouping == wvGrouping.BeginEnd) {
					if (item.Scope == ConstraintScope.Begin) {
						clause = buildDynamicWhereClause(DynamicScope.DoubleStartingAndSingleEnding, item, dynamicQuery);
					} else if (item.Scope == ConstraintScope.End) {
						clause = buildDynamicWhereClause(DynamicScope.DoubleEndingAndSingleStarting, item, dynamicQuery);
						item.Connector = Connector.And;
					} else if (item.Scope == 0) {
						clause = buildDynamicWhereClause(DynamicScope.BothScope, item, dynamicQuery);
					}
					item.LeftParenCount--;
					item.RightParenCount--;
				} else if (grouping == wvGrouping.NoParens) {
					if (item.Scope == ConstraintScope.Begin) {
						clause = buildDynamicWhereClause(DynamicScope.SingleStartingScope, item, dynamicQuery);
					} else if (item.Scope == ConstraintScope.End) {
						clause = buildDynamicWhereClause(DynamicScope.SingleEndingScope, item, dynamicQuery);
						item.Connector = Connector.And;
					} else if (item.Scope == 0) {
						clause = buildDynamicWhereClause(DynamicScope.NoScope, item, dynamicQuery);
					}
				} else {
					// Items handled before this one have already been added to dynamicQuery when
					// this throws.
					throw new NotImplementedException("Unknown grouping encountered: " + item.Grouping.ToString());
				}

				// Example: LeftParenCount 3 with Begin grouping leaves 2, so two
				// AddWhereLeftParenthesis calls come before a clause that carries its own
				// BeginScope.
				while (item.LeftParenCount > 0) {
					dynamicQuery.AddWhereLeftParenthesis();
					item.LeftParenCount--;
				}
				// Only equality and LIKE tests against Varchar or Clob columns are marked
				// case-insensitive; ordering comparisons and IN keep the default.
				if (item.Operator == Operator.EQUALS || item.Operator == Operator.NOT_EQUALS || item.Operator == Operator.LIKE || item.Operator == Operator.NOT_LIKE) {
					if (((IDynamicClass)item).DatabaseColumn.DataType == DataType.Varchar || ((IDynamicClass)item).DatabaseColumn.DataType == DataType.Clob) {
						clause.CaseInsensitive = true;
					}
				}

				// The clause is added with the previous item's connector, which is why connector
				// is updated only after this call.
				dynamicQuery.Add(clause, connector);
				while (item.RightParenCount > 0) {
					dynamicQuery.AddWhereRightParenthesis();
					item.RightParenCount--;
				}
				connector = item.Connector;
			}
			// The long limit is fitted to an int through string parsing: 500 stays 500, while
			// 5000000000 fails int.TryParse and becomes int.MaxValue. The row-count clause is
			// added after every where clause.
			if (maxResults != -1) {
				int result = 0;
				if (!int.TryParse(Convert.ToString(maxResults), out result)) {
					result = int.MaxValue;
				}
				Where maxRowCountClause = Meldanix.Data.DynamicQuery.Where.MAXROWCOUNT(Convert.ToInt32(result)).End;
				dynamicQuery.Add(maxRowCountClause);
			}
		}

		/// <summary>
		/// Maps each DynamicScope to a pair of opening and closing scope counts, each from 0 to 2.
		/// Example: DoubleEndingAndSingleStarting gives one BeginScope and two EndScopes.
		/// </summary>
		private static Where buildDynamicWhereClause(DynamicScope scope, IDynamicWhereClause whereClause, Meldanix.Data.DynamicQuery.DynamicQuery dynamicQuery) {
			Where where = null;
			switch (scope) {
				case DynamicScope.NoScope:
					where = buildWhereClause(whereClause, 0L, 0L);
					break;
				case DynamicScope.SingleStartingScope:
					where = buildWhereClause(whereClause, 1L, 0L);
					break;
				case DynamicScope.SingleEndingScope:
					where = buildWhereClause(whereClause, 0L, 1L);
					break;
				case DynamicScope.BothScope:
					where = buildWhereClause(whereClause, 1L, 1L);
					break;
				case DynamicScope.DoubleStartingScope:
					where = buildWhereClause(whereClause, 2L, 0L);
					break;
				case DynamicScope.DoubleEndingScope:
					where = buildWhereClause(whereClause, 0L, 2L);
					break;
				case DynamicScope.DoubleStartingAndSingleEnding:
					where = buildWhereClause(whereClause, 2L, 1L);
					break;
				case DynamicScope.DoubleEndingAndSingleStarting:
					where = buildWhereClause(whereClause, 1L, 2L);
					break;
				default:
					throw new NotImplementedException("Unknown scope encountered: " + scope.ToString());
			}
			return where;
		}

		/// <summary>
		/// Builds one finished Where in three steps that must run in this order, because each
		/// returns the builder stage the next one needs: column with opening scopes, then operator
		/// and value, then closing scopes and End.
		/// </summary>
		private static Where buildWhereClause(IDynamicWhereClause whereClause, long numberOfOpeningScopes, long numberOfClosingScopes)
		{
			IDynamicWhereOperator whereOperator = createOpeningClause(whereClause, numberOfOpeningScopes);
			IDynamicPostWhereValue clause = buildWhereValueClause(whereOperator, whereClause);
			return appendClosingClauses(clause, numberOfClosingScopes);
		}

		/// <summary>
		/// Picks the operator stage from the item's Operator. Simple comparisons only choose the
		/// operator in the switch, while IN, NOT IN and the null tests produce the finished value
		/// stage directly.
		/// </summary>
		private static IDynamicPostWhereValue buildWhereValueClause(IDynamicWhereOperator dynamicWhereOp, IDynamicWhereClause whereClause) {
			IDynamicPostWhereValue where = null;
			IDynamicWhereValue whereOp = null;

			switch (whereClause.Operator) {
				case Operator.EQUALS:
					whereOp = dynamicWhereOp.Equals;
					break;
				case Operator.NOT_EQUALS:
					whereOp = dynamicWhereOp.NotEquals;
					break;
				case Operator.GREATER_THAN:
					whereOp = dynamicWhereOp.GreaterThan;
					break;
				case Operator.GREATER_THAN_EQUALS:
					whereOp = dynamicWhereOp.GreaterThanEquals;
					break;
				case Operator.LESS_THAN:
					whereOp = dynamicWhereOp.LessThan;
					break;
				case Operator.LESS_THAN_EQUALS:
					whereOp = dynamicWhereOp.LessThanEquals;
					break;
				case Operator.LIKE:
					whereOp = dynamicWhereOp.Like;
					break;
				case Operator.NOT_LIKE:
					whereOp = dynamicWhereOp.NotLike;
					break;
				case Operator.IN:
					// A value whose text contains select, in any case, is passed unchanged as a
					// hand-written subquery; otherwise getInClauseList splits it into constants.
					if (IsSelectQuery(Convert.ToString(whereClause.ColumnValue))) {
						where = dynamicWhereOp.InQuery(new WorkViewHandRolledSQLSubQuery(whereClause.ColumnValue.ToString()));
					}
					else {
						where = dynamicWhereOp.In.ConstantValues(getInClauseList(whereClause));
					}
					break;
				case Operator.NOT_IN:
					if (IsSelectQuery(Convert.ToString(whereClause.ColumnValue))) {
						where = dynamicWhereOp.NotInQuery(new WorkViewHandRolledSQLSubQuery(whereClause.ColumnValue.ToString()));
					}
					else {
						where = dynamicWhereOp.NotIn.ConstantValues(getInClauseList(whereClause));
					}
					break;
				case Operator.BETWEEN:
				case Operator.NOT_BETWEEN:
					// BETWEEN and NOT BETWEEN are rejected for every item.
					throw new NotSupportedException();
				default:
					// Operators outside the listed cases are accepted only as null tests, and the
					// item's two null flags decide between IS NULL and IS NOT NULL.
					if (whereClause.IsNullOperator) {
						where = dynamicWhereOp.Is.Null;
					}
					else if (whereClause.IsNotnullOperator) {
						where = dynamicWhereOp.IsNot.Null;
					}
					else {
						throw new NotImplementedException("Unknown operator/null test specification encountered.");
					}
					break;
			}
			// IN, NOT IN and the null tests have already set where, so this step serves only the
			// eight simple comparisons, with ColumnValue as the single constant.
			if (where == null && whereOp != null) {
				where = whereOp.ConstantValue(whereClause.ColumnValue);
			}
			return where;
		}

		/// <summary>
		/// Starts a clause with zero, one or two BeginScopes before the column, and an empty alias
		/// becomes null. The Clob cast is skipped for IN or NOT IN with a subquery, where the
		/// string value is the subquery text rather than a compared constant.
		/// </summary>
		private static IDynamicWhereOperator createOpeningClause(IDynamicWhereClause whereClause, long numberOfScopesToOpen = 0L) {
			IDynamicWhereOperator op = null;
			string alias = (string.IsNullOrEmpty(((IDynamicClass)whereClause).Alias)) ? null : ((IDynamicClass)whereClause).Alias;
			DatabaseColumn column = ((IDynamicClass)whereClause).DatabaseColumn;
			if (!InClauseWithSubquery(whereClause) && IsCastToStringRequired(whereClause)) {
				// Avoid conversion error for PostgreSQL where two columns are being compare of type text and number
				column = column.CastToType(DataType.Clob);
			}

			// Only 0, 1 and 2 opening scopes are handled, matching the counts that
			// buildDynamicWhereClause passes.
			switch (numberOfScopesToOpen) {
				case 0L:
					op = Where.Column(alias, column);
					break;
				case 1L:
					op = Where.BeginScope.Column(alias, column);
					break;
				case 2L:
					op = Where.BeginScope.BeginScope.Column(alias, column);
					break;
			}
			return op;
		}

		/// <summary>
		/// Mirrors createOpeningClause: closes zero, one or two scopes after the value and then
		/// finishes the clause with End.
		/// </summary>
		private static Where appendClosingClauses(IDynamicPostWhereValue clause, long numberOfScopesToClose = 0L) {
			Where where = null;
			switch (numberOfScopesToClose) {
				case 0L:
					where = clause.End;
					break;
				case 1L:
					where = clause.EndScope.End;
					break;
				case 2L:
					where = clause.EndScope.EndScope.End;
					break;
			}
			return where;
		}

		/// <summary>
		/// True when the column is neither Clob nor Varchar but the value's runtime type is exactly
		/// string. Example: an Integer column with the value "42" returns true, while the same
		/// column with the long 42, or with a null value, returns false.
		/// </summary>
		private static bool IsCastToStringRequired(IDynamicWhereClause whereClause) {
			bool isColumnString = ((IDynamicClass)whereClause).DatabaseColumn.DataType == DataType.Clob || ((IDynamicClass)whereClause).DatabaseColumn.DataType == DataType.Varchar;
			bool isColumnValueString = whereClause.ColumnValue?.GetType() == typeof(string);

			return !isColumnString && isColumnValueString;
		}

		/// <summary>
		/// Only IN and NOT IN can carry a subquery, so any other operator returns false without
		/// looking at the value.
		/// </summary>
		private static bool InClauseWithSubquery(IDynamicWhereClause whereClause) {
			if (whereClause.Operator == Operator.IN || whereClause.Operator == Operator.NOT_IN) {
				return IsSelectQuery(whereClause.ColumnValue?.ToString());
			}
			return false;
		}

		/// <summary>
		/// Case-insensitive substring test, so select anywhere in the text counts, not only at the
		/// start.
		/// </summary>
		private static bool IsSelectQuery(string value) {
			if (StringUtils.Contains(value, "Select", StringComparison.InvariantCultureIgnoreCase)) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Parses an IN value such as (1,2,3) into a list of constants. Only FilterWhereClause
		/// items are accepted, and any other type throws.
		/// </summary>
		private static InClauseList getInClauseList(IDynamicWhereClause dynamicWhere) {
			List<object> inClauseList = new List<object>();
			FilterWhereClause where;
			if (dynamicWhere is FilterWhereClause) {
				where = dynamicWhere as FilterWhereClause;
			}
			else {
				throw new NotImplementedException("In and Not In Where clause Operators are only implemented for FilterWhereClause class.");
			}

			string whereValue = string.Empty;

			if (where.Operator == Operator.IN || where.Operator == Operator.NOT_IN) {
				bool isWhereStringType = false;
				AttributeType attributeType = where.DottedAddress.GetLastAttribute(false).Type;
				// For these text-like attribute types every unquoted token gets quoted before
				// parsing, so the tokens end up as strings even when they look numeric.
				if (attributeType == AttributeType.Alphanumeric || attributeType == AttributeType.Memo || attributeType == AttributeType.ActiveContent || attributeType == AttributeType.AuditTrail) {
					isWhereStringType = true;
				}

				// All leading ( and trailing ) characters are trimmed before splitting on commas.
				// Example: "(1, 2,3)" gives "1", " 2" and "3".
				string[] tokens = where.ColumnValue.ToString().TrimStart(new char[1] { '(' }).TrimEnd(new char[1] { ')' }).Split(new char[1] { ',' });
				string[] array = tokens;
				object intOrStringValue = 0L;
				foreach (string current in array) {
					whereValue = current;
					if (isWhereStringType && whereValue.Length > 0 && whereValue[0] != '\'') {
						//Needed for Postgres where conversion of text and number is not allowed
						whereValue = "'" + whereValue + "'";
					}

					long longValue;
					// Tokens that parse as a long become numbers, and long.TryParse accepts
					// surrounding spaces, so " 2" gives 2. Quoted tokens never parse: for a text
					// attribute "12" becomes "'12'" and ends as the string "12".
					if (long.TryParse(whereValue, out longValue)) {
						intOrStringValue = longValue;
					}
					else if (whereValue.Length >= 2 && whereValue[0] == '\'') {
						intOrStringValue = ((whereValue[1] != '\'') ? whereValue.Substring(1, whereValue.Length - 2) : "");
					}
					else {
						intOrStringValue = whereValue;
					}
					inClauseList.Add(intOrStringValue);
				}
			}

			return new InClauseList(inClauseList);
		}

		///<summary>
		///to add Dynamic order clause, OrderByAscending or OrderByDescending
		///</summary>
		///<param name="dynamicQuery"> DynamicQuery Object where we need to add order clause</param>
		///<param name="dynamicOrderClause"> DynamicOrder Objects </param>
		internal static void AddDynamicOrderClause(Meldanix.Data.DynamicQuery.DynamicQuery dynamicQuery, List<IDynamicOrderClause> dynamicOrderClause) {
			// Adds one order clause for each item, in list order. The foreach casts every item to
			// DynamicOrderClause, so any other IDynamicOrderClause implementation throws
			// InvalidCastException.
			Meldanix.Data.DynamicQuery.Order endOrderByClause = null;
			foreach (DynamicOrderClause item in dynamicOrderClause)
			{
				string alias = (string.IsNullOrEmpty(item.Alias)) ? null : item.Alias;
				if (item.OrderType == OrderType.Ascending) {
					endOrderByClause = Meldanix.Data.DynamicQuery.Order.AscendingBy.Column(alias, item.DatabaseColumn).End;
				}
				else if (item.OrderType == OrderType.Descending) {
					endOrderByClause = Meldanix.Data.DynamicQuery.Order.DescendingBy.Column(alias, item.DatabaseColumn).End;
				}

				dynamicQuery.Add(endOrderByClause);
			}
		}

		/// <summary>
		/// this method return last atrribute from given dottedaddress and replenish its column name.
		/// </summary>
		/// <param name="dataObjectHelper"></param>
		/// <param name="dataSourceName"></param>
		/// <param name="dataAddress"></param>
		/// <param name="classID"></param>
		/// <returns></returns>
		internal static DatabaseColumn GetDottedAddressColumnName(IDataObjectHelper dataObjectHelper, string dataSourceName, string dataAddress, long classID) {
			// Resolves the attribute, which GetLastAttribute may swap for the one before it, and
			// then looks up its column with classID as the first table source.
			IAttribute lastAttr = GetLastAttribute(dataObjectHelper, dataSourceName, dataAddress);
			return GetColumnName(dataObjectHelper, dataSourceName, lastAttr, classID);
		}

		/// <summary>
		/// Returns the address's last attribute, unless the second-to-last one is a relation to an
		/// ODBC, script-sourced, WCF or LOB external class; in that case the relation attribute
		/// itself is returned. For a one-segment address the check runs on that single attribute,
		/// because GetLastNthAttributesFromDottedAdress returns it for length 1.
		/// </summary>
		internal static IAttribute GetLastAttribute(IDataObjectHelper dataObjectHelper, string dataSourceName, string dataAddress) {
			IAttribute lastAttr = dataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(dataSourceName, (IClass)null, dataAddress).GetLastAttribute(false);
			IAttribute secondLastAttr = GetLastNthAttributesFromDottedAdress(dataObjectHelper, dataSourceName, dataAddress, 2);
			if (IsAttributeRelatedToNonLinkedExternalClass(dataObjectHelper, dataSourceName, secondLastAttr)) {
				lastAttr = secondLastAttr;
			}
			return lastAttr;
		}

		/// <summary>
		/// Looks up the related class without checking that attr is a relation; an id that resolves
		/// to no class gives false.
		/// </summary>
		public static bool IsAttributeRelatedToODBCExternalClass(IDataObjectHelper dataObjectHelper, string dataSourceName, IAttribute attr) {
			IClass MyClass = dataObjectHelper.ProviderAccess.ClassProvider.FromID(dataSourceName, attr.RelatedClassID);
			if (MyClass != null && MyClass.IsAnyFlagSet(ClassFlags.ODBCExternal))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Same lookup as the ODBC check, also without a Relation type check, testing
		/// UnityScriptSourced instead.
		/// </summary>
		public static bool IsAttributeRelatedToUnityScriptExternalClass(IDataObjectHelper dataObjectHelper, string dataSourceName, IAttribute attr) {
			IClass MyClass = dataObjectHelper.ProviderAccess.ClassProvider.FromID(dataSourceName, attr.RelatedClassID);
			if (MyClass != null && MyClass.IsAnyFlagSet(ClassFlags.UnityScriptSourced))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Unlike the ODBC and script checks, this one and the WCF check first require a Relation
		/// attribute and return false for any other type.
		/// </summary>
		public static bool IsAttributeRelatedToLOBExternalClass(IDataObjectHelper dataObjectHelper, string dataSourceName, IAttribute attr) {
			if (attr.Type == AttributeType.Relation) {
				IClass MyClass = dataObjectHelper.ProviderAccess.ClassProvider.FromID(dataSourceName, attr.RelatedClassID);
				if (MyClass != null && MyClass.IsAnyFlagSet(ClassFlags.LOBBrokerExternal))
					return true;
				else
					return false;
			}
			else
				return false;
		}

		public static bool IsAttributeRelatedToWCFExternalClass(IDataObjectHelper dataObjectHelper, string dataSourceName, IAttribute attr) {
			if (attr.Type == AttributeType.Relation) {
				IClass MyClass = dataObjectHelper.ProviderAccess.ClassProvider.FromID(dataSourceName, attr.RelatedClassID);
				if (MyClass != null && MyClass.IsAnyFlagSet(ClassFlags.WCFExternal))
					return true;
				else
					return false;
			}
			else
				return false;
		}

		/// <summary>
		/// Combines the four external flag tests in one method, again without a Relation type
		/// check.
		/// </summary>
		public static bool IsAttributeRelatedToExternalClass(IDataObjectHelper dataObjectHelper, string dataSourceName, IAttribute attr) {
			IClass MyClass = dataObjectHelper.ProviderAccess.ClassProvider.FromID(dataSourceName, attr.RelatedClassID);
			if (MyClass != null) {
				if (MyClass.IsAnyFlagSet(ClassFlags.ODBCExternal) || MyClass.IsAnyFlagSet(ClassFlags.UnityScriptSourced) || MyClass.IsAnyFlagSet(ClassFlags.LOBBrokerExternal) || MyClass.IsAnyFlagSet(ClassFlags.WCFExternal))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Tests the same four flags in a single IsAnyFlagSet call, but only for Relation
		/// attributes; GetLastAttribute uses this result to decide the swap.
		/// </summary>
		public static bool IsAttributeRelatedToNonLinkedExternalClass(IDataObjectHelper dataObjectHelper, string dataSourceName, IAttribute attr) {
			if (attr.Type == AttributeType.Relation) {
				IClass MyClass = dataObjectHelper.ProviderAccess.ClassProvider.FromID(dataSourceName, attr.RelatedClassID);
				if (MyClass != null && MyClass.IsAnyFlagSet(ClassFlags.ODBCExternal | ClassFlags.UnityScriptSourced | ClassFlags.WCFExternal | ClassFlags.LOBBrokerExternal)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks the attribute's own class through ClassID, not its related class, and relies on
		/// IsExternal rather than on specific flags.
		/// </summary>
		public static bool IsAttributeBelongsToExternalClass(IDataObjectHelper dataObjectHelper, string dataSourceName, IAttribute attr) {
			IClass MyClass = dataObjectHelper.ProviderAccess.ClassProvider.FromID(dataSourceName, attr.ClassID);
			if (MyClass != null && MyClass.IsExternal) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Builds an alias from the attribute IDs along the address, each prefixed with an
		/// underscore, and aliasLength 0 means the whole address. When a non-stock attribute
		/// relates to an external class and the address does not end in a stock attribute, that ID
		/// is appended, the leading underscore is replaced by _$, and the loop stops. Example: IDs
		/// 10, 20, 30 give _10_20_30, but if 20 relates to an external class the result is _$10_20.
		/// </summary>
		public static string GetColumnAliasName(IDataObjectHelper dataObjectHelper, string dataSourceName, string dataAddress, long aliasLength = 0) {
			StringBuilder aliasGenerator = new StringBuilder();
			IDottedAddress dottedAddress = dataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(dataSourceName, (IClass)null, dataAddress);
			IReadOnlyList<IAttribute> allDottedAddressAttributes = dottedAddress.GetAllDottedAddressAttributes();
			if (aliasLength == 0) {
				aliasLength = dottedAddress.Length;
			}
			for (int i = 0; i < allDottedAddressAttributes.Count && i < aliasLength; ++i) {
				IAttribute dottedAttribute = allDottedAddressAttributes[i];
				if (!dottedAttribute.IsStockAttribute && (IsAttributeRelatedToODBCExternalClass(dataObjectHelper, dataSourceName, dottedAttribute) || IsAttributeRelatedToUnityScriptExternalClass(dataObjectHelper, dataSourceName, dottedAttribute) || IsAttributeRelatedToLOBExternalClass(dataObjectHelper, dataSourceName, dottedAttribute) || IsAttributeRelatedToWCFExternalClass(dataObjectHelper, dataSourceName, dottedAttribute)) && !(allDottedAddressAttributes.Last() is IStockAttribute)) {
					aliasGenerator.AppendFormat("_{0}", dottedAttribute.ID);
					aliasGenerator.Remove(0, 1);
					aliasGenerator.Insert(0, "_$");
					break;
				}
				aliasGenerator.AppendFormat("_{0}", dottedAttribute.ID);
			}

			return aliasGenerator.ToString();
		}

		/// <summary>
		/// Returns the attribute n places from the end, counting the last as 1. A one-segment
		/// address returns its only attribute whatever n is, and a longer address with fewer than n
		/// attributes returns null. Example: a.b.c with n 2 gives b.
		/// </summary>
		public static IAttribute GetLastNthAttributesFromDottedAdress(IDataObjectHelper dataObjectHelper, string dataSourceName, string dataAddress, int n) {
			IDottedAddress dotteAddress = dataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(dataSourceName, (IClass)null, dataAddress);
			if (dotteAddress.Length == 1) {
				return dotteAddress.GetLastAttribute(false);
			}
			IReadOnlyList<IAttribute> dotteAddressAttrs = dotteAddress.GetAllDottedAddressAttributes();
			if (dotteAddressAttrs.Count >= n) {
				return dotteAddressAttrs[dotteAddressAttrs.Count - n];
			}
			return null;
		}

		/// <summary>
		/// Orders inputs by the number of segments in their address, longest first. Single-ID
		/// addresses of the stock attributes that need a join get key 99 and so come before the
		/// others. Example: lengths 1, 3, 2 and the address "5" come out as "5", then 3, 2, 1. Only
		/// select, where and order inputs are accepted.
		/// </summary>
		public static List<IDynamicClass> SortDynamicClassByDataAddressCount(IEnumerable<IDynamicClass> userInputs) {
			Dictionary<long, List<IDynamicClass>> dynamicClassDictionary = new Dictionary<long, List<IDynamicClass>>();
			long key = 0;
			foreach (IDynamicClass userInput in userInputs) {
				key = 0;
				if (userInput is FilterColumn) {
					FilterColumn fc = userInput as FilterColumn;
					key = fc.DottedAddress.Length;
					if (IsStockAttributeJoinRequired(fc.DataAddress)) {
						key = 99;
					}
				}
				else if (userInput is FilterWhereClause) {
					FilterWhereClause fc = userInput as FilterWhereClause;
					key = fc.DottedAddress.Length;
					if (IsStockAttributeJoinRequired(fc.DataAddress)) {
						key = 99;
					}
				}
				else if (userInput is FilterOrderClause) {
					FilterOrderClause fc = userInput as FilterOrderClause;
					key = fc.DottedAddress.Length;
					if (IsStockAttributeJoinRequired(fc.DataAddress)) {
						key = 99;
					}
				}
				else
					throw new NotImplementedException("SortDynamicClassByDataAddressCount method is only implemented for select, where and order clause please add other logic if you want to use it");

				List<IDynamicClass> value;
				if (dynamicClassDictionary.TryGetValue(key, out value)) {
					value.Add(userInput);
					dynamicClassDictionary[key] = value;
				}
				else {
					value = new List<IDynamicClass>();
					value.Add(userInput);
					dynamicClassDictionary.Add(key, value);
				}
			}
			// Groups are sorted by key in descending order, and inside a group the list keeps
			// input order because items were appended as they were met.
			var result = from pair in dynamicClassDictionary
						 orderby (pair.Key) descending
						 select pair;

			List<IDynamicClass> dynamicClasses = new List<IDynamicClass>();
			foreach (var res in result) {
				dynamicClasses.AddRange(res.Value);
			}

			return dynamicClasses;
		}

		/// <summary>
		/// Builds a select over the class's instance table, aliased inst, with one output column
		/// per column definition, then optional joins, then whereClause and orderClause appended as
		/// given after where and order by. asString adds AS before an alias only for SQL Server,
		/// and only the _93 column and the composite-key _1 columns use it.
		/// </summary>
		public static string GenerateSqlForQuery(IDataObjectHelper dataObjectHelper, IClass wvClass, TableDefinition tableDef, string whereClause, string orderClause, IDynamicQueryDataAccess dataAccess, DatabaseProvider externalDatabaseType) {
			bool usesUniqueIndex = wvClass.HasCompositeKey;
			bool isODBCClass = wvClass.IsAnyFlagSet(ClassFlags.ODBCExternal);
			string asString = "";
			if (externalDatabaseType == DatabaseProvider.Sqlserver) {
				asString = " as";
			}

			StringBuilder queryString = new StringBuilder(128);
			queryString.Append("Select ");
			for (int columnLoopCount = 0; columnLoopCount < tableDef.Columns.Length; columnLoopCount++) {
				ColumnDefinition columnDef = tableDef.Columns[columnLoopCount];

				if (columnLoopCount != 0) {
					queryString.Append(", ");
				}

				// _93 always gets a placeholder: 0 for ODBC classes, otherwise ext.objectid, which
				// points at the ext alias joined further down.
				if (columnDef.Alias == "_93") {
					if (isODBCClass) {
						queryString.AppendFormat("0{0} \"_93\"", asString);
					}
					else {
						// this value is not used, so correctness is not important. We need something to stuff
						//    into the query, so that we don't cause the sql engine to do an unnnecessary join
						//    to back to the primary class instance table.
						queryString.AppendFormat("ext.objectid{0} \"_93\"", asString);
					}
				}
				else if (usesUniqueIndex && !isODBCClass && (columnDef.Alias == "_1")) {
					// need to alter query column so that it checks the value in the keys table, rather than directly in the instance table
					// we first subtract as 0 (which has the effect of not altering anything) and appending the column definition's alias
					//    to ensure the return column abides by the meldanix data library mapping scheme
					queryString.AppendFormat("0-COALESCE(keys.objectid, 0){0} \"_1\"", asString);
					//have to add ObjectId as compositekeyid to support SavedQuery prox - when deserialized the odbc overwrites the meldanix alias
					queryString.AppendFormat(", keys.objectid" + asString + " \"compositekeyid\" ");
				}
				else if (columnDef.Alias == "_1") {
					// ODBC classes with a composite key select a constant 0 as _1 instead of a
					// column; the character check on the column name still runs.
					if (isODBCClass && usesUniqueIndex) {
						WorkViewUtilities.TestAndReportIfIllegalSQLCharacters(columnDef.ColumnName, null);
						queryString.AppendFormat("0 as \"{0}\" ", columnDef.Alias);
					}
					else {
						// Field.Extract() will give us the ID of the compositekey instead of the ID of the configuration object, 
						//  so if we are trying to extract the ID attribute from a string formula we need to use the underlying
						//  database column (uOID) instead.
						WorkViewUtilities.TestAndReportIfIllegalSQLCharacters(columnDef.ColumnName, null);
						queryString.AppendFormat("{0} as \"{1}\" ", columnDef.ColumnName, columnDef.Alias);
					}
				}
				else if (externalDatabaseType == DatabaseProvider.Sqlserver) {
					// On SQL Server other columns are written here with an escaped name and their
					// alias; on other providers dataAccess formats each column itself.
					queryString.AppendFormat("{0} as \"{1}\" ", WorkViewUtilities.EscapeDBNamePartsIfNecessary(columnDef.ColumnName), columnDef.Alias);
				}
				else {
					dataAccess.AppendColumnToQueryStringBuilder(queryString, columnDef);
				}
			}

			// The inst alias is referenced by the key join and by the unique-index variant of the
			// extension join below.
			queryString.Append(" from ").Append(WorkViewUtilities.EscapeDBNamePartsIfNecessary(tableDef.TableName)).Append(" inst");
			if (!wvClass.IsAnyFlagSet(ClassFlags.ODBCExternal)) {
				// Composite-key classes join the per-class keys table, matching each component's
				// ExtColumnName to keys.attr plus the component's ID, joined with AND. Example:
				// components 7 and 8 on class 12 give a join to dranerel.rmobjectinstance12_keys
				// on (inst.<col7> = keys.attr7 AND inst.<col8> = keys.attr8).
				if (usesUniqueIndex) {
					// need to join in dranerel-specific postgres table with the compositekey information
					int loopCount = 0;
					queryString.AppendFormat(" left outer join dranerel.rmobjectinstance{0}_keys keys on (", wvClass.ID);
					foreach (IAttribute componentAttribute in wvClass.CompositeKeyComponents) {
						if (loopCount > 0) {
							queryString.Append(" AND ");
						}
						queryString.Append("inst." + WorkViewUtilities.EscapeDBNamePartsIfNecessary(componentAttribute.ExtColumnName) + " = keys.attr" + componentAttribute.ID.ToString());
						loopCount++;
					}

					queryString.Append(')');
				}

				// For an extension class, the join attribute is the first extension attribute
				// whose RelatedClassID is this class. If none matches, attrIdForJoin stays 0 and
				// the join uses column fk0.
				if (wvClass.ExternalExtensionClassID != 0) {

					// Find the attribute id for forward reference that we need to join on.
					var extClass =
						dataObjectHelper.ProviderAccess.ClassProvider.FromID(
							wvClass.DataSourceName, wvClass.ExternalExtensionClassID);
					long attrIdForJoin = 0;
					foreach (var attr in extClass.Attributes) {
						if (attr.RelatedClassID == wvClass.ID) {
							attrIdForJoin = attr.ID;
							break;
						}
					}

					// The composite-key form uses keys.objectid, so it depends on the keys join
					// added above under the same HasCompositeKey condition. Both forms compare
					// ext.fk with the negated key: a key of 42 gives -42, and a null key gives 0.
					if (wvClass.HasCompositeKey) {
						queryString.AppendFormat(" left outer join dranerel.rmobjectinstance{0} ext on 0-COALESCE(keys.objectid, 0) = ext.fk{1}", wvClass.ExternalExtensionClassID, attrIdForJoin);
					}
					else {
						queryString.AppendFormat(" left outer join dranerel.rmobjectinstance{0} ext on 0-COALESCE(inst.{2},0) = ext.fk{1}", wvClass.ExternalExtensionClassID, attrIdForJoin,
							WorkViewUtilities.EscapeDBNamePartsIfNecessary(wvClass.UniqueIndexAttribute.ExtColumnName));
					}
				}

			}

			// A null or empty where text or order text adds no clause.
			if (!string.IsNullOrEmpty(whereClause)) {
				queryString.Append(" where ").Append(whereClause);
			}

			if (!string.IsNullOrEmpty(orderClause)) {
				queryString.Append(" order by ").Append(orderClause);
			}

			return queryString.ToString();
		}

		/// <summary>
		/// To get the database column name from the last attribute passed
		/// </summary>
		/// <param name="lastAttr"> Attribute whose column is resolved</param>
		/// <param name="classID"> Used to create dynamic class</param>
		/// <returns>DatabaseColumn needed for DynamicQuery</returns>
		internal static DatabaseColumn GetColumnName(IDataObjectHelper dataObjectHelper, string dataSourceName, IAttribute lastAttr, long classID) {
			IClass attrClass = dataObjectHelper.ProviderAccess.ClassProvider.FromID(dataSourceName, lastAttr.ClassID);
			IClass passedClass = dataObjectHelper.ProviderAccess.ClassProvider.FromID(dataSourceName, classID);
			TableDefinition tableDef = null;

			if (lastAttr.Type == AttributeType.Memo || lastAttr.Type == AttributeType.ActiveContent || lastAttr.Type == AttributeType.AuditTrail) {
				return rmmemo.Columns.MEMO;
			}

			if (lastAttr.Type == AttributeType.Alphanumeric && lastAttr.DataLen > 256 && !attrClass.IsExternal) {
				return rmtext.Columns.RMTEXT;
			}
			else if (lastAttr is Attribute && attrClass.IsAnyFlagSet(ClassFlags.ODBCExternal)) {

				string columnName = (lastAttr as Attribute).ExtColumnName;
				// A registered definition for the attribute's table is preferred; otherwise the
				// passed class's instance table is built.
				if (TableDefinitionManager.DoesTableDefinitionExist(lastAttr.TableName)) {
					tableDef = TableDefinitionManager.GetTableDefinition(lastAttr.TableName, false);
				}
				else {
					// Passing null is safe to do, passedClass expects as IObjectTypeDomainInformation. However, it only uses the Attributes available for its class.
					tableDef = new DynamicInstanceTable(dataObjectHelper, passedClass, null).TableDefinition;
				}
				return DatabaseColumn.Create(columnName, tableDef);
			}
			else if (passedClass != null) {
				tableDef = new DynamicInstanceTable(dataObjectHelper, passedClass, null).TableDefinition;
				foreach (ColumnDefinition columnDef in tableDef.Columns) {
					if (columnDef.ColumnName == lastAttr.ColumnName) {
						return DatabaseColumn.Create(lastAttr.ColumnName, tableDef);
					}
				}
			}

			// Runs after a failed passed-class search and overwrites tableDef, so the stock
			// fallback searches the attribute class's table when that class exists, and the passed
			// class's table otherwise.
			if (attrClass != null) {
				tableDef = new DynamicInstanceTable(dataObjectHelper, attrClass, null).TableDefinition;
				foreach (ColumnDefinition columnDef in tableDef.Columns) {
					if (columnDef.ColumnName == lastAttr.ColumnName) {
						return DatabaseColumn.Create(lastAttr.ColumnName, tableDef);
					}
				}
			}

			if (!WorkViewUtility.IsStockAttributeOnRmObjectInstanceTable(lastAttr.ID)) {
				tableDef = TableDefinitionManager.GetTableDefinition(lastAttr.TableName, false);
				return DatabaseColumn.Create(lastAttr.ColumnName, tableDef);
			}
			else if (tableDef != null && lastAttr.IsStockAttribute) {
				return DatabaseColumn.Create((tableDef.Columns.First(o => o.Alias == lastAttr.Alias || o.Alias == lastAttr.ColumnName || o.ColumnName == lastAttr.ColumnName)).ColumnName, tableDef);
			}
			else {
				throw new ArgumentException("Cannot resolve the DatabaseColumn from the given Class");
			}
		}

		/// <summary>
		/// Returns the SQL text for the operator. For NONE the null flags decide, and any operator
		/// without a case, such as BETWEEN, returns None.
		/// </summary>
		internal static string OperatorToString(FilterWhereClause wh) {
			switch (wh.Operator) {
				case Operator.EQUALS:
					return "=";
				case Operator.LESS_THAN:
					return "<";
				case Operator.LESS_THAN_EQUALS:
					return "<=";
				case Operator.GREATER_THAN:
					return ">";
				case Operator.GREATER_THAN_EQUALS:
					return ">=";
				case Operator.NOT_EQUALS:
					return "<>";
				case Operator.LIKE:
					return "LIKE";
				case Operator.NOT_LIKE:
					return "NOT LIKE";
				case Operator.IN:
					return "IN";
				case Operator.NOT_IN:
					return "NOT IN";
				case Operator.NONE:
					if (wh.IsNullOperator) {
						return "IS NULL";
					}
					if (wh.IsNotnullOperator) {
						return "IS NOT NULL";
					}
					return "None";
				default:
					return "None";
			}
		}

		/// <summary>
		/// Maps a lowercased database type name to a DataType, trying exact names first and then
		/// substring rules in order: text-like names give Clob, char names give Varchar, number or
		/// decimal names give Decimal, and anything else throws NotSupportedException. Example:
		/// varchar2(100) gives Clob, char(10) gives Varchar while the exact name char gives Clob,
		/// number(10,2) gives Decimal, and bit throws.
		/// </summary>
		internal static DataType GetMeldanixDataType(string dataType) {
			string lowerCaseDataType = dataType.ToLower();
			switch (lowerCaseDataType) {
				case "date":
					return DataType.Date;
				case "datetime":
					return DataType.Date;
				case "float":
					return DataType.Double;
				case "float(63,0)":
					return DataType.Double;
				case "number(38,0)":
					return DataType.Integer;
				case "number(15,2)":
					return DataType.Money;
				case "numeric(15,2)":
					return DataType.Money;
				case "number(20,0)":
					return DataType.Long;
				case "bigint":
					return DataType.Integer;
				case "number":
					return DataType.Integer;
				case "int":
					return DataType.Integer;
				case "ntext":
					return DataType.Clob;
				case "nvarchar":
					return DataType.Clob;
				case "text":
					return DataType.Clob;
				case "varchar":
					return DataType.Clob;
				case "char":
					return DataType.Clob;
				case "nchar":
					return DataType.Clob;
				case "money":
					return DataType.Money;
				case "numeric":
					return DataType.Money;
				case "decimal":
					return DataType.Double;
				case "undefined":
					return DataType.Undefined;
				default:
					if (lowerCaseDataType.Contains("nclob") || lowerCaseDataType.Contains("clob") || lowerCaseDataType.Contains("varchar") || lowerCaseDataType.Contains("nvarchar") || lowerCaseDataType.Contains("text")) {
						return DataType.Clob;
					}

					if (lowerCaseDataType.Contains("nchar") || lowerCaseDataType.Contains("char")) {
						return DataType.Varchar;
					}

					if (lowerCaseDataType.Contains("number") || lowerCaseDataType.Contains("decimal")) {
						return DataType.Decimal;
					}
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// A join is needed for relations and for long text. Stock attributes count only when
		/// includeStockAttributes is true and their ID is in the rmobject or rmclass set.
		/// </summary>
		internal static bool IsAttributeJoinRequired(IAttribute attr, bool includeStockAttributes = true) {
			if (attr.Type == AttributeType.Relation || IsAttributeTypeLongAlphaNumericText(attr)) {
				return true;
			}

			if (includeStockAttributes && attr is IStockAttribute && IsStockAttributeJoinRequired(attr as IStockAttribute)) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Long text means Memo, AuditTrail or ActiveContent, or Alphanumeric with DataLen above
		/// 256 when the attribute is stock or its class is not external. Example: DataLen 300 on a
		/// non-external class counts, while DataLen 256 does not.
		/// </summary>
		internal static bool IsAttributeTypeLongAlphaNumericText(IAttribute attr) {
			if (attr.Type == AttributeType.Memo || attr.Type == AttributeType.AuditTrail || attr.Type == AttributeType.ActiveContent) {
				return true;
			}
			else if (attr.Type == AttributeType.Alphanumeric && attr.DataLen > 256 && (attr.IsStockAttribute || !attr.Class.IsExternal)) {
				return true;
			}

			return false;
		}

		internal static bool IsStockAttributeJoinRequired(IStockAttribute attr) {
			if (IsStockAttributeBelongsToRmObjectTable(attr) || IsStockAttributeBelongsToRmClassTable(attr)) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Membership test on a fixed set of four stock IDs; together with the three in
		/// IsStockAttributeBelongsToRmClassTable they make up the seven IDs checked by the string
		/// overload below.
		/// </summary>
		internal static bool IsStockAttributeBelongsToRmObjectTable(IStockAttribute attr) {
			if (attr.ID == 2 || attr.ID == 5 || attr.ID == 6 || attr.ID == 4) {
				return true;
			}
			return false;
		}

		internal static bool IsStockAttributeBelongsToRmClassTable(IStockAttribute attr) {
			if (attr.ID == 99 || attr.ID == 97 || attr.ID == 98) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Applies only to single-segment addresses: an address with a dot returns false, and text
		/// that does not parse as a long becomes 0, which is not in the set. Example: "97" returns
		/// true, while "97.3" and "abc" return false.
		/// </summary>
		internal static bool IsStockAttributeJoinRequired(string dataAddress) {
			if (!dataAddress.Contains('.')) {
				long dataAddressID = 0;
				long.TryParse(dataAddress, out dataAddressID);
				if (dataAddressID == 2 || dataAddressID == 5 || dataAddressID == 6 || dataAddressID == 99 || dataAddressID == 97 || dataAddressID == 98 || dataAddressID == 4) {
					return true;
				}
				else {
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Same lookup and flag test as IsAttributeRelatedToODBCExternalClass.
		/// </summary>
		internal static bool IsRelatedAttributeRelatedClassIsExternalODBCClass(IDataObjectHelper dataObjectHelper, string dataSourceName, IAttribute attr) {
			IClass MyClass = dataObjectHelper.ProviderAccess.ClassProvider.FromID(dataSourceName, attr.RelatedClassID);
			if (MyClass != null && MyClass.IsAnyFlagSet(ClassFlags.ODBCExternal))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Asks for conversion only for a non-empty value whose operator compares a single typed
		/// value; LIKE patterns, null tests and IN lists keep their text.
		/// </summary>
		internal static bool IsValueConversionAccordingToMeldanixDataTypesRequired(IFilterConstraint constraint) {
			if (StringUtils.IsNotNullOrEmpty(constraint.AttributeValue) && constraint.Operator != wvOperator.Like && constraint.Operator != wvOperator.NotLike && constraint.Operator != wvOperator.IsNull && constraint.Operator != wvOperator.IsNotNull && constraint.Operator != wvOperator.In && constraint.Operator != wvOperator.NotIn) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Converts the value to the CLR type of the last attribute's DBType using Convert, so
		/// parsing follows the current culture and a malformed value throws Convert's exception.
		/// Any other DBType, such as Long, throws NotImplementedException.
		/// </summary>
		internal static object ConvertValueToAppropirateMeldanixDataTypeValueFormats(IDottedAddress dottedAddress, object value) {
			switch (dottedAddress.GetLastAttribute(false).DBType) {
				case DataType.Integer:
					value = Convert.ToInt64(value);
					break;
				case DataType.Varchar:
				case DataType.Clob:
					value = Convert.ToString(value);
					break;
				case DataType.Date:
					value = Convert.ToDateTime(value);
					break;
				case DataType.Money:
				case DataType.Decimal:
					{
						string valueString = value.ToString();
						// For Money and Decimal a leading parenthesis is stripped, together with a
						// matching trailing one: (12.50) and (12.50 both convert to 12.50m.
						if (StringUtils.IsNotNullOrEmpty(valueString) && valueString[0] == '(') {
							if (valueString.LastOrDefault() == ')') {
								valueString = valueString.Substring(1, valueString.Length - 2);
							}
							else {
								valueString = valueString.Substring(1);
							}
							value = valueString;
						}

						value = Convert.ToDecimal(value);
						break;
					}
				case DataType.Double:
					value = Convert.ToDouble(value);
					break;
				default:
					throw new NotImplementedException("Where Clause value type not supported");
			}
			return value;
		}

		/// <summary>
		/// Builds a table definition with the root table's name and only the columns named by the
		/// dynamic classes, each once, in first-seen order; names the root table cannot resolve are
		/// skipped. For ODBC classes with a unique index or composite key, the _1 column is added
		/// when missing. The foreach casts every item to DynamicClass.
		/// </summary>
		internal static TableDefinition GetNonJoinedQueryTableDefinition(Table rootTable, IEnumerable<IDynamicClass> dynamicClassList) {
			List<ColumnDefinition> columnDefinitionList = new List<ColumnDefinition>();
			foreach (DynamicClass dynamicClass in dynamicClassList) {
				// Skips a name already in the list, so each column is added only once.
				if (columnDefinitionList.SingleOrDefault(x => x.ColumnName.Equals((string)dynamicClass.DatabaseColumn)) == null) {
					ColumnDefinition columnDef = rootTable.GetColumnDefinitionByName(dynamicClass.DatabaseColumn);
					if (columnDef != null)
						columnDefinitionList.Add(columnDef);
				}
			}

			if (rootTable.Class.IsAnyFlagSet(ClassFlags.ODBCExternal)) {
				if (rootTable.Class.IsUniqueIndexed || rootTable.Class.HasCompositeKey) {
					ColumnDefinition idColumnDef = rootTable.TableDefinition.Columns.SingleOrDefault(x => x.Alias == "_1");
					if (!columnDefinitionList.Contains(idColumnDef)) {
						columnDefinitionList.Add(idColumnDef);
					}
				}
			}

			return new TableDefinition(rootTable.TableDefinition.TableName, columnDefinitionList.ToArray());
		}

		/// <summary>
		/// Names the number of opening and closing scopes put around one clause, and
		/// buildDynamicWhereClause gives each name its counts; BothScope, for example, means one of
		/// each.
		/// </summary>
		internal enum DynamicScope {
			NoScope = 0,
			SingleStartingScope,
			DoubleStartingScope,
			SingleEndingScope,
			DoubleEndingScope,
			DoubleStartingAndSingleEnding,
			DoubleEndingAndSingleStarting,
			BothScope
		}
	}
}
