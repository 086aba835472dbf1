using System;

namespace FenteLor
{
	/// <summary>
	/// Data read/write class for the rmwsdlinfo table.
	/// </summary>
	[Serializable()]
	public sealed class rmwsdlinfo : Meldanix.Data.DataObject
	{
		#region helper class
		/// <summary>
		/// Static class containing complete constant string column names in this DataObject.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Represents the database table column named 'wsdlconfigid'.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn WSDLCONFIGID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("wsdlconfigid", _tableDef);
			/// <summary>
			/// Represents the database table column named 'baseconfigid'.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn BASECONFIGID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("baseconfigid", _tableDef);
			/// <summary>
			/// Represents the database table column named 'objecttype'.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn OBJECTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("objecttype", _tableDef);
			/// <summary>
			/// Represents the database table column named 'objectid'.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn OBJECTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("objectid", _tableDef);
			/// <summary>
			/// Represents the database table column named 'servicelocationid'.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn SERVICELOCATIONID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("servicelocationid", _tableDef);
			/// <summary>
			/// Represents the database table column named 'servicelocation'.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn SERVICELOCATION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("servicelocation", _tableDef);
			/// <summary>
			/// Represents the database table column named 'wsdlusername'.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn WSDLUSERNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("wsdlusername", _tableDef);
			/// <summary>
			/// Represents the database table column named 'wsdlpassword'.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn WSDLPASSWORD = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("wsdlpassword", _tableDef);
			/// <summary>
			/// Represents the database table column named 'metadataprotocol'.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn METADATAPROTOCOL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("metadataprotocol", _tableDef);
			/// <summary>
			/// Represents the database table column named 'customendpoint'.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn CUSTOMENDPOINT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("customendpoint", _tableDef);
			/// <summary>
			/// Represents the database table column named 'requesttimeout'.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn REQUESTTIMEOUT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("requesttimeout", _tableDef);
			/// <summary>
			/// Represents the database table column named 'selectedcontract'.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn SELECTEDCONTRACT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("selectedcontract", _tableDef);
			/// <summary>
			/// Represents the database table column named 'selectedmethod'.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn SELECTEDMETHOD = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("selectedmethod", _tableDef);
			/// <summary>
			/// Represents the database table column named 'selectedendpoint'.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn SELECTEDENDPOINT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("selectedendpoint", _tableDef);
			/// <summary>
			/// Represents the database table column named 'rmdescription'.
			/// </summary>
			public static readonly Meldanix.Data.VarcharColumn RMDESCRIPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("rmdescription", _tableDef);
			/// <summary>
			/// Represents the database table column named 'flags'.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Represents the database table column named 'obblobnum'.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn OBBLOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("obblobnum", _tableDef);
			/// <summary>
			/// Represents the database table column named 'initvectordata'.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn INITVECTORDATA = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("initvectordata", _tableDef);
			/// <summary>
			/// Represents the database table column named 'cryptotype'.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn CRYPTOTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cryptotype", _tableDef);
			/// <summary>
			/// Represents represents all columns in the database table.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
				WSDLCONFIGID,
				BASECONFIGID,
				OBJECTTYPE,
				OBJECTID,
				SERVICELOCATIONID,
				SERVICELOCATION,
				WSDLUSERNAME,
				WSDLPASSWORD,
				METADATAPROTOCOL,
				CUSTOMENDPOINT,
				REQUESTTIMEOUT,
				SELECTEDCONTRACT,
				SELECTEDMETHOD,
				SELECTEDENDPOINT,
				RMDESCRIPTION,
				FLAGS,
				OBBLOBNUM,
				INITVECTORDATA,
				CRYPTOTYPE });
		}

		/// <summary>
		/// Static class containing complete string constants of the column names of the database table.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string WSDLCONFIGID = "wsdlconfigid";		
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string BASECONFIGID = "baseconfigid";		
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string OBJECTTYPE = "objecttype";		
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string OBJECTID = "objectid";		
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string SERVICELOCATIONID = "servicelocationid";		
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string SERVICELOCATION = "servicelocation";		
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string WSDLUSERNAME = "wsdlusername";		
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string WSDLPASSWORD = "wsdlpassword";		
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string METADATAPROTOCOL = "metadataprotocol";		
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string CUSTOMENDPOINT = "customendpoint";		
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string REQUESTTIMEOUT = "requesttimeout";		
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string SELECTEDCONTRACT = "selectedcontract";		
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string SELECTEDMETHOD = "selectedmethod";		
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string SELECTEDENDPOINT = "selectedendpoint";		
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string RMDESCRIPTION = "rmdescription";		
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string FLAGS = "flags";		
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string OBBLOBNUM = "obblobnum";		
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string INITVECTORDATA = "initvectordata";		
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string CRYPTOTYPE = "cryptotype";		
		}
		#endregion

		/// <summary>
		/// Gets the table definition for the database table represented in this data class.
		/// </summary>
		///<returns>The definition of the database table, or null if it doesn't exist.</returns>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			// The same static definition object is returned for every instance; it is never
			// rebuilt per object.
			return _tableDef;
		}

        #region public properties
		/// <summary>
		/// Gets and sets the value of {@link #WSDLCONFIGID}.
		/// </summary>
		public long wsdlconfigid
		{
			get { return _wsdlconfigid; }
			// Every setter goes through the base class and passes the column name as a string,
			// which must match the column name exactly since the compiler cannot check it.
			set { base.setFieldIfDifferent(ref _wsdlconfigid, value, "wsdlconfigid"); }
		}
		/// <summary>
		/// Gets and sets the value of {@link #BASECONFIGID}.
		/// </summary>
		public long baseconfigid
		{
			get { return _baseconfigid; }
			set { base.setFieldIfDifferent(ref _baseconfigid, value, "baseconfigid"); }
		}
		/// <summary>
		/// Gets and sets the value of {@link #OBJECTTYPE}.
		/// </summary>
		public long objecttype
		{
			get { return _objecttype; }
			set { base.setFieldIfDifferent(ref _objecttype, value, "objecttype"); }
		}
		/// <summary>
		/// Gets and sets the value of {@link #OBJECTID}.
		/// </summary>
		public long objectid
		{
			get { return _objectid; }
			set { base.setFieldIfDifferent(ref _objectid, value, "objectid"); }
		}
		/// <summary>
		/// Gets and sets the value of {@link #SERVICELOCATIONID}.
		/// </summary>
		public long servicelocationid
		{
			get { return _servicelocationid; }
			set { base.setFieldIfDifferent(ref _servicelocationid, value, "servicelocationid"); }
		}
		/// <summary>
		/// Gets and sets the value of {@link #SERVICELOCATION}.
		/// </summary>
		public string servicelocation
		{
			get { return _servicelocation; }
			set { base.setFieldIfDifferent(ref _servicelocation, value, "servicelocation"); }
		}
		/// <summary>
		/// Gets and sets the value of {@link #WSDLUSERNAME}.
		/// </summary>
		public string wsdlusername
		{
			get { return _wsdlusername; }
			set { base.setFieldIfDifferent(ref _wsdlusername, value, "wsdlusername"); }
		}
		/// <summary>
		/// Gets and sets the value of {@link #WSDLPASSWORD}.
		/// </summary>
		public string wsdlpassword
		{
			get { return _wsdlpassword; }
			set { base.setFieldIfDifferent(ref _wsdlpassword, value, "wsdlpassword"); }
		}
		/// <summary>
		/// Gets and sets the value of {@link #METADATAPROTOCOL}.
		/// </summary>
		public long metadataprotocol
		{
			get { return _metadataprotocol; }
			set { base.setFieldIfDifferent(ref _metadataprotocol, value, "metadataprotocol"); }
		}
		/// <summary>
		/// Gets and sets the value of {@link #CUSTOMENDPOINT}.
		/// </summary>
		public string customendpoint
		{
			get { return _customendpoint; }
			set { base.setFieldIfDifferent(ref _customendpoint, value, "customendpoint"); }
		}
		/// <summary>
		/// Gets and sets the value of {@link #REQUESTTIMEOUT}.
		/// </summary>
		public long requesttimeout
		{
			get { return _requesttimeout; }
			set { base.setFieldIfDifferent(ref _requesttimeout, value, "requesttimeout"); }
		}
		/// <summary>
		/// Gets and sets the value of {@link #SELECTEDCONTRACT}.
		/// </summary>
		public string selectedcontract
		{
			get { return _selectedcontract; }
			set { base.setFieldIfDifferent(ref _selectedcontract, value, "selectedcontract"); }
		}
		/// <summary>
		/// Gets and sets the value of {@link #SELECTEDMETHOD}.
		/// </summary>
		public string selectedmethod
		{
			get { return _selectedmethod; }
			set { base.setFieldIfDifferent(ref _selectedmethod, value, "selectedmethod"); }
		}
		/// <summary>
		/// Gets and sets the value of {@link #SELECTEDENDPOINT}.
		/// </summary>
		public string selectedendpoint
		{
			get { return _selectedendpoint; }
			set { base.setFieldIfDifferent(ref _selectedendpoint, value, "selectedendpoint"); }
		}
		/// <summary>
		/// Gets and sets the value of {@link #RMDESCRIPTION}.
		/// </summary>
		public string rmdescription
		{
			get { return _rmdescription; }
			set { base.setFieldIfDifferent(ref _rmdescription, value, "rmdescription"); }
		}
		/// <summary>
		/// Gets and sets the value of {@link #FLAGS}.
		/// </summary>
		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		/// <summary>
		/// Gets and sets the value of {@link #OBBLOBNUM}.
		/// </summary>
		public long obblobnum
		{
			get { return _obblobnum; }
			set { base.setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
		}
		/// <summary>
		/// Gets and sets the value of {@link #INITVECTORDATA}.
		/// </summary>
		public string initvectordata
		{
			get { return _initvectordata; }
			set { base.setFieldIfDifferent(ref _initvectordata, value, "initvectordata"); }
		}
		/// <summary>
		/// Gets and sets the value of {@link #CRYPTOTYPE}.
		/// </summary>
		public long cryptotype
		{
			get { return _cryptotype; }
			set { base.setFieldIfDifferent(ref _cryptotype, value, "cryptotype"); }
		}

        /// <summary>
        /// Gets the name of the actual table in the database that this class represents.
        /// </summary>
        /// <returns>The name of the database table represented by this class.</returns>
        public static string TableName
        {
            get
            {
                // Computed lazily from the type name; if two threads race here both store the same
                // string, so the result does not change.
                if (_tableName == null)
                {
                    // Yields "rmwsdlinfo", which matches the name given to the table definition.
                    _tableName = typeof(rmwsdlinfo).Name;
                }

                return _tableName;
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Initializes the column mapping actions of this class.
        /// </summary>
        /// <param name="builder">The column definition builder actions.</param>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Mapping runs through ref to the private fields, so the map action reads and writes
            // them directly rather than going through the property setters.
            builder.SetMapAction(objectMapper =>
	        {
				// Order follows the column definitions and the Columns.All list; keep all three in
				// the same order when adding a column.
				objectMapper.MapColumn(ref _wsdlconfigid, Columns.WSDLCONFIGID);
				objectMapper.MapColumn(ref _baseconfigid, Columns.BASECONFIGID);
				objectMapper.MapColumn(ref _objecttype, Columns.OBJECTTYPE);
				objectMapper.MapColumn(ref _objectid, Columns.OBJECTID);
				objectMapper.MapColumn(ref _servicelocationid, Columns.SERVICELOCATIONID);
				objectMapper.MapColumn(ref _servicelocation, Columns.SERVICELOCATION);
				objectMapper.MapColumn(ref _wsdlusername, Columns.WSDLUSERNAME);
				objectMapper.MapColumn(ref _wsdlpassword, Columns.WSDLPASSWORD);
				objectMapper.MapColumn(ref _metadataprotocol, Columns.METADATAPROTOCOL);
				objectMapper.MapColumn(ref _customendpoint, Columns.CUSTOMENDPOINT);
				objectMapper.MapColumn(ref _requesttimeout, Columns.REQUESTTIMEOUT);
				objectMapper.MapColumn(ref _selectedcontract, Columns.SELECTEDCONTRACT);
				objectMapper.MapColumn(ref _selectedmethod, Columns.SELECTEDMETHOD);
				objectMapper.MapColumn(ref _selectedendpoint, Columns.SELECTEDENDPOINT);
				objectMapper.MapColumn(ref _rmdescription, Columns.RMDESCRIPTION);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
				objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
				objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
            });
        }

        /// <summary>
        /// Sets the next primary key sequence value for the object in the specified data source/database.
        /// This method does not do anything for tables with non-standard key generation or index keys tables.   
        /// </summary>
        /// <param name="dataSourceName">The data source/database to set the next sequence value for.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Gets a value indicating whether the object in the specified data source/database should generate sequence keys (for example, not generating sequence keys for Index tables).
        /// Must be overridden in subclasses to return a value other than false.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Returning true while SetMaxnumKey is empty means no sequence value is ever
                // assigned here; callers must set wsdlconfigid themselves before inserting a row.
                return true;
            }
        }
		
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // The array size must equal the number of column definitions filled in below; adding a
            // column without raising it throws IndexOutOfRangeException when the type first loads,
            // and that failure surfaces as a type initialization error.
            var colsArray = new Meldanix.Data.ColumnDefinition[19];
			colsArray[0] = new Meldanix.Data.ColumnDefinition("wsdlconfigid", Meldanix.Data.DataType.INT);
			// The field name is held as a string, so renaming the private field will not be caught
			// by the compiler; keep this and every Property value in step with the fields declared
			// further down.
			colsArray[0].Property = "_wsdlconfigid";
			// The config id is the only key column; the unique index below is built on this same
			// column.
			colsArray[0].IsPrimary = true;
			colsArray[0].IsIdentity = false;
			// MaxNumKey stays 0 on every column because this type uses non-standard key generation
			// and its SetMaxnumKey does nothing.
			colsArray[0].MaxNumKey = 0;
			colsArray[1] = new Meldanix.Data.ColumnDefinition("baseconfigid", Meldanix.Data.DataType.INT);
			colsArray[1].Property = "_baseconfigid";
			colsArray[1].IsPrimary = false;
			colsArray[1].IsIdentity = false;
			colsArray[1].MaxNumKey = 0;
			colsArray[2] = new Meldanix.Data.ColumnDefinition("objecttype", Meldanix.Data.DataType.INT);
			colsArray[2].Property = "_objecttype";
			colsArray[2].IsPrimary = false;
			colsArray[2].IsIdentity = false;
			colsArray[2].MaxNumKey = 0;
			colsArray[3] = new Meldanix.Data.ColumnDefinition("objectid", Meldanix.Data.DataType.INT);
			colsArray[3].Property = "_objectid";
			colsArray[3].IsPrimary = false;
			colsArray[3].IsIdentity = false;
			colsArray[3].MaxNumKey = 0;
			colsArray[4] = new Meldanix.Data.ColumnDefinition("servicelocationid", Meldanix.Data.DataType.INT);
			colsArray[4].Property = "_servicelocationid";
			colsArray[4].IsPrimary = false;
			colsArray[4].IsIdentity = false;
			colsArray[4].MaxNumKey = 0;
			// CHAR columns here are sized 255; values longer than that need a schema change as
			// well as this definition.
			colsArray[5] = new Meldanix.Data.ColumnDefinition("servicelocation", Meldanix.Data.DataType.CHAR, (long)255);
			colsArray[5].Property = "_servicelocation";
			colsArray[5].IsPrimary = false;
			colsArray[5].IsIdentity = false;
			colsArray[5].MaxNumKey = 0;
			colsArray[6] = new Meldanix.Data.ColumnDefinition("wsdlusername", Meldanix.Data.DataType.CHAR, (long)255);
			colsArray[6].Property = "_wsdlusername";
			colsArray[6].IsPrimary = false;
			colsArray[6].IsIdentity = false;
			colsArray[6].MaxNumKey = 0;
			colsArray[7] = new Meldanix.Data.ColumnDefinition("wsdlpassword", Meldanix.Data.DataType.CHAR, (long)255);
			colsArray[7].Property = "_wsdlpassword";
			colsArray[7].IsPrimary = false;
			colsArray[7].IsIdentity = false;
			colsArray[7].MaxNumKey = 0;
			colsArray[8] = new Meldanix.Data.ColumnDefinition("metadataprotocol", Meldanix.Data.DataType.INT);
			colsArray[8].Property = "_metadataprotocol";
			colsArray[8].IsPrimary = false;
			colsArray[8].IsIdentity = false;
			colsArray[8].MaxNumKey = 0;
			colsArray[9] = new Meldanix.Data.ColumnDefinition("customendpoint", Meldanix.Data.DataType.CHAR, (long)255);
			colsArray[9].Property = "_customendpoint";
			colsArray[9].IsPrimary = false;
			colsArray[9].IsIdentity = false;
			colsArray[9].MaxNumKey = 0;
			colsArray[10] = new Meldanix.Data.ColumnDefinition("requesttimeout", Meldanix.Data.DataType.INT);
			colsArray[10].Property = "_requesttimeout";
			colsArray[10].IsPrimary = false;
			colsArray[10].IsIdentity = false;
			colsArray[10].MaxNumKey = 0;
			colsArray[11] = new Meldanix.Data.ColumnDefinition("selectedcontract", Meldanix.Data.DataType.CHAR, (long)255);
			colsArray[11].Property = "_selectedcontract";
			colsArray[11].IsPrimary = false;
			colsArray[11].IsIdentity = false;
			colsArray[11].MaxNumKey = 0;
			colsArray[12] = new Meldanix.Data.ColumnDefinition("selectedmethod", Meldanix.Data.DataType.CHAR, (long)255);
			colsArray[12].Property = "_selectedmethod";
			colsArray[12].IsPrimary = false;
			colsArray[12].IsIdentity = false;
			colsArray[12].MaxNumKey = 0;
			colsArray[13] = new Meldanix.Data.ColumnDefinition("selectedendpoint", Meldanix.Data.DataType.CHAR, (long)255);
			colsArray[13].Property = "_selectedendpoint";
			colsArray[13].IsPrimary = false;
			colsArray[13].IsIdentity = false;
			colsArray[13].MaxNumKey = 0;
			// The description is the only variable-length text column in this table, sized at
			// 1024.
			colsArray[14] = new Meldanix.Data.ColumnDefinition("rmdescription", Meldanix.Data.DataType.VARCHAR, (long)1024);
			colsArray[14].Property = "_rmdescription";
			colsArray[14].IsPrimary = false;
			colsArray[14].IsIdentity = false;
			colsArray[14].MaxNumKey = 0;
			colsArray[15] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INT);
			colsArray[15].Property = "_flags";
			colsArray[15].IsPrimary = false;
			colsArray[15].IsIdentity = false;
			colsArray[15].MaxNumKey = 0;
			// Holds the number that the chunk rows in rmwsdlinfoblob carry in their own obblobnum
			// column; it is a plain column here, not a key.
			colsArray[16] = new Meldanix.Data.ColumnDefinition("obblobnum", Meldanix.Data.DataType.INT);
			colsArray[16].Property = "_obblobnum";
			colsArray[16].IsPrimary = false;
			colsArray[16].IsIdentity = false;
			colsArray[16].MaxNumKey = 0;
			colsArray[17] = new Meldanix.Data.ColumnDefinition("initvectordata", Meldanix.Data.DataType.CHAR, (long)255);
			colsArray[17].Property = "_initvectordata";
			colsArray[17].IsPrimary = false;
			colsArray[17].IsIdentity = false;
			colsArray[17].MaxNumKey = 0;
			colsArray[18] = new Meldanix.Data.ColumnDefinition("cryptotype", Meldanix.Data.DataType.INT);
			colsArray[18].Property = "_cryptotype";
			colsArray[18].IsPrimary = false;
			colsArray[18].IsIdentity = false;
			colsArray[18].MaxNumKey = 0;
			var indexesArray = new Meldanix.Data.IndexDefinition[1];
			// One-column unique index on the primary key; its name is passed verbatim to the data
			// layer, so renaming it means the database index name changes too.
			indexesArray[0] = new Meldanix.Data.IndexDefinition ("rmwsdlinfo1", new Meldanix.Data.ColumnDefinition[] { colsArray[0] }, Meldanix.Data.DbSpace.DBSPACE);
			indexesArray[0].IsUnique = true;

            // The table name string must match the class name, because TableName is derived from
            // the type name rather than from this definition.
            return new Meldanix.Data.TableDefinition("rmwsdlinfo", colsArray, indexesArray, Meldanix.Data.DbSpace.DBSPACE, typeof(rmwsdlinfo), "dranerel");
        }
        #endregion

		#region private vars
		/// <summary>
		/// INT columns map to long fields and start at 0, so an unset key is 0 rather than missing.
		/// </summary>
		private long _wsdlconfigid;
		private long _baseconfigid;
		private long _objecttype;
		private long _objectid;
		private long _servicelocationid;
		private long _metadataprotocol;
		private long _requesttimeout;
		private long _flags;
		private long _obblobnum;
		private long _cryptotype;
		/// <summary>
		/// String fields start from the shared default instead of null, so a new object carries
		/// that default into every text column until it is set.
		/// </summary>
		private string _servicelocation = Common.Default.ONBASE_DEFAULT_STRING; 
		private string _wsdlusername = Common.Default.ONBASE_DEFAULT_STRING; 
		private string _wsdlpassword = Common.Default.ONBASE_DEFAULT_STRING; 
		private string _customendpoint = Common.Default.ONBASE_DEFAULT_STRING; 
		private string _selectedcontract = Common.Default.ONBASE_DEFAULT_STRING; 
		private string _selectedmethod = Common.Default.ONBASE_DEFAULT_STRING; 
		private string _selectedendpoint = Common.Default.ONBASE_DEFAULT_STRING; 
		private string _rmdescription = Common.Default.ONBASE_DEFAULT_STRING; 
		private string _initvectordata = Common.Default.ONBASE_DEFAULT_STRING; 
		#endregion

		#region static vars
		[NonSerialized()]
