using System;
using System.Runtime;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix;


namespace FenteLor
{
	/// <summary>
	/// 
	/// This class contains methods that were written to ease development
	/// using the Object Data Model.  It is meant to setup the way a record
	/// looks in its most minimal form.  The class is based on the Table
	/// chtitemtyperules and can be used to initialize a record
	/// in that table or any other table in the database.
	///
	/// GENERATED CODE: DO NOT EDIT
    /// GENERATED SOURCE: FenteLor.Databaseobjects.CHTItemTypeRules.cs
	///
	/// </summary>
    [Serializable()]
	public sealed class chtitemtyperules : DataObject
	{
        #region Constructors

		public chtitemtyperules() { }

		#endregion
        #region Instance Variables

	    private long _itemtyperulenum = Common.Default.ONBASE_DEFAULT_INT;
	    private long _facilitynum = Common.Default.ONBASE_DEFAULT_INT;
	    private long _dptnum = Common.Default.ONBASE_DEFAULT_INT;
	    private long _unitnum = Common.Default.ONBASE_DEFAULT_INT;
	    private long _admittypenum = Common.Default.ONBASE_DEFAULT_INT;
	    private long _itemtypenum = Common.Default.ONBASE_DEFAULT_INT;
	    private string _notetext = Common.Default.ONBASE_DEFAULT_STRING;
	    private long _dfcytype = Common.Default.ONBASE_DEFAULT_INT;
	    private long _creatbasis = Common.Default.ONBASE_DEFAULT_INT;

		/// <summary>
		/// Table definition
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion

        #region Public Properties

	    public long itemtyperulenum
	    {
	        get { return _itemtyperulenum; }
	        set
            {
                setFieldIfDifferent(ref _itemtyperulenum, value, "itemtyperulenum");
			}
	    }

	    public long facilitynum
	    {
	        get { return _facilitynum; }
	        set
            {
                setFieldIfDifferent(ref _facilitynum, value, "facilitynum");
			}
	    }

	    public long dptnum
	    {
	        get { return _dptnum; }
	        set
            {
                setFieldIfDifferent(ref _dptnum, value, "dptnum");
			}
	    }

	    public long unitnum
	    {
	        get { return _unitnum; }
	        set
            {
                setFieldIfDifferent(ref _unitnum, value, "unitnum");
			}
	    }

	    public long admittypenum
	    {
	        get { return _admittypenum; }
	        set
            {
                setFieldIfDifferent(ref _admittypenum, value, "admittypenum");
			}
	    }

	    public long itemtypenum
	    {
	        get { return _itemtypenum; }
	        set
            {
                setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
			}
	    }

	    public string notetext
	    {
	        get { return _notetext; }
	        set
            {
                setFieldIfDifferent(ref _notetext, value, "notetext");
			}
	    }

	    public long dfcytype
	    {
	        get { return _dfcytype; }
	        set
            {
                setFieldIfDifferent(ref _dfcytype, value, "dfcytype");
			}
	    }

	    public long creatbasis
	    {
	        get { return _creatbasis; }
	        set
            {
                setFieldIfDifferent(ref _creatbasis, value, "creatbasis");
			}
	    }

        #endregion

        #region Table Data

        private static string _tableName;

        /// <summary>
        /// The name of the table this class maps to
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(chtitemtyperules).Name;

