/*
 * Maps one row of the rminstancemapping table onto an object with six values: an integer primary
 * key, two other integer ids and three text columns declared 255 characters wide. initTableDef
 * builds the schema once, when the type is first initialized, and stores it in _tableDef.
 * GetTableDefinition hands that schema to the DataObject base, and the nested Columns handles are
 * created against it. Property setters send every change through setFieldIfDifferent with the
 * column name. InitializeColumns registers a map action that binds each backing field by reference
 * to its column. No key value is produced here: SetMaxnumKey is empty and
 * UseNonStandardKeyGeneration reports true.
 */
using System;

using Meldanix.Data;
using FenteLor.Common;
using static FenteLor.Common.Default;

namespace FenteLor
{
    /// <summary>
    /// rminstancemapping database table access class.
    /// 
    /// </summary>
    [Serializable]
    public sealed class rminstancemapping : DataObject
    {
        #region variables
        /// <summary>
        /// Primary key of the row. A new instance starts at 0, and nothing in this class assigns
        /// it, because SetMaxnumKey is empty.
        /// </summary>
        private long _instancemappingid;
        /// <summary>
        /// Text fields start at ONBASE_DEFAULT_STRING rather than null. initTableDef declares each
        /// of them with width 255.
        /// </summary>
        private string _classname = ONBASE_DEFAULT_STRING;
        private string _dataaddress = ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Integer columns are held as long and start at 0. parentid and transfertemplateid have no
        /// index in this schema.
        /// </summary>
        private long _parentid;
        private long _transfertemplateid;
        private string _xpath = ONBASE_DEFAULT_STRING;
        #endregion // variables

