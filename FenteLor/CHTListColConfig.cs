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
	/// chtlistcolconfig and can be used to initialize a record
	/// in that table or any other table in the database.
	///
	/// GENERATED CODE: DO NOT EDIT
    /// GENERATED SOURCE: FenteLor.Databaseobjects.CHTListColConfig.cs
	///
	/// </summary>
    [Serializable()]
	public sealed class chtlistcolconfig : DataObject
	{
        #region Constructors

		public chtlistcolconfig() { }

		#endregion
        #region Instance Variables

	    private long _seqnum = Common.Default.ONBASE_DEFAULT_INT;
	    private long _uicontext = Common.Default.ONBASE_DEFAULT_INT;
	    private long _fieldnum = Common.Default.ONBASE_DEFAULT_INT;
	    private long _flags = Common.Default.ONBASE_DEFAULT_INT;
	    private long _chtlistcolenabled = Common.Default.ONBASE_DEFAULT_INT;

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

	    public long seqnum
	    {
	        get { return _seqnum; }
	        set
            {
                setFieldIfDifferent(ref _seqnum, value, "seqnum");
			}
	    }

	    public long uicontext
	    {
	        get { return _uicontext; }
	        set
            {
                setFieldIfDifferent(ref _uicontext, value, "uicontext");
			}
	    }

	    public long fieldnum
	    {
	        get { return _fieldnum; }
	        set
            {
                setFieldIfDifferent(ref _fieldnum, value, "fieldnum");
			}
	    }

	    public long flags
	    {
	        get { return _flags; }
	        set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
			}
	    }

	    public long chtlistcolenabled
	    {
	        get { return _chtlistcolenabled; }
	        set
            {
                setFieldIfDifferent(ref _chtlistcolenabled, value, "chtlistcolenabled");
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
                    _tableName = typeof(chtlistcolconfig).Name;

                return _tableName;
            }
        }

        public static class Columns
        {
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn UICONTEXT = DatabaseColumn.Create<IntegerColumn>("uicontext", _tableDef);
            public static readonly IntegerColumn FIELDNUM = DatabaseColumn.Create<IntegerColumn>("fieldnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn CHTLISTCOLENABLED = DatabaseColumn.Create<IntegerColumn>("chtlistcolenabled", _tableDef);

            /// <summary>
            /// Column references for using this table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { SEQNUM,  UICONTEXT,  FIELDNUM,  FLAGS,  CHTLISTCOLENABLED });
        }

        public static class ColumnNames
        {
            public const string SEQNUM = "seqnum";
            public const string UICONTEXT = "uicontext";
            public const string FIELDNUM = "fieldnum";
            public const string FLAGS = "flags";
            public const string CHTLISTCOLENABLED = "chtlistcolenabled";
        }

        #endregion

        #region Initialization

		/// <summary>
		/// Create the table and indexes definition
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var columnsCollection = new ColumnDefinition[] {
				new ColumnDefinition("seqnum", DataType.Int) 
				{
                    Property = "_seqnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
				new ColumnDefinition("uicontext", DataType.Int) 
				{
                    Property = "_uicontext",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
				new ColumnDefinition("fieldnum", DataType.Int) 
				{
                    Property = "_fieldnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
				new ColumnDefinition("flags", DataType.Int) 
				{
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
				new ColumnDefinition("chtlistcolenabled", DataType.Int) 
				{
                    Property = "_chtlistcolenabled",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
			};

			var indexesCollection = new IndexDefinition[] {
				new IndexDefinition("chtlistcolconfig1",
					new [] { columnsCollection[1], },
					DbSpace.Data),
				new IndexDefinition("chtlistcolconfig2",
					new [] { columnsCollection[2], },
					DbSpace.Data),
			};

			return new TableDefinition(TableName, columnsCollection, indexesCollection, DbSpace.Data, typeof(chtlistcolconfig), "dranerel");
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _uicontext, Columns.UICONTEXT);
				objectMapper.MapColumn(ref _fieldnum, Columns.FIELDNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _chtlistcolenabled, Columns.CHTLISTCOLENABLED);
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
