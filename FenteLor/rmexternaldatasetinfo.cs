/*
 * Maps one row of the rmexternaldatasetinfo table to an object with twelve columns: a long primary
 * key, three more long values and eight fixed-length strings. Each column has a private backing
 * field and a public property whose setter passes the field by reference to the base class's
 * setFieldIfDifferent. initTableDef builds the schema once into the static _tableDef;
 * GetTableDefinition returns it, and the nested Columns descriptors are created from it.
 * InitializeColumns binds each field to its descriptor. Key generation uses the non-standard path
 * and SetMaxnumKey is empty, so datasetid is never filled in by this class.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	[System.Serializable]
	public sealed class rmexternaldatasetinfo : DataObject
    {
        #region Constructors
        public rmexternaldatasetinfo()
        {
        }
        #endregion

        /// <summary>
        /// Initialized once when the type is first used. The nested Columns class reads this field,
        /// and that access runs the outer type's initializer first, so _tableDef is already built
        /// when the descriptors are created. An exception from initTableDef would make every later
        /// use of the type fail with a TypeInitializationException.
        /// </summary>
        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// A single definition object is shared by all instances.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Properties

        private long _datasetid;
        public long datasetid
        {
            get { return this._datasetid; }
            // The string passed equals ColumnNames.DATASETID. These names are not checked by the
            // compiler, so renaming a property or column means editing the string by hand.
            set { setFieldIfDifferent(ref this._datasetid, value, "datasetid"); }
        }
        private long _bcache;
        public long bcache
        {
            // Held as a long and mapped to an integer column; nothing in this class reads or
            // interprets the value.
            get { return this._bcache; }
            set { setFieldIfDifferent(ref this._bcache, value, "bcache"); }
        }
        /// <summary>
        /// String fields start at the Common.Default constant, not null, so an unloaded instance
        /// reports that value until a setter or the mapper overwrites it.
        /// </summary>
        private string _extcolumnname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string extcolumnname
        {
            get { return this._extcolumnname; }
            set { setFieldIfDifferent(ref this._extcolumnname, value, "extcolumnname"); }
        }
        private string _exttablename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string exttablename
        {
            get { return this._exttablename; }
            set { setFieldIfDifferent(ref this._exttablename, value, "exttablename"); }
        }
        private string _linkedserverdbname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string linkedserverdbname
        {
            get { return this._linkedserverdbname; }
            set { setFieldIfDifferent(ref this._linkedserverdbname, value, "linkedserverdbname"); }
        }
        private string _linkedservername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string linkedservername
        {
            get { return this._linkedservername; }
            set { setFieldIfDifferent(ref this._linkedservername, value, "linkedservername"); }
        }
        private string _rmextodbcpassword = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string rmextodbcpassword
        {
            get { return this._rmextodbcpassword; }
            set { setFieldIfDifferent(ref this._rmextodbcpassword, value, "rmextodbcpassword"); }
        }
        private string _rmextodbcsourcename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string rmextodbcsourcename
        {
            get { return this._rmextodbcsourcename; }
            set { setFieldIfDifferent(ref this._rmextodbcsourcename, value, "rmextodbcsourcename"); }
        }
        private string _rmextodbcusername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string rmextodbcusername
        {
            get { return this._rmextodbcusername; }
            set { setFieldIfDifferent(ref this._rmextodbcusername, value, "rmextodbcusername"); }
        }
        private long _filterid;
        public long filterid
        {
            get { return this._filterid; }
            set { setFieldIfDifferent(ref this._filterid, value, "filterid"); }
        }
        /// <summary>
        /// This class never reads encryptiontype or initvectordata itself; it only stores them next
        /// to the other columns, so whatever depends on them lives in the code that uses this
        /// object.
        /// </summary>
        private long _encryptiontype;
        public long encryptiontype
        {
            get { return this._encryptiontype; }
            set { setFieldIfDifferent(ref this._encryptiontype, value, "encryptiontype"); }
        }
        private string _initvectordata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string initvectordata
        {
            get { return this._initvectordata; }
            set { setFieldIfDifferent(ref this._initvectordata, value, "initvectordata"); }
        }
        private static string _tableName = null;
        /// <summary>
        /// Caches typeof(rmexternaldatasetinfo).Name, which is "rmexternaldatasetinfo". That
        /// matches the table name literal in initTableDef only while the class name and the table
        /// name stay the same.
        /// </summary>
        public static string TableName { get { if (_tableName == null) _tableName = typeof(rmexternaldatasetinfo).Name; return _tableName; } }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Every backing field is handed to the mapper by reference. Loaded values land
            // directly in the fields without passing through setFieldIfDifferent. The order
            // follows columnDefs in initTableDef.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._datasetid, rmexternaldatasetinfo.Columns.DATASETID);
                objectMapper.MapColumn(ref this._bcache, rmexternaldatasetinfo.Columns.BCACHE);
                objectMapper.MapColumn(ref this._extcolumnname, rmexternaldatasetinfo.Columns.EXTCOLUMNNAME);
                objectMapper.MapColumn(ref this._exttablename, rmexternaldatasetinfo.Columns.EXTTABLENAME);
                objectMapper.MapColumn(ref this._linkedserverdbname, rmexternaldatasetinfo.Columns.LINKEDSERVERDBNAME);
                objectMapper.MapColumn(ref this._linkedservername, rmexternaldatasetinfo.Columns.LINKEDSERVERNAME);
                objectMapper.MapColumn(ref this._rmextodbcpassword, rmexternaldatasetinfo.Columns.RMEXTODBCPASSWORD);
                objectMapper.MapColumn(ref this._rmextodbcsourcename, rmexternaldatasetinfo.Columns.RMEXTODBCSOURCENAME);
                objectMapper.MapColumn(ref this._rmextodbcusername, rmexternaldatasetinfo.Columns.RMEXTODBCUSERNAME);
                objectMapper.MapColumn(ref this._filterid, rmexternaldatasetinfo.Columns.FILTERID);
                objectMapper.MapColumn(ref this._encryptiontype, rmexternaldatasetinfo.Columns.ENCRYPTIONTYPE);
                objectMapper.MapColumn(ref this._initvectordata, rmexternaldatasetinfo.Columns.INITVECTORDATA);
            });
        }
        #endregion

	    #region Maxnumkey Methods
        /// <summary>
        /// Does nothing. Together with the true below and MaxNumKey 0 on every column, no code here
        /// assigns datasetid, so a new object keeps 0 until a caller sets it.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        #endregion

        #region NoMaxNumKey Methods
		/// <summary>
		/// Returns true for every instance, steering key handling away from the MaxNumKey path that
		/// SetMaxnumKey would serve.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return true; }
		}
		#endregion

        #region Table Definition
        internal static TableDefinition initTableDef()
        {
            // Twelve slots for twelve columns. Adding a column means raising this length, or the
            // new assignment throws IndexOutOfRangeException while the type initializes.
            ColumnDefinition[] columnDefs = new ColumnDefinition[12];
            columnDefs[0] = new ColumnDefinition("datasetid", DataType.Integer_Integer);
            // Property is the backing field's name as text; renaming _datasetid without updating
            // it breaks the link silently at compile time.
            columnDefs[0].Property = "_datasetid";
            // datasetid is the sole primary-key column and is not an identity column, so the
            // database does not supply its value either.
            columnDefs[0].IsPrimary = true;
            columnDefs[0].IsIdentity = false;
            columnDefs[0].MaxNumKey = 0;
            columnDefs[1] = new ColumnDefinition("bcache", DataType.Integer_Integer);
            columnDefs[1].Property = "_bcache";
            columnDefs[1].IsPrimary = false;
            columnDefs[1].IsIdentity = false;
            columnDefs[1].MaxNumKey = 0;
            // The third argument sets the fixed length of the string column. It is 101 here and
            // for exttablename, linkedservername and rmextodbcsourcename, and 61 for
            // linkedserverdbname. The string properties themselves have no length limit, so
            // changing a size here changes only the table definition.
            columnDefs[2] = new ColumnDefinition("extcolumnname", DataType.StringFixedLength, 101);
            columnDefs[2].Property = "_extcolumnname";
            columnDefs[2].IsPrimary = false;
            columnDefs[2].IsIdentity = false;
            columnDefs[2].MaxNumKey = 0;
            columnDefs[3] = new ColumnDefinition("exttablename", DataType.StringFixedLength, 101);
            columnDefs[3].Property = "_exttablename";
            columnDefs[3].IsPrimary = false;
            columnDefs[3].IsIdentity = false;
            columnDefs[3].MaxNumKey = 0;
            columnDefs[4] = new ColumnDefinition("linkedserverdbname", DataType.StringFixedLength, 61);
            columnDefs[4].Property = "_linkedserverdbname";
            columnDefs[4].IsPrimary = false;
            columnDefs[4].IsIdentity = false;
            columnDefs[4].MaxNumKey = 0;
            columnDefs[5] = new ColumnDefinition("linkedservername", DataType.StringFixedLength, 101);
            columnDefs[5].Property = "_linkedservername";
            columnDefs[5].IsPrimary = false;
            columnDefs[5].IsIdentity = false;
            columnDefs[5].MaxNumKey = 0;
            // Length 128 for this column and for rmextodbcusername, set a few lines below.
            columnDefs[6] = new ColumnDefinition("rmextodbcpassword", DataType.StringFixedLength, 128);
            columnDefs[6].Property = "_rmextodbcpassword";
            columnDefs[6].IsPrimary = false;
            columnDefs[6].IsIdentity = false;
            columnDefs[6].MaxNumKey = 0;
            columnDefs[7] = new ColumnDefinition("rmextodbcsourcename", DataType.StringFixedLength, 101);
            columnDefs[7].Property = "_rmextodbcsourcename";
            columnDefs[7].IsPrimary = false;
            columnDefs[7].IsIdentity = false;
            columnDefs[7].MaxNumKey = 0;
            columnDefs[8] = new ColumnDefinition("rmextodbcusername", DataType.StringFixedLength, 128);
            columnDefs[8].Property = "_rmextodbcusername";
            columnDefs[8].IsPrimary = false;
            columnDefs[8].IsIdentity = false;
            columnDefs[8].MaxNumKey = 0;
            columnDefs[9] = new ColumnDefinition("filterid", DataType.Integer_Integer);
            columnDefs[9].Property = "_filterid";
            columnDefs[9].IsPrimary = false;
            columnDefs[9].IsIdentity = false;
            columnDefs[9].MaxNumKey = 0;
            columnDefs[10] = new ColumnDefinition("encryptiontype", DataType.Integer_Integer);
            columnDefs[10].Property = "_encryptiontype";
            columnDefs[10].IsPrimary = false;
            columnDefs[10].IsIdentity = false;
            columnDefs[10].MaxNumKey = 0;
            // Length 255, the largest string column in this table.
            columnDefs[11] = new ColumnDefinition("initvectordata", DataType.StringFixedLength, 255);
            columnDefs[11].Property = "_initvectordata";
            columnDefs[11].IsPrimary = false;
            columnDefs[11].IsIdentity = false;
            columnDefs[11].MaxNumKey = 0;
            IndexDefinition[] idxDefs = new IndexDefinition[1];
            // Single-column index on datasetid. Unlike the rmeventtype index, IsUnique is never
            // assigned here, so this index keeps whatever IndexDefinition sets by default.
            idxDefs[0] = new IndexDefinition("rmexternaldatasetinfo1", new ColumnDefinition[] {columnDefs[0]}, DbSpace.WorkView);
            // The table name literal equals what TableName returns, and
            // typeof(rmexternaldatasetinfo) ties the definition back to this class.
            return new TableDefinition("rmexternaldatasetinfo", columnDefs, idxDefs, DbSpace.WorkView, typeof(rmexternaldatasetinfo), "dranerel");
        }
        #endregion

        public static class Columns
        {
            /// <summary>
            /// Each descriptor is looked up in _tableDef by the same name used in initTableDef.
            /// IntegerColumn pairs with a long field and CharColumn with a string field, as in
            /// InitializeColumns.
            /// </summary>
            public static readonly IntegerColumn DATASETID = DatabaseColumn.Create<IntegerColumn>(@"datasetid", _tableDef);
            public static readonly IntegerColumn BCACHE = DatabaseColumn.Create<IntegerColumn>(@"bcache", _tableDef);
            public static readonly CharColumn EXTCOLUMNNAME = DatabaseColumn.Create<CharColumn>(@"extcolumnname", _tableDef);
            public static readonly CharColumn EXTTABLENAME = DatabaseColumn.Create<CharColumn>(@"exttablename", _tableDef);
            public static readonly CharColumn LINKEDSERVERDBNAME = DatabaseColumn.Create<CharColumn>(@"linkedserverdbname", _tableDef);
            public static readonly CharColumn LINKEDSERVERNAME = DatabaseColumn.Create<CharColumn>(@"linkedservername", _tableDef);
            public static readonly CharColumn RMEXTODBCPASSWORD = DatabaseColumn.Create<CharColumn>(@"rmextodbcpassword", _tableDef);
            public static readonly CharColumn RMEXTODBCSOURCENAME = DatabaseColumn.Create<CharColumn>(@"rmextodbcsourcename", _tableDef);
            public static readonly CharColumn RMEXTODBCUSERNAME = DatabaseColumn.Create<CharColumn>(@"rmextodbcusername", _tableDef);
            public static readonly IntegerColumn FILTERID = DatabaseColumn.Create<IntegerColumn>(@"filterid", _tableDef);
            public static readonly IntegerColumn ENCRYPTIONTYPE = DatabaseColumn.Create<IntegerColumn>(@"encryptiontype", _tableDef);
            public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>(@"initvectordata", _tableDef);
            /// <summary>
            /// All holds the twelve descriptors in table order, for code that needs every column at
            /// once.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(DATASETID, BCACHE, EXTCOLUMNNAME, EXTTABLENAME, LINKEDSERVERDBNAME, LINKEDSERVERNAME, RMEXTODBCPASSWORD, RMEXTODBCSOURCENAME, RMEXTODBCUSERNAME, FILTERID, ENCRYPTIONTYPE, INITVECTORDATA);
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Constant copies of the column names, usable where a compile-time constant is
            /// required. The same text also appears in Columns, initTableDef and the property
            /// setters, so a rename must reach all four.
            /// </summary>
            public const string DATASETID = @"datasetid";
            public const string BCACHE = @"bcache";
            public const string EXTCOLUMNNAME = @"extcolumnname";
            public const string EXTTABLENAME = @"exttablename";
            public const string LINKEDSERVERDBNAME = @"linkedserverdbname";
            public const string LINKEDSERVERNAME = @"linkedservername";
            public const string RMEXTODBCPASSWORD = @"rmextodbcpassword";
            public const string RMEXTODBCSOURCENAME = @"rmextodbcsourcename";
            public const string RMEXTODBCUSERNAME = @"rmextodbcusername";
            public const string FILTERID = @"filterid";
            public const string ENCRYPTIONTYPE = @"encryptiontype";
            public const string INITVECTORDATA = @"initvectordata";
        }
	} //End of class
} // End of namespace
