/*
 * Lists custom queries as elements: one query by ID, every query, or a filtered subset for the
 * "htmlCustomQueries" and "workflowFilters" contexts. The ID overload looks a query up only for
 * the "customquery" context. For other contexts it passes a null query, and the object overload
 * fetches the full query set itself through CustomQuery.GetCustomQueries with the all-queries
 * callback. Both filtered contexts apply the same rule. Queries of type DocumentList,
 * DocumentResults or TabWorkSearch are always kept. Other queries are kept only when properties
 * asks for workflow standard queries and the query is flagged WorkflowFilterOnly.
 */
using Meldanix.Data.Legacy;
using Meldanix.Public;
using FenteLor;
using Meldanix.Types;
using Meldanix.Common.Core;

namespace Meldanix.Core.Compatibility
{
    internal class CustomQueryElementProvider : ElementProvider
    {
        #region Constants

        private static string[] _collections = new string[] { "customQuery" };
        /// <summary>
        /// Includes the empty string alongside the none constant, so callers that pass no context
        /// type are served by the all-queries branch.
        /// </summary>
        private static string[] _contexts = new string[] { "", "customQuery", GlobalConstants.ContextNone, "htmlCustomQueries", "workflowFilters" };

        #endregion // Constants

        #region Protected Methods

        internal override string[] CollectionTypes
        {
            get
            {
                return _collections;
            }
        }

        internal override string[] ContextTypes
        {
            get
            {
                return _contexts;
            }
        }

        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties)
        {
            switch (contextType.ToLowerInvariant())
            {
                case "customquery":
                    CustomQuery customQuery = CustomQuery.GetCustomQueries(session, CustomQuery.AllCustomQueriesCallbackDelegate).Find(contextID);
                    // An ID that finds no query returns an empty list at once. On this path, the
                    // object overload's customquery branch only receives a query that was actually
                    // found here.
                    if (customQuery == null)
                    {
                        return MakeList<TelementList>(session, "CustomQuery");
                    }
                    else
                    {
                        return GetElements<Telement, TelementList>(session, contextType, customQuery, properties);
                    }

                case "none":
                case "":
                    // The object overload ignores the context for this case and the next two and
                    // loads the queries itself.
                    return GetElements<Telement, TelementList>(session, contextType, (CustomQuery)null, properties);

                case "htmlcustomqueries":
                    return GetElements<Telement, TelementList>(session, contextType, (CustomQuery)null, properties);

                case "workflowfilters":
                    return GetElements<Telement, TelementList>(session, contextType, (CustomQuery)null, properties);
            }

            // Any other context type returns an empty "CustomQuery" list.
            return MakeList<TelementList>(session, "CustomQuery");
        }

        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties)
        {
            // The list is created up front, so every branch, including no match, returns an
            // initialized list named "CustomQuery".
            var list = ElementProvider.MakeList<TelementList>(session, "CustomQuery");

            switch (contextType.ToLowerInvariant())
            {
                case "customquery":
                    {
                        // This is a direct cast, so a context of another type throws
                        // InvalidCastException here.
                        CustomQuery customQuery = (CustomQuery)context;
                        ElementProviderUtility<Telement, TelementList>.CreateElement(session, customQuery, list);
                    }
                    break;

                case "none":
                case "":
                    {
                        // GetCustomQueries is called on each request; nothing is cached in this
                        // provider.
                        foreach (CustomQuery customQuery in CustomQuery.GetCustomQueries(session, CustomQuery.AllCustomQueriesCallbackDelegate))
                        {
                            ElementProviderUtility<Telement, TelementList>.CreateElement(session, customQuery, list);
                        }
                    }
                    break;

                case "htmlcustomqueries":
                    {
                        foreach (CustomQuery customQuery in CustomQuery.GetCustomQueries(session, CustomQuery.AllCustomQueriesCallbackDelegate))
                        {
                            CustomQueryType type = customQuery.Type;

                            // A DocumentList query is added whatever properties holds. Any other
                            // type is added only if properties is non-null,
                            // IncludeWorkflowStandardQueries is true and WorkflowFilterOnly is
                            // set.
                            if (type == CustomQueryType.DocumentList || type == CustomQueryType.DocumentResults || type == CustomQueryType.TabWorkSearch)
                            {
                                // These query types are supported in html forms
                                ElementProviderUtility<Telement, TelementList>.CreateElement(session, customQuery, list);
                            }
                            else if (properties != null && properties.IncludeWorkflowStandardQueries)
                            {
                                if (customQuery.WorkflowFilterOnly)
                                {
                                    // This custom query is a special WF filter and should be included
                                    ElementProviderUtility<Telement, TelementList>.CreateElement(session, customQuery, list);
                                }
                            }
                        }
                    }
                    break;

                case "workflowfilters":
                    {
                        // This branch uses the same query load and filter as the htmlcustomqueries
                        // branch, so the two contexts produce identical lists for the same
                        // properties.
                        foreach (CustomQuery customQuery in CustomQuery.GetCustomQueries(session, CustomQuery.AllCustomQueriesCallbackDelegate))
                        {
                            CustomQueryType type = customQuery.Type;

                            if (type == CustomQueryType.DocumentList || type == CustomQueryType.DocumentResults || type == CustomQueryType.TabWorkSearch)
                            {
                                // These query types are supported in html forms
                                ElementProviderUtility<Telement, TelementList>.CreateElement(session, customQuery, list);
                            }
                            else if (properties != null && properties.IncludeWorkflowStandardQueries)
                            {
                                if (customQuery.WorkflowFilterOnly)
                                {
                                    // This custom query is a special WF filter and should be included
                                    ElementProviderUtility<Telement, TelementList>.CreateElement(session, customQuery, list);
                                }
                            }
                        }
                    }
                    break;
            }

            // Any other context type falls through with the empty list.
            return list;
        }

        #endregion // Protected Methods
    }
}
