/*
 * Extension helpers for WorkView filter and query code. Some filter list items by view item ID.
 * Some merge lists keyed by ID without adding an ID twice. Others translate the wvOperator,
 * wvConnector and wvGrouping enums, either into the Meldanix.Data Operator and Connector types or
 * into the text forms used in SQL-style constraint strings and VSL queries. The methods share no
 * state and can be called in any order. The two FindByViewItem variants run the same private lazy
 * filter and differ only in the element type of the list they return.
 */
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Extensions
{
    public static class Extensions
    {
        /// <summary>
        /// Adds only items whose ID is not already found in existingList, and adds them in the
        /// order of itemsToAdd. Each item is checked just before it may be added, so a later item
        /// in itemsToAdd is tested against a list that already holds the earlier ones. For example,
        /// if the list holds ID 5 and itemsToAdd holds IDs 5 and 7, only 7 is added.
        /// </summary>
        public static void AddNewOnlyRange<T>(this CoreObjectList<T> existingList, IEnumerable<T> itemsToAdd)
            where T : class, ICoreObjectIndexedById
        {
            foreach (var item in itemsToAdd)
            {
                if (existingList.Find(item.ID) == null)
                {
                    existingList.Add(item);
                }
            }
        }

        /// <summary>
        /// Collects every action whose ViewItemID equals viewItemID into a new list, keeping the
        /// input order; if nothing matches, the list is empty rather than null.
        /// </summary>
        public static ICoreObjectList<IV2ViewItemFilterAction> FindByViewItemID(this IEnumerable<IV2ViewItemFilterAction> actions, long viewItemID)
        {
            var castedAction = new CoreObjectList<IV2ViewItemFilterAction>();
            foreach (var action in actions)
            {
                if (action.ViewItemID.Equals(viewItemID))
                {
                    castedAction.Add(action);
                }
            }
            return castedAction;
        }

        /// <summary>
        /// Builds a list of the matching filter columns, keeping their V2 type.
        /// </summary>
        public static CoreObjectList<IV2ViewItemFilterColumn> FindByViewItem(this IEnumerable<IV2ViewItemFilterColumn> items, long viewItemID)
        {
            return new CoreObjectList<IV2ViewItemFilterColumn>(items.findByViewItem(viewItemID));
        }

        /// <summary>
        /// Returns the same matches as FindByViewItem, but Enumerable.Cast re-types each one as
        /// IViewItemFilterColumn so the result can be a list of the base interface.
        /// </summary>
        public static CoreObjectList<IViewItemFilterColumn> FindByViewItem_BaseType(this IEnumerable<IV2ViewItemFilterColumn> items, long viewItemID)
        {
            return new CoreObjectList<IViewItemFilterColumn>(System.Linq.Enumerable.Cast<IViewItemFilterColumn>(items.findByViewItem(viewItemID)));
        }

        /// <summary>
        /// A deferred iterator: it tests nothing until the returned sequence is enumerated, and it
        /// yields matches in input order. It reads ViewItemID through the IViewItemFilterColumn
        /// view of each item, which both public FindByViewItem variants rely on.
        /// </summary>
        private static IEnumerable<IV2ViewItemFilterColumn> findByViewItem(this IEnumerable<IV2ViewItemFilterColumn> items, long viewItemID)
        {
            foreach (IV2ViewItemFilterColumn item in items)
            {
                if (((IViewItemFilterColumn)item).ViewItemID.Equals(viewItemID))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Maps each listed wvOperator to the Operator of the same meaning; NotEqual becomes
        /// NotEquals, and the OrEquals forms gain their suffix.
        /// </summary>
        public static Operator ToMeldanixDataOperator(this wvOperator wvOperator)
        {
            switch (wvOperator)
            {
                case wvOperator.Equals:
                    return Operator.Equals;
                case wvOperator.NotEqual:
                    return Operator.NotEquals;
                case wvOperator.GreaterThan:
                    return Operator.GreaterThan;
                case wvOperator.GreaterThanEqual:
                    return Operator.GreaterThanOrEquals;
                case wvOperator.LessThan:
                    return Operator.LessThan;
                case wvOperator.LessThanEqual:
                    return Operator.LessThanOrEquals;
                case wvOperator.Null:
                    return Operator.Null;
                case wvOperator.Between:
                    return Operator.Between;
                case wvOperator.NotBetween:
                    return Operator.NotBetween;
                case wvOperator.IN:
                    return Operator.IN;
                case wvOperator.NotBetweenDates:
                    return Operator.NotBetweenDates;
                // Any operator not listed falls through to Operator.Null instead of throwing,
                // unlike the string conversions below.
                default:
                    return Operator.Null;
            }
        }

        /// <summary>
        /// Only the And and Or connectors have a counterpart; every other value becomes
        /// Connector.Undefined.
        /// </summary>
        public static Connector ToMeldanixDataConnector(this wvConnector wvConnector)
        {
            switch (wvConnector)
            {
                case wvConnector.AndConnector:
                    return Connector.And;
                case wvConnector.OrConnector:
                    return Connector.Or;
                default:
                    return Connector.Undefined;
            }
        }

        /// <summary>
        /// The operator as the constraint text gives it, the texts of
        /// WorkViewUtility.OperatorToString ("=", "LIKE", "IS NULL", ...), which
        /// WorkViewUtility.StringOperatorToWvOperator reads back; a soundex match is written as "="
        /// as there. An operator with no such text throws, as there.
        /// </summary>
        public static string ToSQLString(this wvOperator wvOperator)
        {
            switch (wvOperator)
            {
                case wvOperator.Equal:
                case wvOperator.Soundex:
                    return "=";
                case wvOperator.LessThan:
                    return "<";
                case wvOperator.GreaterThan:
                    return ">";
                case wvOperator.LessThanEqual:
                    return "<=";
                case wvOperator.GreaterThanEqual:
                    return ">=";
                case wvOperator.NotEqual:
                    return "<>";
                case wvOperator.Like:
                    return "LIKE";
                case wvOperator.NotLike:
                    return "NOT LIKE";
                case wvOperator.Null:
                    return "IS NULL";
                case wvOperator.NotNull:
                    return "IS NOT NULL";
                case wvOperator.In:
                    return "IN";
                case wvOperator.NotIn:
                    return "NOT IN";
                default:
                    throw new System.Exception("Invalid operator.");
            }
        }

        /// <summary>
        /// The operator as a Perceptive Content VSL query writes it: the comparison signs, and the
        /// word forms "like", "notLike", "in" and "notIn" (as the date ranges there are written).
        /// An operator VSL has no form for throws.
        /// </summary>
        public static string ToVSLString(this wvOperator wvOperator)
        {
            switch (wvOperator)
            {
                case wvOperator.Equal:
                    return "=";
                case wvOperator.NotEqual:
                    return "<>";
                case wvOperator.LessThan:
                    return "<";
                case wvOperator.GreaterThan:
                    return ">";
                case wvOperator.LessThanEqual:
                    return "<=";
                case wvOperator.GreaterThanEqual:
                    return ">=";
                case wvOperator.Like:
                    return "like";
                case wvOperator.NotLike:
                    return "notLike";
                case wvOperator.In:
                    return "in";
                case wvOperator.NotIn:
                    return "notIn";
                default:
                    throw new System.Exception("Invalid operator.");
            }
        }

        /// <summary>
        /// "AND" or "OR", the form WorkViewUtility.StringConnectorToWvConnector reads back; any
        /// other connector reads as AND there, so it is written as AND.
        /// </summary>
        public static string ToSQLString(this wvConnector wvConnector)
        {
            return wvConnector == wvConnector.OrConnector ? "OR" : "AND";
        }

        /// <summary>
        /// The parentheses of a grouping, "(", ")" or "()", the form
        /// WorkViewUtility.StringGroupingToWvGrouping reads back; no grouping is an empty string.
        /// </summary>
        public static string ToSQLString(this wvGrouping wvGrouping)
        {
            switch (wvGrouping)
            {
                case wvGrouping.Begin:
                    return "(";
                case wvGrouping.End:
                    return ")";
                case wvGrouping.BeginEnd:
                    return "()";
                default:
                    return string.Empty;
            }
        }
    }
}
