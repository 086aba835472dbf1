using Meldanix.Data.DataProvider.QueryBuilder;
using System;
using System.Collections.Generic;

namespace Meldanix.Data.StaticQuery
{
    /// <summary>
    /// Used to create SELECT queries.
    /// </summary>
    public static class Select
    {
        /// <summary>
        /// Sets the columns that will be returned by the query.
        /// </summary>
        /// <param name="columns">
        /// Columns to select.
        /// Pass <see cref="Columns"/> to specify all columns (e.g. <see cref="DataTableColumns.All"/>).  
        /// </param>
        /// <returns>Returns an interface to compose a basic extended select query.</returns>
        public static ISpecificColumns Columns(params DatabaseColumn[] columns)
        {
            // A params array can still be null when a caller passes null explicitly.
            Guard.VerifyArgumentNotNull(columns);
            List<DatabaseColumn> cols = new List<DatabaseColumn>();
            foreach(var column in columns)
            {
                // An all-columns marker is expanded into its individual columns, so the builder
                // only ever receives concrete columns.
                if(column is AllColumns allColumns)
                {
                    cols.AddRange(allColumns);
                }
                else
                {
                    cols.Add(column);
                }
            }
            // Column order is kept as given, with expanded columns taking the place of their
            // marker.
            return SelectAPI.Create(cols, false);
        }

        /// <summary>
        /// Sets the table name for the query based on the specified type
        /// </summary>
        /// <typeparam name="T">New DataObject that refers to the table. Automatically uses the correct table for the DoType</typeparam>
        /// <param name="tableAlias">Optional table alias</param>
        /// <returns>Returns an interface to compose SELECT query with.</returns>
        public static IJoinType From<T>(string tableAlias = null) where T : DataObject, new()
        {
            // A fresh instance is created only to supply the table mapping for the type.
            return SelectAPI.Create(new T(), tableAlias, false);
        }

        /// <summary>
        /// Sets the table name for the query based on the specified DataObject
        /// </summary>
        /// <param name="dataObject">DataObject that refers to the table</param>
        /// <param name="tableAlias">Optional table alias</param>
        /// <returns>Returns an interface to compose SELECT query with.</returns>
        public static IJoinType From(DataObject dataObject, string tableAlias = null)
        {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            return SelectAPI.Create(dataObject, tableAlias, false);
        }

        /// <summary>
        /// Sets the inline view for the query.
        /// The results of this inline view become a view of the underlying, joining/inlining query.
        /// </summary>
        /// <param name="inlineViewQuery">Query to use as inline view</param>
        /// <param name="tableAlias">Alias for the inline view</param>
        /// <returns>Returns an interface to compose SELECT query with.</returns>
        public static IJoinType From(IQuery inlineViewQuery, string tableAlias)
        {
            // An inline view needs an alias so the outer query can refer to its columns.
            Guard.VerifyArgumentNotNull(inlineViewQuery);
            Guard.StringIsNotNullOrEmpty(tableAlias, nameof(tableAlias));
            // Only a SelectAPI exposes the SelectBuilder that the inline view is built from; any
            // other IQuery falls through to the exception.
            SelectAPI selectAPI = inlineViewQuery as SelectAPI;

            if (selectAPI != null)
            {
                InlineViewBuilder builder = new InlineViewBuilder();
                builder.SetAlias(tableAlias);
                // The builder holds the inner query's builder and does not copy it.
                builder.SetQuery(selectAPI.SelectBuilder);

                return SelectAPI.Create(builder, false);
            }
            const string error = "A SelectAPI must be used as an inline view.";
            throw new InvalidOperationException(error);
        }

        /// <summary>
        /// Used to create SELECT DISTINCT queries.
        /// </summary>
        public static class Distinct 
        {
            /// <summary>
            /// Sets the table name for the query based on the specified DataObject
            /// </summary>
            /// <param name="dataObject">DataObject that refers to the table</param>
            /// <param name="tableAlias">Optional table alias</param>
            /// <returns>Returns an interface to compose SELECT DISTINCT query with.</returns>
            public static IJoinType From(DataObject dataObject, string tableAlias = null)
            {
                Guard.VerifyArgumentNotNull(dataObject);
                return SelectAPI.Create(dataObject, tableAlias, true);
            }

            /// <summary>
            /// Sets the columns that will be returned by the query.
            /// </summary>
            /// <param name="columns">
            /// Columns to select.
            /// Pass <see cref="Columns"/> to specify all columns (e.g. <see cref="DataTableColumns.All"/>).  
            /// </param>
            /// <returns>Returns an interface to compose a basic extended select query.</returns>
            public static ISpecificColumns Columns(params DatabaseColumn[] columns)
            {
                // Same expansion as the non-distinct Columns, differing only in the distinct flag
                // passed at the end.
                Guard.VerifyArgumentNotNull(columns);
                List<DatabaseColumn> cols = new List<DatabaseColumn>();
                foreach (var column in columns)
                {
                    if (column is AllColumns allColumns)
                    {
                        cols.AddRange(allColumns);
                    }
                    else
                    {
                        cols.Add(column);
                    }
                }
                return SelectAPI.Create(cols, true);
            }

            /// <summary>
            /// Sets the table name for the query based on the specified type
            /// </summary>
            /// <typeparam name="T">New DataObject that refers to the table. Automatically uses the correct table for the DoType</typeparam>
            /// <param name="tableAlias">Optional table alias</param>
            /// <returns>Returns an interface to compose SELECT DISTINCT query with.</returns>
            public static IJoinType From<T>(string tableAlias = null) where T : DataObject, new()
            {
                return SelectAPI.Create(new T(), tableAlias, true);
            }

            /// <summary>
            /// Sets the inline view for the query.
            /// The results of this inline view become a view of the underlying, joining/inlining query.
            /// </summary>
            /// <param name="inlineView">Query to use as inline view</param>
            /// <param name="tableAlias">Alias for the inline view</param>
            /// <returns>Returns an interface to compose SELECT DISTINCT query with.</returns>
            public static IJoinType From(IQuery inlineView, string tableAlias) 
            {
                // Unlike the non-distinct overload, neither argument is checked here, so a null
                // query reaches the exception below and a null alias is passed to the builder.
                SelectAPI selectAPI = inlineView as SelectAPI;

                if (selectAPI != null)
                {
                    InlineViewBuilder builder = new InlineViewBuilder();
                    builder.SetAlias(tableAlias);
                    builder.SetQuery(selectAPI.SelectBuilder);

                    return SelectAPI.Create(builder, true);
                }
                const string error = "A SelectAPI must be used as an inline view.";
                throw new InvalidOperationException(error);
            }
        }
    }
}
