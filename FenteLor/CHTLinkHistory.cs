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
	/// chtlinkhistory and can be used to initialize a record
	/// in that table or any other table in the database.
	///
	/// GENERATED CODE: DO NOT EDIT
    /// GENERATED SOURCE: FenteLor.Databaseobjects.CHTLinkHistory.cs
	///
	/// </summary>
    [Serializable()]
	public sealed class chtlinkhistory : DataObject
	{
        #region Constructors

		public chtlinkhistory() { }

		#endregion
        #region Instance Variables

	    private long _chtnum = Common.Default.ONBASE_DEFAULT_INT;
	    private string _delmpinumber = Common.Default.ONBASE_DEFAULT_STRING;
	    private string _delmedrecnumber = Common.Default.ONBASE_DEFAULT_STRING;
	    private string _delchttitle = Common.Default.ONBASE_DEFAULT_STRING;
	    private DateTime _changedate = Common.Default.ONBASE_DEFAULT_DATETIME;
	    private long _changeusernum = Common.Default.ONBASE_DEFAULT_INT;
	    private long _delchtnum = Common.Default.ONBASE_DEFAULT_INT;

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

	    public long chtnum
	    {
	        get { return _chtnum; }
	        set
            {
                setFieldIfDifferent(ref _chtnum, value, "chtnum");
			}
	    }

	    public string delmpinumber
	    {
	        get { return _delmpinumber; }
	        set
            {
                setFieldIfDifferent(ref _delmpinumber, value, "delmpinumber");
			}
	    }

	    public string delmedrecnumber
	    {
	        get { return _delmedrecnumber; }
	        set
            {
                setFieldIfDifferent(ref _delmedrecnumber, value, "delmedrecnumber");
			}
	    }

	    public string delchttitle
	    {
	        get { return _delchttitle; }
	        set
            {
                setFieldIfDifferent(ref _delchttitle, value, "delchttitle");
			}
	    }

	    public DateTime changedate
	    {
	        get { return _changedate; }
	        set
            {
                setFieldIfDifferent(ref _changedate, value, "changedate");
			}
	    }

	    public long changeusernum
	    {
	        get { return _changeusernum; }
	        set
            {
                setFieldIfDifferent(ref _changeusernum, value, "changeusernum");
			}
	    }

	    public long delchtnum
	    {
	        get { return _delchtnum; }
	        set
            {
                setFieldIfDifferent(ref _delchtnum, value, "delchtnum");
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
                    _tableName = typeof(chtlinkhistory).Name;

                return _tableName;
            }
        }

        public static class Columns
        {
            public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
            public static readonly CharColumn DELMPINUMBER = DatabaseColumn.Create<CharColumn>("delmpinumber", _tableDef);
            public static readonly CharColumn DELMEDRECNUMBER = DatabaseColumn.Create<CharColumn>("delmedrecnumber", _tableDef);
            public static readonly CharColumn DELCHTTITLE = DatabaseColumn.Create<CharColumn>("delchttitle", _tableDef);
            public static readonly DateTimeColumn CHANGEDATE = DatabaseColumn.Create<DateTimeColumn>("changedate", _tableDef);
            public static readonly IntegerColumn CHANGEUSERNUM = DatabaseColumn.Create<IntegerColumn>("changeusernum", _tableDef);
            public static readonly IntegerColumn DELCHTNUM = DatabaseColumn.Create<IntegerColumn>("delchtnum", _tableDef);

            /// <summary>
            /// Column references for using this table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { CHTNUM,  DELMPINUMBER,  DELMEDRECNUMBER,  DELCHTTITLE,  CHANGEDATE,  CHANGEUSERNUM,  DELCHTNUM });
        }

        public static class ColumnNames
        {
            public const string CHTNUM = "chtnum";
            public const string DELMPINUMBER = "delmpinumber";
            public const string DELMEDRECNUMBER = "delmedrecnumber";
            public const string DELCHTTITLE = "delchttitle";
            public const string CHANGEDATE = "changedate";
            public const string CHANGEUSERNUM = "changeusernum";
            public const string DELCHTNUM = "delchtnum";
        }

        #endregion

        #region Initialization

		/// <summary>
		/// Create the table and indexes definition
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var columnsCollection = new ColumnDefinition[] {
				new ColumnDefinition("chtnum", DataType.Int) 
				{
                    Property = "_chtnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
				new ColumnDefinition("delmpinumber", DataType.Char, 20) 
				{
                    Property = "_delmpinumber",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
				new ColumnDefinition("delmedrecnumber", DataType.Char, 20) 
				{
                    Property = "_delmedrecnumber",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
				new ColumnDefinition("delchttitle", DataType.Char, 100) 
				{
                    Property = "_delchttitle",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
				new ColumnDefinition("changedate", DataType.DateTime) 
				{
                    Property = "_changedate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
				new ColumnDefinition("changeusernum", DataType.Int) 
				{
                    Property = "_changeusernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
				new ColumnDefinition("delchtnum", DataType.Int) 
				{
                    Property = "_delchtnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
			};

			var indexesCollection = new IndexDefinition[] {
				new IndexDefinition("chtlinkhistory1",
					new [] { columnsCollection[0], },
					DbSpace.DbDefault),
			};

			return new TableDefinition(TableName, columnsCollection, indexesCollection, DbSpace.DbDefault, typeof(chtlinkhistory), "dranerel");
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
				objectMapper.MapColumn(ref _delmpinumber, Columns.DELMPINUMBER);
				objectMapper.MapColumn(ref _delmedrecnumber, Columns.DELMEDRECNUMBER);
				objectMapper.MapColumn(ref _delchttitle, Columns.DELCHTTITLE);
				objectMapper.MapColumn(ref _changedate, Columns.CHANGEDATE);
				objectMapper.MapColumn(ref _changeusernum, Columns.CHANGEUSERNUM);
				objectMapper.MapColumn(ref _delchtnum, Columns.DELCHTNUM);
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