                return _tableName;
            }
        }

        public static class Columns
        {
            public static readonly IntegerColumn ITEMTYPERULENUM = DatabaseColumn.Create<IntegerColumn>("itemtyperulenum", _tableDef);
            public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
            public static readonly IntegerColumn DPTNUM = DatabaseColumn.Create<IntegerColumn>("dptnum", _tableDef);
            public static readonly IntegerColumn UNITNUM = DatabaseColumn.Create<IntegerColumn>("unitnum", _tableDef);
            public static readonly IntegerColumn ADMITTYPENUM = DatabaseColumn.Create<IntegerColumn>("admittypenum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly CharColumn NOTETEXT = DatabaseColumn.Create<CharColumn>("notetext", _tableDef);
            public static readonly IntegerColumn DFCYTYPE = DatabaseColumn.Create<IntegerColumn>("dfcytype", _tableDef);
            public static readonly IntegerColumn CREATBASIS = DatabaseColumn.Create<IntegerColumn>("creatbasis", _tableDef);

            /// <summary>
            /// Column references for using this table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { ITEMTYPERULENUM,  FACILITYNUM,  DPTNUM,  UNITNUM,  ADMITTYPENUM,  ITEMTYPENUM,  NOTETEXT,  DFCYTYPE,  CREATBASIS });
        }

        public static class ColumnNames
        {
            public const string ITEMTYPERULENUM = "itemtyperulenum";
            public const string FACILITYNUM = "facilitynum";
            public const string DPTNUM = "dptnum";
            public const string UNITNUM = "unitnum";
            public const string ADMITTYPENUM = "admittypenum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string NOTETEXT = "notetext";
            public const string DFCYTYPE = "dfcytype";
            public const string CREATBASIS = "creatbasis";
        }

        #endregion

        #region Initialization

		/// <summary>
		/// Create the table and indexes definition
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var columnsCollection = new ColumnDefinition[] {
				new ColumnDefinition("itemtyperulenum", DataType.Int) 
				{
                    Property = "_itemtyperulenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 200,
			    },
				new ColumnDefinition("facilitynum", DataType.Int) 
				{
                    Property = "_facilitynum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
				new ColumnDefinition("dptnum", DataType.Int) 
				{
                    Property = "_dptnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
				new ColumnDefinition("unitnum", DataType.Int) 
				{
                    Property = "_unitnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
				new ColumnDefinition("admittypenum", DataType.Int) 
				{
                    Property = "_admittypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
				new ColumnDefinition("itemtypenum", DataType.Int) 
				{
                    Property = "_itemtypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
				new ColumnDefinition("notetext", DataType.Char, 250) 
				{
                    Property = "_notetext",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
				new ColumnDefinition("dfcytype", DataType.Int) 
				{
                    Property = "_dfcytype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
				new ColumnDefinition("creatbasis", DataType.Int) 
				{
                    Property = "_creatbasis",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
			};

			var indexesCollection = new IndexDefinition[] {
				new IndexDefinition("chtitemtyperules1",
					new [] { columnsCollection[0], },
					DbSpace.Data),
			};

			return new TableDefinition(TableName, columnsCollection, indexesCollection, DbSpace.Data, typeof(chtitemtyperules), "dranerel");
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _itemtyperulenum, Columns.ITEMTYPERULENUM);
				objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
				objectMapper.MapColumn(ref _dptnum, Columns.DPTNUM);
				objectMapper.MapColumn(ref _unitnum, Columns.UNITNUM);
				objectMapper.MapColumn(ref _admittypenum, Columns.ADMITTYPENUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _notetext, Columns.NOTETEXT);
				objectMapper.MapColumn(ref _dfcytype, Columns.DFCYTYPE);
				objectMapper.MapColumn(ref _creatbasis, Columns.CREATBASIS);
			});
		}

        /// <summary>
        /// Sets the appropriate 'max num keys' based on the current 
        /// object.  The 'dataSourceName' parameter is the name of the 
        /// database to run the queries against.  It represents the value 
        /// from the databases p table.  For example "OnBase61" .
        /// </summary>
        /// <param name="dataSourceName">Name of the database to run the queries against.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Set the maxnum key for itemtyperulenum
			if (itemtyperulenum == 0)
			{
				itemtyperulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ItemTypeRuleNum);
			}

        }

		/// <summary>
		/// True if this table will be added to a storageSet using updating
		/// transactions.  An example of where this would be the case is for
		/// keyword type and general file format type.  Meaning they would
		/// boost their common transactions without any additional commands.
		/// Or it's an example of a table that should be added to a storage
		/// Set to take advantage of updateTS for the ODBC object
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		#endregion
	}
}
