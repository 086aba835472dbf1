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
	/// chtlcstatexdoctype and can be used to initialize a record
	/// in that table or any other table in the database.
	///
	/// GENERATED CODE: DO NOT EDIT
    /// GENERATED SOURCE: FenteLor.Databaseobjects.CHTLcStateXDocType.cs
	///
	/// </summary>
    [Serializable()]
	public sealed class chtlcstatexdoctype : DataObject
	{
        #region Constructors

		public chtlcstatexdoctype() { }

		#endregion
        #region Instance Variables

	    private long _itemtypenum = Common.Default.ONBASE_DEFAULT_INT;
	    private long _lcnum = Common.Default.ONBASE_DEFAULT_INT;
	    private long _statenum = Common.Default.ONBASE_DEFAULT_INT;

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

	    public long itemtypenum
	    {
	        get { return _itemtypenum; }
	        set
            {
                setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
			}
	    }

	    public long lcnum
	    {
	        get { return _lcnum; }
	        set
            {
                setFieldIfDifferent(ref _lcnum, value, "lcnum");
			}
	    }

	    public long statenum
	    {
	        get { return _statenum; }
	        set
            {
                setFieldIfDifferent(ref _statenum, value, "statenum");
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
                    _tableName = typeof(chtlcstatexdoctype).Name;

                return _tableName;
            }
        }

        public static class Columns
        {
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
            public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);

            /// <summary>
            /// Column references for using this table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { ITEMTYPENUM,  LCNUM,  STATENUM });
        }

        public static class ColumnNames
        {
            public const string ITEMTYPENUM = "itemtypenum";
            public const string LCNUM = "lcnum";
            public const string STATENUM = "statenum";
        }

        #endregion

        #region Initialization

		/// <summary>
		/// Create the table and indexes definition
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var columnsCollection = new ColumnDefinition[] {
				new ColumnDefinition("itemtypenum", DataType.Int) 
				{
                    Property = "_itemtypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
				new ColumnDefinition("lcnum", DataType.Int) 
				{
                    Property = "_lcnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
				new ColumnDefinition("statenum", DataType.Int) 
				{
                    Property = "_statenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
			    },
			};

			var indexesCollection = new IndexDefinition[] {
				new IndexDefinition("chtlcstatexdoctype1",
					new [] { columnsCollection[0], },
					DbSpace.DbDefault),
			};

			return new TableDefinition(TableName, columnsCollection, indexesCollection, DbSpace.DbDefault, typeof(chtlcstatexdoctype), "dranerel");
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
				objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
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
