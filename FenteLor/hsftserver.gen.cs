using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Contains data related to the ftserver table
	/// </summary>
	[Serializable]
    
	public sealed class hsftserver : DataObject
	{
		private long _ftserverid;
		/// <summary>
		/// String columns start at the shared default string instead of null, so a new record has a
		/// non-null value in each string field.
		/// </summary>
		private string _ftserveraddress = Common.Default.ONBASE_DEFAULT_STRING;
		private string _serverfriendlyname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _handlertype;
		private string _path = Common.Default.ONBASE_DEFAULT_STRING;
		private string _uncpath = Common.Default.ONBASE_DEFAULT_STRING;
		private long _maxresults;
		private long _minscore;
		private long _flags1;
		private long _flags2;
		private long _flags3;
		/// <summary>
		/// The primary-key column; it stays 0 until SetMaxnumKey assigns a generated key.
		/// </summary>
		private long _ftservernum;
		private long _flags;
		private System.DateTime _ftserverheartbeat = Common.Default.ONBASE_DEFAULT_DATETIME;
		private static string _tableName;
		
		/// <summary>
		///  Get the list of columns for the hsftserver table
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn FTSERVERID = FTSERVERID = DatabaseColumn.Create<IntegerColumn>("ftserverid", _tableDef);
			public static readonly CharColumn FTSERVERADDRESS = FTSERVERADDRESS = DatabaseColumn.Create<CharColumn>("ftserveraddress", _tableDef);
			public static readonly CharColumn SERVERFRIENDLYNAME = SERVERFRIENDLYNAME = DatabaseColumn.Create<CharColumn>("serverfriendlyname", _tableDef);
			public static readonly IntegerColumn HANDLERTYPE = HANDLERTYPE = DatabaseColumn.Create<IntegerColumn>("handlertype", _tableDef);
			public static readonly CharColumn PATH = PATH = DatabaseColumn.Create<CharColumn>("path", _tableDef);
			public static readonly CharColumn UNCPATH = UNCPATH = DatabaseColumn.Create<CharColumn>("uncpath", _tableDef);
			public static readonly IntegerColumn MAXRESULTS = MAXRESULTS = DatabaseColumn.Create<IntegerColumn>("maxresults", _tableDef);
			public static readonly IntegerColumn MINSCORE = MINSCORE = DatabaseColumn.Create<IntegerColumn>("minscore", _tableDef);
			public static readonly IntegerColumn FLAGS1 = FLAGS1 = DatabaseColumn.Create<IntegerColumn>("flags1", _tableDef);
			public static readonly IntegerColumn FLAGS2 = FLAGS2 = DatabaseColumn.Create<IntegerColumn>("flags2", _tableDef);
			public static readonly IntegerColumn FLAGS3 = FLAGS3 = DatabaseColumn.Create<IntegerColumn>("flags3", _tableDef);
			/// <summary>
			/// Built from _tableDef; the name must match the primary column in initTableDef.
			/// </summary>
			public static readonly IntegerColumn FTSERVERNUM = FTSERVERNUM = DatabaseColumn.Create<IntegerColumn>("ftservernum", _tableDef);
			public static readonly IntegerColumn FLAGS = FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly DateTimeColumn FTSERVERHEARTBEAT = FTSERVERHEARTBEAT = DatabaseColumn.Create<DateTimeColumn>("ftserverheartbeat", _tableDef);

			/// <summary>
			/// The list follows definition order, with FTSERVERNUM at position 11, which is the
			/// position the index in initTableDef refers to.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(FTSERVERID, FTSERVERADDRESS, SERVERFRIENDLYNAME, HANDLERTYPE, PATH, UNCPATH, MAXRESULTS, MINSCORE, FLAGS1, FLAGS2, FLAGS3, FTSERVERNUM, FLAGS, FTSERVERHEARTBEAT); 
		}

		/// <summary>
		/// Contains the list of column names as string constants
		/// </summary>
		public static class ColumnNames
		{
			public const string FTSERVERID = "ftserverid";
			public const string FTSERVERADDRESS = "ftserveraddress";
			public const string SERVERFRIENDLYNAME = "serverfriendlyname";
			public const string HANDLERTYPE = "handlertype";
			public const string PATH = "path";
			public const string UNCPATH = "uncpath";
			public const string MAXRESULTS = "maxresults";
			public const string MINSCORE = "minscore";
			public const string FLAGS1 = "flags1";
			public const string FLAGS2 = "flags2";
			public const string FLAGS3 = "flags3";
			public const string FTSERVERNUM = "ftservernum";
			public const string FLAGS = "flags";
			public const string FTSERVERHEARTBEAT = "ftserverheartbeat";
		}
		
		
        /// <summary>
		///  Get the table's definition
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


