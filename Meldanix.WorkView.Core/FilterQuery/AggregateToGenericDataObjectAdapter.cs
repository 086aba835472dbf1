using Meldanix.Data;
using Meldanix.Data.StaticQuery;

using Meldanix.WorkView.Core.FilterQuery.DynamicQuery;

using Meldanix.WorkView.FilterQuery.DynamicQuery;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.Core.FilterQuery
{
	// Responsible for taking AggregateDataObjects and converting them into
	// a list of Dictionaries where the key is the DBColumn or Alias and the 
	// value is the database value for that key
	public class AggregateToGenericDataObjectAdapter : IAggregateToGenericDataObjectAdapter
	{
		// Takes the list of AggregateDataObject and Dynamic Filter Data and 
		// converts it into a list of Dictionary<string, object>
		public IList<System.Collections.Generic.Dictionary<string, object>> AggregateToGenericDataObjectList(IDataObjectHelper dataObjectHelper, IEnumerable<AggregateDataObject> agdoList, IDynamicQueryBase wvDynamicQuery)
		{
			// Produces one dictionary per input row. The rows themselves are read through each
			// column's table DynamicColumnValues by index, not from the AggregateDataObject items.
			IList<Dictionary<string, object>> genericDataList = new List<Dictionary<string, object>>();
			TableDefinition tableDef = InitTableDefinition(dataObjectHelper, wvDynamicQuery);
            // Only the count of agdoList is used, so it must match the number of rows in
            // DynamicColumnValues or indexing fails.
            int maxRows = agdoList.Count();

            for (int row = 0; row < maxRows; row++)
            {
                    genericDataList.Add(AggregateToGenericDataObject(wvDynamicQuery, tableDef, row));
            }

			return genericDataList;
		}

		// Takes a single AggregateDataObject and Dynamic Filter Data and 
		// converts it into a Dictionary<string, object>
		public Dictionary<string, object> AggregateToGenericDataObject(IDynamicQueryBase wvDynamicQuery, TableDefinition tableDef, int rowNum )
		{
			Dictionary<string, object> genericData = new Dictionary<string, object>();
			foreach (FilterColumn col in wvDynamicQuery.DynamicSelectList)
			{
                Dictionary<string, ColumnValue> columnValues = col.ColumnAlias.Table.DynamicColumnValues[rowNum];
                ColumnValue colValue = null;

                // A column that is not found under its database column name is retried under its
                // complex alias. A key that exists but holds null maps to null.
                if( !columnValues.TryGetValue( col.DatabaseColumn, out colValue ) )
                {
                    genericData[col.Alias] = checkForComplexAlias(columnValues, col);
                }
                else
                {
                    if( colValue != null)
                    {
                        genericData[col.Alias] = colValue.Value;
                    }
                    else
                    {
                        genericData[col.Alias] = null;
                    }
                }
                
			}
			return genericData;
		}

        private object checkForComplexAlias(Dictionary<string, ColumnValue> columnValues, FilterColumn col )
        {
            ColumnValue colValue = null;
            // The complex alias key is TableAlias + "_" + column, upper-cased with the invariant
            // culture. For example, "t1" and "name" give "T1_NAME".
            string checkAlias = (col.ColumnAlias.TableAlias + "_" + (string)col.DatabaseColumn).ToUpperInvariant();
            if( columnValues.TryGetValue(checkAlias, out colValue) && colValue != null )
            {
                return colValue.Value;
            }
            return null;
        }

		// Takes a dynamic query filter and generates a table definition
		// to be used by AggregateDataObject
		public TableDefinition InitTableDefinition(IDataObjectHelper dataObjectHelper, IDynamicQueryBase wvDynamicQuery )
		{
			List<FilterColumn> filterColumnList = new List<FilterColumn>();

			// add anything in select clause with no aggregate or group by clause:
			// just show as value
			foreach( FilterColumn col in wvDynamicQuery.DynamicSelectList )
			{
				filterColumnList.Add(col);
			}

			return initTableDefinition(dataObjectHelper, wvDynamicQuery.Class, filterColumnList );
		}

		private static TableDefinition initTableDefinition(IDataObjectHelper dataObjectHelper, IClass wvClass, List<FilterColumn> filterColumnList)
		{
			List<ColumnDefinition> columnDefList = new List<ColumnDefinition>();

			string tableName;
			// External classes use their own table name. All others use "rmobjectinstance"
			// followed by the class ID, as in "rmobjectinstance5".
			if (wvClass.IsAnyFlagSet(ClassFlags.ISEXTERNAL))
			{
				tableName = wvClass.ExtTableName;
			}
			else
			{
				tableName = "rmobjectinstance" + wvClass.ID;
			}

            ICoreObjectList<IAttribute> attributes = wvClass.Attributes;

			foreach (FilterColumn filterCol in filterColumnList)
			{
                // Type and length come from the last attribute in a dotted address, so a relation
                // path takes the type of its final field.
                var lastAttribute = WorkViewUtility.GetLastAttributeFromDottedAddress(dataObjectHelper.ProviderAccess, wvClass.DataSourceName, filterCol.DataAddress);
                string colAlias = DynamicQueryUtility.GetColumnAliasName(dataObjectHelper, wvClass.DataSourceName, filterCol.DataAddress );
				ColumnDefinition colDef = new ColumnDefinition(
                    colAlias,
                    lastAttribute.DBType,
                    lastAttribute.DataLen,
                    colAlias);

				// column aliases should be unique
				// check if duplicated
				ColumnDefinition checkColDef = columnDefList.FirstOrDefault(x => StringUtils.EqualsCurrentCultureIgnoreCase(x.ColumnName, colDef.ColumnName));
				if (checkColDef == null)
					columnDefList.Add(colDef);
			}
			return new TableDefinition(tableName, columnDefList.ToArray());
		}
	}
}
