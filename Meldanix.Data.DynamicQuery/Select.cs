/*
 * Static factories that start a dynamic SELECT: from a data object type, projecting every column
 * of its table definition under an optional alias; from an inline view query, which needs an
 * alias; or from an explicit column list. The nested Distinct class repeats each factory with
 * isDistinct set to true. A Select instance only wraps a SelectBuilder, which DynamicQuery reads
 * when it compiles and then extends with joins, wheres, unions and ordering.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using System;
using System.Linq;
using Meldanix.Data.Utils;
using System.Collections.Generic;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Data.DynamicQuery
{
	public sealed class Select
	{
		internal SelectBuilder SelectBuilder { get; set; }

		internal Select(SelectBuilder selectBuilder)
		{
			SelectBuilder = selectBuilder;
		}		

		public static IEndSelect From<T>(string alias = null) where T : DataObject, new()
		{
			// A throwaway instance is created only so its table definition can be looked up; the
			// alias is passed on as given, including null.
			return From(new T(), alias: alias);
		}

		/// <summary>
		/// Projects every column of the table definition under the given alias. A type with an
		/// empty definition is rejected before anything is built.
		/// </summary>
		public static IEndSelect From(DataObject dataObject, string alias = null)
		{
			Guard.VerifyArgumentNotNull(dataObject);
		    var tableDef = TableDefinitionManager.GetTableDefinition(dataObject);
			if (tableDef == TableDefinition.Empty)
			{
				throw new ArgumentException(StringFormatter.Invariant("DataObject of type '{0}' does not have a valid TableDefinition", new object[] { dataObject.GetType().Name }));
			}

		    // The definition's columns are built in definition order and then passed with the
		    // alias to DatabaseColumn.Create, whose result becomes the projection handed to
		    // DynamicSelectAPI.
		    var defaultColumns = (from c in tableDef.Columns 
                               select DatabaseColumn.Create(c.ColumnName, tableDef)).ToArray();

            var columns = DatabaseColumn.Create(alias, defaultColumns);

			return new DynamicSelectAPI(columns, isDistinct: false)
						.From(dataObject, alias);
		}

        public static IEndSelect From(IQuery inlineView, string tableAlias)
        {
            Guard.VerifyArgumentNotNull(inlineView);
            // Unlike the DataObject overloads, where the alias is optional, an inline view must
            // have a non-empty alias.
            Guard.StringIsNotNullOrEmpty(tableAlias, nameof(tableAlias));

            // No column list is given here; From is called on its own and the DynamicSelectAPI
            // itself is returned as the IEndSelect.
            var dynamicSelect = new DynamicSelectAPI(isDistinct: false);
            dynamicSelect.From(inlineView, tableAlias);
            return dynamicSelect;
        }

        /// <summary>
        /// AllColumns entries are flattened into their member columns. An empty projection throws
        /// only after expansion.
        /// </summary>
        public static IDynamicSpecificColumns Columns(params DatabaseColumn[] columns)
		{
			Guard.VerifyArgumentNotNull(columns);
			var tmpCols = new List<DatabaseColumn>();
			// For example, an AllColumns holding A and B followed by column x gives the projection
			// A, B, x.
			foreach (var col in columns)
			{
				var allCols = col as AllColumns;
				if (allCols != null)
				{
					tmpCols.AddRange(allCols);
				}
				else
				{
					tmpCols.Add(col);	
				}				
			}

			// An AllColumns that expands to nothing and is passed alone also ends up here.
			if (!tmpCols.Any())
			{
				throw new ArgumentException("At least one column must be projected");
			}

			return new DynamicSelectAPI(tmpCols, isDistinct: false);
		}

		/// <summary>
		/// Represents the SQL distinct construct.  When selecting from this object,
		/// duplicate return values will be filtered out.
		/// </summary>
		public static class Distinct
		{
			public static IEndSelect From<T>(string alias = null) where T : DataObject, new()
			{
				// Inside Distinct, this call resolves to Distinct.From, so the distinct flag is
				// kept rather than falling back to the outer non-distinct factory.
				return From(new T(), alias: alias);
			}

			public static IEndSelect From(DataObject dataObject, string alias = null)
			{
				Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
                var tableDefinition = TableDefinitionManager.GetTableDefinition(dataObject);
				if (tableDefinition == TableDefinition.Empty)
				{
					throw new ArgumentException(StringFormatter.Invariant("DataObject of type '{0}' does not have a valid TableDefinition", new object[] { dataObject.GetType().Name }));
				}

			    var defaultColumns = (from c in tableDefinition.Columns 
                                      select DatabaseColumn.Create(c.ColumnName, tableDefinition)).ToArray();

                var columns = DatabaseColumn.Create(alias, defaultColumns);

				return new DynamicSelectAPI(columns, isDistinct: true)
							.From(dataObject, alias);
			}

			public static IEndSelect From(IQuery inlineView, string tableAlias)
			{
				Guard.VerifyArgumentNotNull(inlineView);
				Guard.StringIsNotNullOrEmpty(tableAlias, nameof(tableAlias));

				var dynamicSelectAPI = new DynamicSelectAPI(isDistinct: true);
				dynamicSelectAPI.From(inlineView, tableAlias);
				return dynamicSelectAPI;
			}

			public static IDynamicSpecificColumns Columns(params DatabaseColumn[] columns)
			{
				Guard.VerifyArgumentNotNull(columns);

				var lcolumns = new List<DatabaseColumn>();
				foreach (var col in columns)
				{
					var allCols = col as AllColumns;
					if (allCols != null)
					{
						// As in the non-distinct Columns, the expanded columns keep their own table
						// alias.
						lcolumns.AddRange(allCols);
					}
					else
					{
						lcolumns.Add(col);
					}
				}

				if (!lcolumns.Any())
				{
					throw new ArgumentException("At least one column must be projected");
				}

				return new DynamicSelectAPI(lcolumns, isDistinct: true);
			}
		}
	}
}