private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		private static string _tableName = null;
		#endregion

		#region constructors
		/// <summary>
		/// Initializes an empty instance of the <see cref="rmwsdlinfo"/> class.
		/// </summary>
		public rmwsdlinfo() : base()
		{
		}
		#endregion
    }
	/// <summary>
	/// Data read/write class for the rmwsdlinfoblob table.
	/// </summary>
	[Serializable()]
	public sealed class rmwsdlinfoblob : Meldanix.Data.DataObject
	{
		#region helper class
		/// <summary>
		/// Static class containing complete constant string column names in this DataObject.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Represents the database table column named 'obblobnum'.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn OBBLOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("obblobnum", _tableDef);
			/// <summary>
			/// Represents the database table column named 'seqnum'.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
			/// <summary>
			/// Represents the database table column named 'obblobdata'.
			/// </summary>
			public static readonly Meldanix.Data.VarcharColumn OBBLOBDATA = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("obblobdata", _tableDef);
			/// <summary>
			/// Represents represents all columns in the database table.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
				OBBLOBNUM,
				SEQNUM,
				OBBLOBDATA });
		}

		/// <summary>
		/// Static class containing complete string constants of the column names of the database table.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string OBBLOBNUM = "obblobnum";		
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string SEQNUM = "seqnum";		
			/// <summary>
			/// The name of a database table column.
			/// </summary>
			public const string OBBLOBDATA = "obblobdata";		
		}
		#endregion

		/// <summary>
		/// Gets the table definition for the database table represented in this data class.
		/// </summary>
		///<returns>The definition of the database table, or null if it doesn't exist.</returns>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

        #region public properties
		/// <summary>
		/// Gets and sets the value of {@link #OBBLOBNUM}.
		/// </summary>
		public long obblobnum
		{
			get { return _obblobnum; }
			// Setting the chunk number moves the row to another group of chunks; the pair with
			// seqnum must stay unique.
			set { base.setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
		}
		/// <summary>
		/// Gets and sets the value of {@link #SEQNUM}.
		/// </summary>
		public long seqnum
		{
			get { return _seqnum; }
			set { base.setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}
		/// <summary>
		/// Gets and sets the value of {@link #OBBLOBDATA}.
		/// </summary>
		public string obblobdata
		{
			get { return _obblobdata; }
			set { base.setFieldIfDifferent(ref _obblobdata, value, "obblobdata"); }
		}

        /// <summary>
        /// Gets the name of the actual table in the database that this class represents.
        /// </summary>
        /// <returns>The name of the database table represented by this class.</returns>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Yields "rmwsdlinfoblob", matching the table definition name.
                    _tableName = typeof(rmwsdlinfoblob).Name;
                }

                return _tableName;
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Initializes the column mapping actions of this class.
        /// </summary>
        /// <param name="builder">The column definition builder actions.</param>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
	        {
				// Same order as the column definitions: key parts first, then the data.
				objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
            });
        }

        /// <summary>
        /// Sets the next primary key sequence value for the object in the specified data source/database.
        /// This method does not do anything for tables with non-standard key generation or index keys tables.   
        /// </summary>
        /// <param name="dataSourceName">The data source/database to set the next sequence value for.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Gets a value indicating whether the object in the specified data source/database should generate sequence keys (for example, not generating sequence keys for Index tables).
        /// Must be overridden in subclasses to return a value other than false.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // As with the settings table, nothing generates keys; callers must supply both
                // obblobnum and seqnum for each chunk row.
                return true;
            }
        }
		
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Three columns; the size must match the definitions filled in below.
            var colsArray = new Meldanix.Data.ColumnDefinition[3];
			colsArray[0] = new Meldanix.Data.ColumnDefinition("obblobnum", Meldanix.Data.DataType.INT);
			colsArray[0].Property = "_obblobnum";
			// obblobnum and seqnum together form the key: one obblobnum groups all chunks of one
			// value, and seqnum orders them within it.
			colsArray[0].IsPrimary = true;
			colsArray[0].IsIdentity = false;
			colsArray[0].MaxNumKey = 0;
			colsArray[1] = new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.INT);
			colsArray[1].Property = "_seqnum";
			// Second part of the composite key; a repeated seqnum under the same obblobnum breaks
			// the unique index below.
			colsArray[1].IsPrimary = true;
			colsArray[1].IsIdentity = false;
			colsArray[1].MaxNumKey = 0;
			// Each chunk holds at most 64000 characters, so a longer value must be split across
			// several rows with rising seqnum, for example 150000 characters take three rows:
			// 64000, 64000 and 22000.
			colsArray[2] = new Meldanix.Data.ColumnDefinition("obblobdata", Meldanix.Data.DataType.VARCHAR, (long)64000);
			colsArray[2].Property = "_obblobdata";
			colsArray[2].IsPrimary = false;
			colsArray[2].IsIdentity = false;
			colsArray[2].MaxNumKey = 0;
			var indexesArray = new Meldanix.Data.IndexDefinition[1];
			// Unique index over both key columns in key order; changing the column order here
			// changes the index itself.
			indexesArray[0] = new Meldanix.Data.IndexDefinition ("rmwsdlinfoblob1", new Meldanix.Data.ColumnDefinition[] { colsArray[0], colsArray[1] }, Meldanix.Data.DbSpace.DBSPACE);
			indexesArray[0].IsUnique = true;

            // The name here must match the class name for the same reason as in rmwsdlinfo.
            return new Meldanix.Data.TableDefinition("rmwsdlinfoblob", colsArray, indexesArray, Meldanix.Data.DbSpace.DBSPACE, typeof(rmwsdlinfoblob), "dranerel");
        }
        #endregion

		#region private vars
		private long _obblobnum;
		private long _seqnum;
		/// <summary>
		/// The chunk data starts from the same shared default as the settings strings, not null.
		/// </summary>
		private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING; 
		#endregion

		#region static vars
		[NonSerialized()]
private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		private static string _tableName = null;
		#endregion

		#region constructors
		/// <summary>
		/// Initializes an empty instance of the <see cref="rmwsdlinfoblob"/> class.
		/// </summary>
		public rmwsdlinfoblob() : base()
		{
		}
		#endregion
    }
}