        #region Required functions and Variables
        /// <summary>
        /// Static field containing structure of schema table
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Return the TableDefinition for this object
        /// </summary>
        /// <returns>The TableDefinition for this object</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the one shared static definition, so every instance reports the same object
            // and nothing is rebuilt per instance.
            return _tableDef;
        }
        #region Columns structure
        /// <summary>
        /// Typed column handles for queries. Columns is its own nested type, so its fields are
        /// created on its first use, and reading _tableDef then makes the outer type finish
        /// initTableDef first. initTableDef must not touch Columns: if it did, Columns would be
        /// built while _tableDef is still null.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn INSTANCEMAPPINGID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INSTANCEMAPPINGID, _tableDef);
            public static readonly CharColumn CLASSNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.CLASSNAME, _tableDef);
            public static readonly CharColumn DATAADDRESS = DatabaseColumn.Create<CharColumn>(ColumnNames.DATAADDRESS, _tableDef);
            public static readonly IntegerColumn PARENTID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARENTID, _tableDef);
            public static readonly IntegerColumn TRANSFERTEMPLATEID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TRANSFERTEMPLATEID, _tableDef);
            public static readonly CharColumn XPATH = DatabaseColumn.Create<CharColumn>(ColumnNames.XPATH, _tableDef);
            /// <summary>
            /// All lists the six columns in the same order as the ColumnDefinition array and the
            /// map action. Keep all three in step when a column is added or removed.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {INSTANCEMAPPINGID, CLASSNAME, DATAADDRESS, PARENTID, TRANSFERTEMPLATEID, XPATH});
        }
        #endregion // columns
        #region ColumnNames structure
        /// <summary>
        /// Columns uses these names, while initTableDef and the property setters repeat them as
        /// literal strings. A rename must change every copy together.
        /// </summary>
        public static class ColumnNames
        {
            public const string INSTANCEMAPPINGID = "instancemappingid";
            public const string CLASSNAME = "classname";
            public const string DATAADDRESS = "dataaddress";
            public const string PARENTID = "parentid";
            public const string TRANSFERTEMPLATEID = "transfertemplateid";
            public const string XPATH = "xpath";
        }
        #endregion // columnnames

        /// <summary>
        /// Table name of the table accessed by this access class
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // The name is computed on first read and then cached. Concurrent first reads each
                // compute the same string, so it does not matter which one is stored.
                if (_tableName == null)
                {
                    // typeof(...).Name gives the class name, rminstancemapping, which matches the
                    // table name passed to TableDefinition. Renaming the class would change this
                    // value but not the schema's name.
                    _tableName = typeof(rminstancemapping).Name;
                }
                    
                return _tableName;
            }
        }
        #endregion // Required functions and Variables

        #region Table Properties
        public long instancemappingid
        {
            get { return _instancemappingid; }
            // Each setter passes the backing field by reference together with its column name, so
            // setFieldIfDifferent works on the field in place. Writing the field directly would
            // skip that call.
            set { setFieldIfDifferent<long>(ref _instancemappingid, value, "instancemappingid"); }
        }
        public string classname
        {
            get { return _classname; }
            set { setFieldIfDifferent<string>(ref _classname, value, "classname"); }
        }
        public string dataaddress
        {
            get { return _dataaddress; }
            set { setFieldIfDifferent<string>(ref _dataaddress, value, "dataaddress"); }
        }
        public long parentid
        {
            get { return _parentid; }
            set { setFieldIfDifferent<long>(ref _parentid, value, "parentid"); }
        }
        public long transfertemplateid
        {
            get { return _transfertemplateid; }
            set { setFieldIfDifferent<long>(ref _transfertemplateid, value, "transfertemplateid"); }
        }
        public string xpath
        {
            get { return _xpath; }
            set { setFieldIfDifferent<string>(ref _xpath, value, "xpath"); }
        }

        #endregion // Table Properties

        #region DataObject property overrides
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each long field is paired with an IntegerColumn and each string field with a
            // CharColumn, mirroring the DataType chosen in initTableDef. The lambda captures this
            // instance, so the mapping reads and writes this object's fields.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _instancemappingid, Columns.INSTANCEMAPPINGID);
                objectMapper.MapColumn(ref _classname, Columns.CLASSNAME);
                objectMapper.MapColumn(ref _dataaddress, Columns.DATAADDRESS);
                objectMapper.MapColumn(ref _parentid, Columns.PARENTID);
                objectMapper.MapColumn(ref _transfertemplateid, Columns.TRANSFERTEMPLATEID);
                objectMapper.MapColumn(ref _xpath, Columns.XPATH);
            });
        }

        /// <summary>
        /// Left empty, so dataSourceName is ignored and instancemappingid keeps whatever value was
        /// last set on the object.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // no standard key generation know path for instancemappingid
        }
        public override bool UseNonStandardKeyGeneration { get { return true; } }

        #endregion // DataObject property overrides
        /// <summary>
        /// Property containing the structure of this schema's table
        /// </summary>
        /// <returns>table definition structure</returns>
        internal static TableDefinition initTableDef()
        {
            // this method should be called only once
				ColumnDefinition tempInstancemappingid = new ColumnDefinition("instancemappingid", DataType.Integer);
				tempInstancemappingid.Property = "_instancemappingid";
				// instancemappingid is the only column marked primary. IsIdentity is false and
				// MaxNumKey is 0, consistent with the empty SetMaxnumKey.
				tempInstancemappingid.IsPrimary = true;
				tempInstancemappingid.IsIdentity = false;
				tempInstancemappingid.MaxNumKey = 0;
            ColumnDefinition tempClassname = new ColumnDefinition("classname", DataType.Char, 255);
				tempClassname.Property = "_classname";
				tempClassname.IsPrimary = false;
				tempClassname.IsIdentity = false;
				tempClassname.MaxNumKey = 0;
            ColumnDefinition tempDataaddress = new ColumnDefinition("dataaddress", DataType.Char, 255);
				tempDataaddress.Property = "_dataaddress";
				tempDataaddress.IsPrimary = false;
				tempDataaddress.IsIdentity = false;
				tempDataaddress.MaxNumKey = 0;
            ColumnDefinition tempParentid = new ColumnDefinition("parentid", DataType.Integer);
				tempParentid.Property = "_parentid";
				tempParentid.IsPrimary = false;
				tempParentid.IsIdentity = false;
				tempParentid.MaxNumKey = 0;
            ColumnDefinition tempTransfertemplateid = new ColumnDefinition("transfertemplateid", DataType.Integer);
				tempTransfertemplateid.Property = "_transfertemplateid";
				tempTransfertemplateid.IsPrimary = false;
				tempTransfertemplateid.IsIdentity = false;
				tempTransfertemplateid.MaxNumKey = 0;
            ColumnDefinition tempXpath = new ColumnDefinition("xpath", DataType.Char, 255);
				tempXpath.Property = "_xpath";
				tempXpath.IsPrimary = false;
				tempXpath.IsIdentity = false;
				tempXpath.MaxNumKey = 0;
            // Unique index over the key column alone. Two rows with the same instancemappingid
            // collide on this index even when every other column differs.
            IndexDefinition tempRminstancemapping1 = new IndexDefinition("rminstancemapping1", new ColumnDefinition[] { tempInstancemappingid }, DbSpace.Data);
				tempRminstancemapping1.IsUnique = true;
            // The column array follows the same order as Columns.All and the map action, and the
            // index array holds only the unique key index. The final string argument is passed
            // through as it stands.
            return new TableDefinition("rminstancemapping",
				new ColumnDefinition[] {tempInstancemappingid,tempClassname,tempDataaddress,tempParentid,tempTransfertemplateid,tempXpath}, 
				new IndexDefinition[] {tempRminstancemapping1}, 
				DbSpace.Data,typeof(rminstancemapping), "dranerel");
        }
    } // rminstancemapping
} // meldanix.schema