#region Properties

        /// <summary>
		/// Gets or sets the value for the FTSERVERID column
		/// </summary>
		public System.Int64 ftserverid
        {
            get { return _ftserverid; }
            set { setFieldIfDifferent(ref _ftserverid, value, "ftserverid"); }
        }
        /// <summary>
		/// Gets or sets the value for the FTSERVERADDRESS column
		/// </summary>
		public System.String ftserveraddress
        {
            get { return _ftserveraddress; }
            set { setFieldIfDifferent(ref _ftserveraddress, value, "ftserveraddress"); }
        }
        /// <summary>
		/// Gets or sets the value for the SERVERFRIENDLYNAME column
		/// </summary>
		public System.String serverfriendlyname
        {
            get { return _serverfriendlyname; }
            set { setFieldIfDifferent(ref _serverfriendlyname, value, "serverfriendlyname"); }
        }
        /// <summary>
		/// Gets or sets the value for the HANDLERTYPE column
		/// </summary>
		public System.Int64 handlertype
        {
            get { return _handlertype; }
            set { setFieldIfDifferent(ref _handlertype, value, "handlertype"); }
        }
        /// <summary>
		/// Gets or sets the value for the PATH column
		/// </summary>
		public System.String path
        {
            get { return _path; }
            set { setFieldIfDifferent(ref _path, value, "path"); }
        }
        /// <summary>
		/// Gets or sets the value for the UNCPATH column
		/// </summary>
		public System.String uncpath
        {
            get { return _uncpath; }
            set { setFieldIfDifferent(ref _uncpath, value, "uncpath"); }
        }
        /// <summary>
		/// Gets or sets the value for the MAXRESULTS column
		/// </summary>
		public System.Int64 maxresults
        {
            get { return _maxresults; }
            set { setFieldIfDifferent(ref _maxresults, value, "maxresults"); }
        }
        /// <summary>
		/// Gets or sets the value for the MINSCORE column
		/// </summary>
		public System.Int64 minscore
        {
            get { return _minscore; }
            set { setFieldIfDifferent(ref _minscore, value, "minscore"); }
        }
        /// <summary>
		/// Gets or sets the value for the FLAGS1 column
		/// </summary>
		public System.Int64 flags1
        {
            get { return _flags1; }
            set { setFieldIfDifferent(ref _flags1, value, "flags1"); }
        }
        /// <summary>
		/// Gets or sets the value for the FLAGS2 column
		/// </summary>
		public System.Int64 flags2
        {
            get { return _flags2; }
            set { setFieldIfDifferent(ref _flags2, value, "flags2"); }
        }
        /// <summary>
		/// Gets or sets the value for the FLAGS3 column
		/// </summary>
		public System.Int64 flags3
        {
            get { return _flags3; }
            set { setFieldIfDifferent(ref _flags3, value, "flags3"); }
        }
        /// <summary>
		/// Gets or sets the value for the FTSERVERNUM column
		/// </summary>
		public System.Int64 ftservernum
        {
            get { return _ftservernum; }
            set { setFieldIfDifferent(ref _ftservernum, value, "ftservernum"); }
        }
        /// <summary>
		/// Gets or sets the value for the FLAGS column
		/// </summary>
		public System.Int64 flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        /// <summary>
		/// Gets or sets the value for the FTSERVERHEARTBEAT column
		/// </summary>
		public System.DateTime ftserverheartbeat
        {
            get { return _ftserverheartbeat; }
            set { setFieldIfDifferent(ref _ftserverheartbeat, value, "ftserverheartbeat"); }
        }
