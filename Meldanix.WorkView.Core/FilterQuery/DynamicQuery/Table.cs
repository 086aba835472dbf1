using System;
using System.Collections.Generic;
using System.Linq;
using System.CodeDom;

using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Core.Providers;

using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Types;
using FenteLor;

using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core;

namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
    internal abstract class Table : DynamicDataObject
    {
        /// <summary>
        /// The class that this DynamicDataObject object is linked to 
        /// </summary>
        protected IClass _class;

        /// <summary>
        /// The column that is involved in a JOIN condition, that is on the Left of the '=' operator
        /// </summary>
        protected DatabaseColumn _leftConditionColumn;

        /// <summary>
        /// The next DynamicDataObject connected to this instance of a DynamicDataObject, this will forcibly be a joined table
        /// </summary>
        protected Table _nextDynamicInstanceTable;

        /// <summary>
        /// The defintion of a table and its associated columns
        /// </summary>
        protected TableDefinition _tabledefinition;

        private DatabaseColumn _countFnName =  null!;

        private DatabaseColumn[] _databaseColumns = null!;

        /// <summary>
        /// List of columns with value such as ObjectID, System Key, Short Alpha and etc needed for a aggregate query (Distinct, GroupBy or Aggregate functions such as SUM, COUNT and etc)
        /// </summary>
        private HashSet<DatabaseColumn> _selectColummns = new HashSet<DatabaseColumn>(DatabaseColumn.Comparer);

        private readonly IAttributeProvider _attributeProvider;
        private readonly IDataObjectHelper _dataObjectHelper;
        private List<DatabaseColumn>? _columnsInSelectList;

        #region Public Properties
        public IClass Class
        {
            get
            {
                return _class;
            }
        }
        internal DynamicQueryBase QueryInstance
        {
            get; private set;
        }

        /// <summary>
        /// Return all of the columns that belong to a table as database columns.  
        /// </summary>
        public DatabaseColumn[] Columns
        {
            get
            {
                if (_databaseColumns == null)
                {
                    List<DatabaseColumn> columns = new List<DatabaseColumn>();
                    foreach (ColumnDefinition col in _tabledefinition.Columns)
                    {
                        columns.Add(DatabaseColumn.Create(col.ColumnName, _tabledefinition));
                    }
                    _databaseColumns = columns.ToArray();
                }
                return _databaseColumns;
            }
        }

        /// <summary>
        /// The count function column used when the query is executed for a count.  
        /// </summary>
        public DatabaseColumn CountFnName
        {
            get
            {
                if (_countFnName == null && SelectColumns.Count > 0)
                {
                    _countFnName = SelectColumns.First().SQLCountOf();
                }
                return _countFnName;
            }
            set
            {
                _countFnName = value;
            }
        }

        public override TableDefinition TableDefinition
        {
            get { return _tabledefinition; }
        }

        /// <summary>
        /// Returns the columns in the select list for the query 
        /// </summary>
        public HashSet<DatabaseColumn> SelectColumns
        {
            get
            {
                return _selectColummns;
            }
        }

        /// <summary>
        /// The column (table & ColumnDefinition) of the table that is on the left side of a JOIN condition 
        /// </summary>
        public DatabaseColumn LeftJoinConditionColumn
        {
            get
            {
                return _leftConditionColumn;
            }
            set
            {
                _leftConditionColumn = value;
            }
        }

        /// <summary>
        /// List of columns values with value such as ObjectID, System Key, Short Alpha and etc needed for a aggregate query (Distinct, GroupBy or Aggregate functions such as SUM, COUNT and etc)         
        /// </summary>
        public List<Dictionary<string, ColumnValue>> DynamicColumnValues
        {
            get
            {
                return _columnValues;
            }
        }
        private List<Dictionary<string, ColumnValue>> _columnValues = new List<Dictionary<string, ColumnValue>>();

        /// <summary>
        /// The column that represents the rmobjectID for a given table. This will be used as the right column involved in a JOIN condition
        /// </summary>
        public DatabaseColumn RightJoinConditionColumn
        {
            get
            {
                if (_tabledefinition.TableName.Equals(rmmemo.TableName))
                {
                    return Columns.FirstOrDefault(x => x.Equals(rmmemo.Columns.MEMOID));
                }
                else if (_tabledefinition.TableName.Equals(rmtext.TableName))
                {
                    return Columns.FirstOrDefault(x => x.Equals(rmtext.Columns.TEXTID));
                }
                else if (_tabledefinition.TableName.Equals(rmformatlesstext.TableName))
                {
                    return Columns.FirstOrDefault(x => x.Equals(rmformatlesstext.Columns.MEMOID));
                }
                else if (_tabledefinition.TableName.Equals(rmformattedtext.TableName))
                {
                    return Columns.FirstOrDefault(x => x.Equals(rmformattedtext.Columns.MEMOID));
                }
                else if (_tabledefinition.TableName.Equals(rmencryptedalpha.TableName))
                {
                    return Columns.FirstOrDefault(x => x.Equals(rmencryptedalpha.Columns.MEMOID));
                }
                else if (_tabledefinition.TableName.Equals(rmclass.TableName))
                {
                    return Columns.FirstOrDefault(x => x.Equals(rmclass.Columns.CLASSID));
                }
                return Columns.FirstOrDefault(c => c.ToString().Equals(rmobject.Columns.OBJECTID.ToString()));
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor for a DynamicDataObject 
        /// </summary>
        /// <param name="cls">Class from based on which this table is defined</param>
        public Table(IClass cls, DynamicQueryBase queryInstance, IDataObjectHelper dataObjectHelper)

        {
            _class = cls;
            this.QueryInstance = queryInstance;
            _dataObjectHelper = dataObjectHelper;
            _attributeProvider = dataObjectHelper.ProviderAccess.AttributeProvider;
        }

        public Table() { }
        #endregion
        #region Public Methods
        /// <summary>
        /// Logic to retrieve the rows for a dynamic table based on its definition and the column values required.
        /// </summary>
        public override void Load(IDataObjectLoader loader)
        {
            string tableName = _tabledefinition.TableName;
            object value = null!;
            Dictionary<string, ColumnValue> columnValues = new Dictionary<string, ColumnValue>();
            if (QueryInstance != null && QueryInstance.ForCount)
            {
                value = loader.GetValue(CountFnName);
            }

            if (value != null)
            {
                columnValues.Add(CountFnName, new ColumnValue(tableName, CountFnName, Convert.ToInt64(value)));
            }
            else
            {                
                if (_columnsInSelectList == null)
                {
                    _columnsInSelectList = new List<DatabaseColumn>();
                    foreach (Meldanix.Data.ColumnDefinition cd in _tabledefinition.Columns)
                    {
                        DatabaseColumn columnInfo = loader.Fields.FirstOrDefault(c => c.Equals(cd.ColumnName, _tabledefinition, true));
                        if (columnInfo != null && SelectColumns.Contains(columnInfo))
                        {
                            _columnsInSelectList.Add(columnInfo);
                        }
                    }
                }
                foreach (DatabaseColumn columnInfo in _columnsInSelectList)
                {
                    value = loader.GetValue(columnInfo);
                    if (value != null)
                    {
                        switch (columnInfo.DataType)
                        {
                            case DataType.Integer:
                                {
                                    value = Convert.ToInt64(value);
                                    break;
                                }
                            case DataType.VarChar:
                            case DataType.LongVarChar:
                                {
                                    value = Convert.ToString(value).Trim();
                                    break;
                                }
                            case DataType.Date:
                                {
                                    value = Convert.ToDateTime(value);
                                    break;
                                }
                            case DataType.Numeric:
                                {
                                    value = Convert.ToDecimal(String.Format("{0:F" + resolveScaleFromAttribute(columnInfo) + "}", value));
                                    break;
                                }
                            case DataType.Float:
                                {
                                    value = Convert.ToDouble(value);
                                    break;
                                }
                            default: throw new NotImplementedException("DynamicTable invalid data type");
                        }
                        columnValues.Add(columnInfo.ToString(), new ColumnValue(tableName, columnInfo.ToString(), value));
                    }
                }
            }
            this._columnValues.Add(columnValues);
        }

        /// <summary>
        /// Used to resolve the scale of a float attribute.
        /// </summary>
        private long resolveScaleFromAttribute(DatabaseColumn columnInfo)
        {
            string attid = columnInfo.Name.Substring(4);
            long attributeID = 0;
            if (!long.TryParse(attid, out attributeID))
            {
                //This should not ever happen
                throw new Exception("Unexpected column name could not be converted to at attributeID:" + columnInfo.Name);
            }
            IAttribute att = _attributeProvider.FromID(QueryInstance.DataSourceName, attributeID);
            if (att == null)
            {
                //This should not ever happen
                throw new Exception("Unexpected: Column name could not be converted to at attribute:" + columnInfo.Name);
            }
            if (att.Type == AttributeType.Integer)
            {
                return 2;
            }
            else
            {
                if (att.SpecifyFloatPrecision == false)
                {
                    return 6;
                }
                else
                {
                    return att.DataLen;
                }
            }
        }
        
        public ColumnDefinition GetColumnDefinitionByName(string columnName)
        {
            return _tabledefinition.Columns.FirstOrDefault(x => x.ColumnName.Equals(columnName, StringComparison.CurrentCultureIgnoreCase));
        }

        #endregion
    }
}
