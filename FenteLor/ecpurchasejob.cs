/*
 * Maps one row of the ecpurchasejob table to an object: twenty typed properties hold the job's
 * keys, ship-to name, address and phone, creation and processing details, each backed by a private
 * field. The static table definition built by initTableDef is shared by GetTableDefinition and by
 * every typed handle in Columns. InitializeColumns pairs each field with its handle for the
 * mapper. SetMaxnumKey fills the primary key from the legacy key generator only while it is still
 * zero. Adding a column means changing the property, field, Columns, All, ColumnNames, the map
 * action and initTableDef together, because nothing ties these names together at compile time.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class ecpurchasejob : DataObject
	{
		#region Public Properties
		/// <summary>
		/// Returns the single static definition built at type initialization, so every instance
		/// reports the same table, columns and indexes.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long ecpurchasejobnum
		{
			get { return _ecpurchasejobnum; }
			// Every setter passes its column name as a literal string to setFieldIfDifferent, and
			// the compiler does not check that literal against ColumnNames, so renaming a column
			// means changing the string here as well.
			set { setFieldIfDifferent( ref _ecpurchasejobnum, value, "ecpurchasejobnum" ); }
		}
		public long ecpurchasenum
		{
			get { return _ecpurchasenum; }
			set { setFieldIfDifferent( ref _ecpurchasenum, value, "ecpurchasenum" ); }
		}
		public long ecusernum
		{
			get { return _ecusernum; }
			set { setFieldIfDifferent( ref _ecusernum, value, "ecusernum" ); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent( ref _flags, value, "flags" ); }
		}
		public string ecshiptoaddress1
		{
			get { return _ecshiptoaddress1; }
			set { setFieldIfDifferent( ref _ecshiptoaddress1, value, "ecshiptoaddress1" ); }
		}
		public string ecshiptoaddress2
		{
			get { return _ecshiptoaddress2; }
			set { setFieldIfDifferent( ref _ecshiptoaddress2, value, "ecshiptoaddress2" ); }
		}
		public string ecshiptoaddress3
		{
			get { return _ecshiptoaddress3; }
			set { setFieldIfDifferent( ref _ecshiptoaddress3, value, "ecshiptoaddress3" ); }
		}
		public string ecshiptocity
		{
			get { return _ecshiptocity; }
			set { setFieldIfDifferent( ref _ecshiptocity, value, "ecshiptocity" ); }
		}
		public string ecshiptostate
		{
			get { return _ecshiptostate; }
			set { setFieldIfDifferent( ref _ecshiptostate, value, "ecshiptostate" ); }
		}
		public string ecshiptozipcode
		{
			get { return _ecshiptozipcode; }
			set { setFieldIfDifferent( ref _ecshiptozipcode, value, "ecshiptozipcode" ); }
		}
		public string ecshiptocountry
		{
			get { return _ecshiptocountry; }
			set { setFieldIfDifferent( ref _ecshiptocountry, value, "ecshiptocountry" ); }
		}
		public DateTime createdate
		{
			get { return _createdate; }
			set { setFieldIfDifferent( ref _createdate, value, "createdate" ); }
		}
		public DateTime processeddate
		{
			get { return _processeddate; }
			set { setFieldIfDifferent( ref _processeddate, value, "processeddate" ); }
		}
		public long processedbyusernum
		{
			get { return _processedbyusernum; }
			set { setFieldIfDifferent( ref _processedbyusernum, value, "processedbyusernum" ); }
		}
		public long processedstatus
		{
			get { return _processedstatus; }
			set { setFieldIfDifferent( ref _processedstatus, value, "processedstatus" ); }
		}
		public string usertrackingdata
		{
			get { return _usertrackingdata; }
			set { setFieldIfDifferent( ref _usertrackingdata, value, "usertrackingdata" ); }
		}
		public string ecshiptofirstname
		{
			get { return _ecshiptofirstname; }
			set { setFieldIfDifferent( ref _ecshiptofirstname, value, "ecshiptofirstname" ); }
		}
		public string ecshiptomiddlename
		{
			get { return _ecshiptomiddlename; }
			set { setFieldIfDifferent( ref _ecshiptomiddlename, value, "ecshiptomiddlename" ); }
		}
		public string ecshiptolastname
		{
			get { return _ecshiptolastname; }
			set { setFieldIfDifferent( ref _ecshiptolastname, value, "ecshiptolastname" ); }
		}
		public string ecshiptophone
		{
			get { return _ecshiptophone; }
			set { setFieldIfDifferent( ref _ecshiptophone, value, "ecshiptophone" ); }
		}

		#endregion Public Properties

		#region Private Properties
		/// <summary>
		/// Numeric fields are left at 0, and for _ecpurchasejobnum that zero is what SetMaxnumKey
		/// reads as no key assigned yet.
		/// </summary>
		private long _ecpurchasejobnum;
		private long _ecpurchasenum;
		private long _ecusernum;
		private long _flags;
		/// <summary>
		/// Text fields start at the shared default string rather than null, so a newly built object
		/// holds that value in every text field it never sets.
		/// </summary>
		private string _ecshiptoaddress1 = Default.ONBASE_DEFAULT_STRING;
		private string _ecshiptoaddress2 = Default.ONBASE_DEFAULT_STRING;
		private string _ecshiptoaddress3 = Default.ONBASE_DEFAULT_STRING;
		private string _ecshiptocity = Default.ONBASE_DEFAULT_STRING;
		private string _ecshiptostate = Default.ONBASE_DEFAULT_STRING;
		private string _ecshiptozipcode = Default.ONBASE_DEFAULT_STRING;
		private string _ecshiptocountry = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Both date fields are likewise set from the shared default date rather than left at
		/// default(DateTime).
		/// </summary>
		private DateTime _createdate = Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _processeddate = Default.ONBASE_DEFAULT_DATETIME;
		private long _processedbyusernum;
		private long _processedstatus;
		private string _usertrackingdata = Default.ONBASE_DEFAULT_STRING;
		private string _ecshiptofirstname = Default.ONBASE_DEFAULT_STRING;
		private string _ecshiptomiddlename = Default.ONBASE_DEFAULT_STRING;
		private string _ecshiptolastname = Default.ONBASE_DEFAULT_STRING;
		private string _ecshiptophone = Default.ONBASE_DEFAULT_STRING;
		#endregion Private Properties

		#region Public Static Constants
		/// <summary>
		/// Typed column handles, each created against _tableDef by column name. Reading any of them
		/// first runs this nested class's initializer, which reads the outer _tableDef and so
		/// triggers the outer type initializer. That works only because initTableDef never touches
		/// Columns; if it did, Columns would read _tableDef while it is still null.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// These name strings must match the names in initTableDef and ColumnNames exactly,
			/// since each handle is looked up by its string alone.
			/// </summary>
			public static readonly IntegerColumn
						ECPURCHASEJOBNUM = DatabaseColumn.Create<IntegerColumn>( "ecpurchasejobnum", _tableDef ),
						ECPURCHASENUM = DatabaseColumn.Create<IntegerColumn>( "ecpurchasenum", _tableDef ),
						ECUSERNUM = DatabaseColumn.Create<IntegerColumn>( "ecusernum", _tableDef ),
						FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
			public static readonly CharColumn
						ECSHIPTOADDRESS1 = DatabaseColumn.Create<CharColumn>( "ecshiptoaddress1", _tableDef ),
						ECSHIPTOADDRESS2 = DatabaseColumn.Create<CharColumn>( "ecshiptoaddress2", _tableDef ),
						ECSHIPTOADDRESS3 = DatabaseColumn.Create<CharColumn>( "ecshiptoaddress3", _tableDef ),
						ECSHIPTOCITY = DatabaseColumn.Create<CharColumn>( "ecshiptocity", _tableDef ),
						ECSHIPTOSTATE = DatabaseColumn.Create<CharColumn>( "ecshiptostate", _tableDef ),
						ECSHIPTOZIPCODE = DatabaseColumn.Create<CharColumn>( "ecshiptozipcode", _tableDef ),
						ECSHIPTOCOUNTRY = DatabaseColumn.Create<CharColumn>( "ecshiptocountry", _tableDef );
			public static readonly DateTimeColumn
						CREATEDATE = DatabaseColumn.Create<DateTimeColumn>( "createdate", _tableDef ),
						PROCESSEDDATE = DatabaseColumn.Create<DateTimeColumn>( "processeddate", _tableDef );
			public static readonly IntegerColumn
						PROCESSEDBYUSERNUM = DatabaseColumn.Create<IntegerColumn>( "processedbyusernum", _tableDef ),
						PROCESSEDSTATUS = DatabaseColumn.Create<IntegerColumn>( "processedstatus", _tableDef );
			public static readonly CharColumn
						USERTRACKINGDATA = DatabaseColumn.Create<CharColumn>( "usertrackingdata", _tableDef ),
						ECSHIPTOFIRSTNAME = DatabaseColumn.Create<CharColumn>( "ecshiptofirstname", _tableDef ),
						ECSHIPTOMIDDLENAME = DatabaseColumn.Create<CharColumn>( "ecshiptomiddlename", _tableDef ),
						ECSHIPTOLASTNAME = DatabaseColumn.Create<CharColumn>( "ecshiptolastname", _tableDef ),
						ECSHIPTOPHONE = DatabaseColumn.Create<CharColumn>( "ecshiptophone", _tableDef );
			/// <summary>
			/// All lists the twenty handles in the same order as the definition's column array and
			/// the map action.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[]
				{
					ECPURCHASEJOBNUM,
					ECPURCHASENUM,
					ECUSERNUM,
					FLAGS,
					ECSHIPTOADDRESS1,
					ECSHIPTOADDRESS2,
					ECSHIPTOADDRESS3,
					ECSHIPTOCITY,
					ECSHIPTOSTATE,
					ECSHIPTOZIPCODE,
					ECSHIPTOCOUNTRY,
					CREATEDATE,
					PROCESSEDDATE,
					PROCESSEDBYUSERNUM,
					PROCESSEDSTATUS,
					USERTRACKINGDATA,
					ECSHIPTOFIRSTNAME,
					ECSHIPTOMIDDLENAME,
					ECSHIPTOLASTNAME,
					ECSHIPTOPHONE
				} );
		}
		/// <summary>
		/// The same twenty names as compile-time constants, usable where C# requires a constant,
		/// such as attribute arguments or switch labels.
		/// </summary>
		public static class ColumnNames
		{
			public const string ECPURCHASEJOBNUM = "ecpurchasejobnum";
			public const string ECPURCHASENUM = "ecpurchasenum";
			public const string ECUSERNUM = "ecusernum";
			public const string FLAGS = "flags";
			public const string ECSHIPTOADDRESS1 = "ecshiptoaddress1";
			public const string ECSHIPTOADDRESS2 = "ecshiptoaddress2";
			public const string ECSHIPTOADDRESS3 = "ecshiptoaddress3";
			public const string ECSHIPTOCITY = "ecshiptocity";
			public const string ECSHIPTOSTATE = "ecshiptostate";
			public const string ECSHIPTOZIPCODE = "ecshiptozipcode";
			public const string ECSHIPTOCOUNTRY = "ecshiptocountry";
			public const string CREATEDATE = "createdate";
			public const string PROCESSEDDATE = "processeddate";
			public const string PROCESSEDBYUSERNUM = "processedbyusernum";
			public const string PROCESSEDSTATUS = "processedstatus";
			public const string USERTRACKINGDATA = "usertrackingdata";
			public const string ECSHIPTOFIRSTNAME = "ecshiptofirstname";
			public const string ECSHIPTOMIDDLENAME = "ecshiptomiddlename";
			public const string ECSHIPTOLASTNAME = "ecshiptolastname";
			public const string ECSHIPTOPHONE = "ecshiptophone";
		}
		#endregion Public Static Constants

		#region Table Information
		/// <summary>
		/// Registers a mapping callback rather than running it. The lambda captures this instance
		/// and passes each field by ref, so each time the mapper runs it can read or write this
		/// object's own fields directly.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Each field is paired with the handle of the same name. A field left out here would
			// be missing from the mapping even though it still has a property and a column
			// definition.
			builder.SetMapAction( objectMapper =>
				{
					objectMapper.MapColumn( ref _ecpurchasejobnum, ecpurchasejob.Columns.ECPURCHASEJOBNUM );
					objectMapper.MapColumn( ref _ecpurchasenum, ecpurchasejob.Columns.ECPURCHASENUM );
					objectMapper.MapColumn( ref _ecusernum, ecpurchasejob.Columns.ECUSERNUM );
					objectMapper.MapColumn( ref _flags, ecpurchasejob.Columns.FLAGS );
					objectMapper.MapColumn( ref _ecshiptoaddress1, ecpurchasejob.Columns.ECSHIPTOADDRESS1 );
					objectMapper.MapColumn( ref _ecshiptoaddress2, ecpurchasejob.Columns.ECSHIPTOADDRESS2 );
					objectMapper.MapColumn( ref _ecshiptoaddress3, ecpurchasejob.Columns.ECSHIPTOADDRESS3 );
					objectMapper.MapColumn( ref _ecshiptocity, ecpurchasejob.Columns.ECSHIPTOCITY );
					objectMapper.MapColumn( ref _ecshiptostate, ecpurchasejob.Columns.ECSHIPTOSTATE );
					objectMapper.MapColumn( ref _ecshiptozipcode, ecpurchasejob.Columns.ECSHIPTOZIPCODE );
					objectMapper.MapColumn( ref _ecshiptocountry, ecpurchasejob.Columns.ECSHIPTOCOUNTRY );
					objectMapper.MapColumn( ref _createdate, ecpurchasejob.Columns.CREATEDATE );
					objectMapper.MapColumn( ref _processeddate, ecpurchasejob.Columns.PROCESSEDDATE );
					objectMapper.MapColumn( ref _processedbyusernum, ecpurchasejob.Columns.PROCESSEDBYUSERNUM );
					objectMapper.MapColumn( ref _processedstatus, ecpurchasejob.Columns.PROCESSEDSTATUS );
					objectMapper.MapColumn( ref _usertrackingdata, ecpurchasejob.Columns.USERTRACKINGDATA );
					objectMapper.MapColumn( ref _ecshiptofirstname, ecpurchasejob.Columns.ECSHIPTOFIRSTNAME );
					objectMapper.MapColumn( ref _ecshiptomiddlename, ecpurchasejob.Columns.ECSHIPTOMIDDLENAME );
					objectMapper.MapColumn( ref _ecshiptolastname, ecpurchasejob.Columns.ECSHIPTOLASTNAME );
					objectMapper.MapColumn( ref _ecshiptophone, ecpurchasejob.Columns.ECSHIPTOPHONE );
				} );
		}
		/// <summary>
		/// Assigned once by the type initializer, before any static member of this class is used.
		/// The handles in Columns depend on it being set.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Lazily caches the class name "ecpurchasejob", the same string passed as the table name
		/// in initTableDef. Threads racing on first use each store that same string, so the result
		/// does not depend on which one wins.
		/// </summary>
		public static string TableName
		{
			get
			{
				if( _tableName == null )
				{
					_tableName = typeof( ecpurchasejob ).Name;
				}
				return _tableName;
			}
		}
		private static string _tableName = null;


		/// <summary>
		/// Assigns a primary key drawn from the legacy key generator for the named data source, but
		/// only while ecpurchasejobnum is 0. For example, a new job holding 0 gets the generated
		/// value. A job loaded with key 17, or one already keyed by an earlier call, keeps its
		/// value and draws nothing.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (ecpurchasejobnum == 0)
			{
				long ecpurchasejobnumKey = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ECPurchaseJobNum);
				// The key is assigned through the property rather than the field, so it passes
				// through setFieldIfDifferent like any other assignment.
				ecpurchasejobnum = ecpurchasejobnumKey;
			}
		}

		/// <summary>
		/// Whether or not the Table containing this DataObject type uses non-standard Key Generation, i.e. something other than the
		/// the default behavior of maintaining a row in the LegacyKeyGenerator table.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}


		/// <summary>
		/// Builds the table definition once for the type initializer: twenty column definitions in
		/// property order, two indexes, the storage space and the owning type.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Each Property string names a backing field declared above, and the compiler does not
			// check it, so renaming a field means editing the string too. Text columns carry a
			// declared width, for example 10 for ecshiptozipcode and 250 for usertrackingdata.
			// Only ecpurchasejobnum is marked primary, and only it has a nonzero MaxNumKey.
			var columns = new ColumnDefinition[]
						{
							new ColumnDefinition( "ecpurchasejobnum", DataType.Integer ) { Property = "_ecpurchasejobnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 482 },
							new ColumnDefinition( "ecpurchasenum", DataType.Integer ) { Property = "_ecpurchasenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "ecusernum", DataType.Integer ) { Property = "_ecusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "flags", DataType.Integer ) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "ecshiptoaddress1", DataType.Char, 80 ) { Property = "_ecshiptoaddress1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "ecshiptoaddress2", DataType.Char, 80 ) { Property = "_ecshiptoaddress2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "ecshiptoaddress3", DataType.Char, 80 ) { Property = "_ecshiptoaddress3", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "ecshiptocity", DataType.Char, 75 ) { Property = "_ecshiptocity", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "ecshiptostate", DataType.Char, 30 ) { Property = "_ecshiptostate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "ecshiptozipcode", DataType.Char, 10 ) { Property = "_ecshiptozipcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "ecshiptocountry", DataType.Char, 75 ) { Property = "_ecshiptocountry", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "createdate", DataType.DateTime ) { Property = "_createdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "processeddate", DataType.DateTime ) { Property = "_processeddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "processedbyusernum", DataType.Integer ) { Property = "_processedbyusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "processedstatus", DataType.Integer ) { Property = "_processedstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "usertrackingdata", DataType.Char, 250 ) { Property = "_usertrackingdata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "ecshiptofirstname", DataType.Char, 40 ) { Property = "_ecshiptofirstname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "ecshiptomiddlename", DataType.Char, 40 ) { Property = "_ecshiptomiddlename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "ecshiptolastname", DataType.Char, 40 ) { Property = "_ecshiptolastname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "ecshiptophone", DataType.Char, 30 ) { Property = "_ecshiptophone", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
						};

			// Indexes pick their columns by array position: columns[0] is ecpurchasejobnum and
			// columns[1] is ecpurchasenum. Reordering the array above would silently move both
			// indexes onto other columns. The first index is marked unique, and the second sets no
			// IsUnique.
			var indexes = new IndexDefinition[]
						{
							new IndexDefinition( "ecpurchasejob1", new ColumnDefinition[] { columns[ 0 ] }, DbSpace.Data ) { IsUnique = true },
							new IndexDefinition( "ecpurchasejob2", new ColumnDefinition[] { columns[ 1 ] }, DbSpace.Data )
						};

			// The table name passed here matches what TableName returns, and the type argument
			// ties the definition back to this class.
			return new TableDefinition( "ecpurchasejob", columns, indexes, DbSpace.Data, typeof( ecpurchasejob ), "dranerel" );
		}
		#endregion Table Information
	}
}