#endregion

        /// <summary>
		///  Gets the corresponding table name for the object
		/// </summary>
		public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(hsftserver).Name;
                }
                return _tableName;
            }
        }

        //Set local attributes into a mapper
		/// <summary>
		/// Initialize the columns
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
		    // All fourteen fields are mapped by reference; leaving one out would stop it from
		    // loading or saving even though its column is still defined.
		    builder.SetMapAction((objectMapper) =>
		    {
		         objectMapper.MapColumn(ref this._ftserverid, Columns.FTSERVERID);
		         objectMapper.MapColumn(ref this._ftserveraddress, Columns.FTSERVERADDRESS);
		         objectMapper.MapColumn(ref this._serverfriendlyname, Columns.SERVERFRIENDLYNAME);
		         objectMapper.MapColumn(ref this._handlertype, Columns.HANDLERTYPE);
		         objectMapper.MapColumn(ref this._path, Columns.PATH);
		         objectMapper.MapColumn(ref this._uncpath, Columns.UNCPATH);
		         objectMapper.MapColumn(ref this._maxresults, Columns.MAXRESULTS);
		         objectMapper.MapColumn(ref this._minscore, Columns.MINSCORE);
		         objectMapper.MapColumn(ref this._flags1, Columns.FLAGS1);
		         objectMapper.MapColumn(ref this._flags2, Columns.FLAGS2);
		         objectMapper.MapColumn(ref this._flags3, Columns.FLAGS3);
		         objectMapper.MapColumn(ref this._ftservernum, Columns.FTSERVERNUM);
		         objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
		         objectMapper.MapColumn(ref this._ftserverheartbeat, Columns.FTSERVERHEARTBEAT);
		    });
		}
		
		/// <summary>
		/// Callback for custom primary key generation
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero counts as unset: only then is a key generated. A caller-supplied nonzero number
			// is kept, and calling the method again after a key is assigned does nothing.
			if (this.ftservernum == 0)
			{
				// The key comes from the legacy key counter for this data source, so it is drawn
				// from the same sequence as other keys for that data source, not computed in this
				// class.
				// Assigning through the property instead of the field goes through
				// setFieldIfDifferent, so the change is tracked like any other column update.
				this.ftservernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FTServerNum);
			}
		}

		/// <summary>
		/// Gets a flag determining whether to use the non-standard key generation
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// Returns false even though SetMaxnumKey produces a key here, so which generation path
			// runs is decided by code outside this class.
			get { return false; }
		}

        [NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Each column's Property is set to "_" plus its name, so each backing field name has to
		/// match its column name exactly.
		/// </summary>
		internal static TableDefinition initTableDef()
        {
            var columnDefinitions = new ColumnDefinition[]
            {
				new ColumnDefinition("ftserverid", DataType.Integer),
				new ColumnDefinition("ftserveraddress", DataType.Char, 255),
				new ColumnDefinition("serverfriendlyname", DataType.Char, 255),
				new ColumnDefinition("handlertype", DataType.Integer),
				new ColumnDefinition("path", DataType.Char, 255),
				new ColumnDefinition("uncpath", DataType.Char, 255),
				new ColumnDefinition("maxresults", DataType.Integer),
				new ColumnDefinition("minscore", DataType.Integer),
				new ColumnDefinition("flags1", DataType.Integer),
				new ColumnDefinition("flags2", DataType.Integer),
				new ColumnDefinition("flags3", DataType.Integer),
				new ColumnDefinition("ftservernum", DataType.Integer) {IsPrimary = true, MaxNumKey = 545},
				new ColumnDefinition("flags", DataType.Integer),
				new ColumnDefinition("ftserverheartbeat", DataType.DateTime),
            };
            
            for (var i = 0; i < columnDefinitions.Length; i++)
            {
                columnDefinitions[i].Property = $"_{columnDefinitions[i].ColumnName}";
			};
            
            // The index points at position 11, ftservernum. Inserting or removing a column before
            // it in the array moves the index to a different column.
            var indexDefinitions = new IndexDefinition[]
            {
				new IndexDefinition("hsftserver2", new[]
				{	
					columnDefinitions[11],	
				}, DbSpace.Table),
			};
            
			return new TableDefinition("hsftserver", columnDefinitions, indexDefinitions, DbSpace.Table, typeof(hsftserver), "dranerel");
        }

        // Default constructor
		public hsftserver()
		{
			
		}

    }
}
