/*
 * Defines a serializable data object for the "raappealletter" table. Its twelve private fields
 * each map to one column: one key column, several numeric references, four date columns and one
 * long text column. One static TableDefinition is built when the type initializes, and
 * GetTableDefinition and the nested Columns class both use it. Each property writes through the
 * base class setter, and InitializeColumns registers a delegate that binds each field by reference
 * to its column. SetMaxnumKey fills in the primary key from the legacy key generator only while
 * the key is still zero.
 */
using System;
using System.IO;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Generated base class for data object 'raappealletter'.
	/// </summary>
	[Serializable()]
	public sealed class raappealletter : DataObject
	{
		/// <summary>
		/// Returns the shared static definition, so every instance reports the same table, columns
		/// and indexes. No new definition is built per object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		
		#region Properties
		
		/// <summary>
		/// Gets or sets the value of raappealletternum.
		/// </summary>
		public long raappealletternum
		{
			get { return _raappealletternum; }
			// Passes the backing field by reference together with its column name, so the base
			// class does the assignment. Every property below follows this same pattern, with its
			// own field and column name.
			set { base.setFieldIfDifferent(ref _raappealletternum, value, "raappealletternum"); }
		}
		
		/// <summary>
		/// Gets or sets the value of racclaimnum.
		/// </summary>
		public long racclaimnum
		{
			get { return _racclaimnum; }
			set { base.setFieldIfDifferent(ref _racclaimnum, value, "racclaimnum"); }
		}
		
		/// <summary>
		/// Gets or sets the value of ralevel.
		/// </summary>
		public long ralevel
		{
			get { return _ralevel; }
			set { base.setFieldIfDifferent(ref _ralevel, value, "ralevel"); }
		}
		
		/// <summary>
		/// Gets or sets the value of lettergendate.
		/// </summary>
		public System.DateTime lettergendate
		{
			get { return _lettergendate; }
			set { base.setFieldIfDifferent(ref _lettergendate, value, "lettergendate"); }
		}
		
		/// <summary>
		/// Gets or sets the value of lettersentdate.
		/// </summary>
		public System.DateTime lettersentdate
		{
			get { return _lettersentdate; }
			set { base.setFieldIfDifferent(ref _lettersentdate, value, "lettersentdate"); }
		}
		
		/// <summary>
		/// Gets or sets the value of entereddate.
		/// </summary>
		public System.DateTime entereddate
		{
			get { return _entereddate; }
			set { base.setFieldIfDifferent(ref _entereddate, value, "entereddate"); }
		}
		
		/// <summary>
		/// Gets or sets the value of generatedbyusernum.
		/// </summary>
		public long generatedbyusernum
		{
			get { return _generatedbyusernum; }
			set { base.setFieldIfDifferent(ref _generatedbyusernum, value, "generatedbyusernum"); }
		}
		
		/// <summary>
		/// Gets or sets the value of itemnum.
		/// </summary>
		public long itemnum
		{
			get { return _itemnum; }
			set { base.setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
		}
		
		/// <summary>
		/// Gets or sets the value of appealcomment.
		/// </summary>
		public string appealcomment
		{
			get { return _appealcomment; }
			set { base.setFieldIfDifferent(ref _appealcomment, value, "appealcomment"); }
		}
		
		/// <summary>
		/// Gets or sets the value of datesent.
		/// </summary>
		public System.DateTime datesent
		{
			get { return _datesent; }
			set { base.setFieldIfDifferent(ref _datesent, value, "datesent"); }
		}
		
		/// <summary>
		/// Gets or sets the value of shippedbyuserid.
		/// </summary>
		public long shippedbyuserid
		{
			get { return _shippedbyuserid; }
			set { base.setFieldIfDifferent(ref _shippedbyuserid, value, "shippedbyuserid"); }
		}
		
		/// <summary>
		/// Gets or sets the value of seqnum.
		/// </summary>
		public long seqnum
		{
			get { return _seqnum; }
			set { base.setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}
		
		/// <summary>
		/// Gets the SQL name of the data object table.
		/// </summary>
		public static string TableName
		{
			get
			{
				// Caches the class name, "raappealletter", on first read. This matches the table
				// name given to TableDefinition in initTableDef, so renaming the class changes
				// this value.
				return _tableName ?? (_tableName = typeof( raappealletter ).Name);
			}
		}
		
		#endregion

		#region Column Initialization
		/// <summary>
		/// Initializes table columns and mapping actions.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate captures this instance's fields by reference, so the mapper can read or
			// write them directly. Every field is paired with the Columns entry of the same name,
			// in the same order as initTableDef.
			builder.SetMapAction(
				delegate(IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _raappealletternum, Columns.RAAPPEALLETTERNUM);
					objectMapper.MapColumn(ref _racclaimnum, Columns.RACCLAIMNUM);
					objectMapper.MapColumn(ref _ralevel, Columns.RALEVEL);
					objectMapper.MapColumn(ref _lettergendate, Columns.LETTERGENDATE);
					objectMapper.MapColumn(ref _lettersentdate, Columns.LETTERSENTDATE);
					objectMapper.MapColumn(ref _entereddate, Columns.ENTEREDDATE);
					objectMapper.MapColumn(ref _generatedbyusernum, Columns.GENERATEDBYUSERNUM);
					objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
					objectMapper.MapColumn(ref _appealcomment, Columns.APPEALCOMMENT);
					objectMapper.MapColumn(ref _datesent, Columns.DATESENT);
					objectMapper.MapColumn(ref _shippedbyuserid, Columns.SHIPPEDBYUSERID);
					objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				}
			);
		}
		#endregion

		#region MaxnumKeys

		public override void SetMaxnumKey( string dataSourceName )
		{
			// Zero is the default for a new long field, so it means no key has been assigned yet.
			// An existing key is never overwritten.
			if( raappealletternum == 0 )
			{
				// Gets the next value for this entity's legacy key from the named data source. The
				// setter then records the change like any other property assignment.
				raappealletternum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RAAppealLetterNum);
			}
		}
		
		public override bool UseNonStandardKeyGeneration
		{
			// Always false, so this type uses the standard key path that SetMaxnumKey serves.
			get { return false; }
		}
		
		#endregion

		#region Public Members
		
		public raappealletter()
		{
		}
		
		#region Columns class
		
		/// <summary>
		/// Typed column objects, each bound to _tableDef by its column name. Query code can refer
		/// to columns through these instead of literal strings.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn RAAPPEALLETTERNUM = DatabaseColumn.Create<IntegerColumn>("raappealletternum", _tableDef);
			public static readonly IntegerColumn RACCLAIMNUM = DatabaseColumn.Create<IntegerColumn>("racclaimnum", _tableDef);
			public static readonly IntegerColumn RALEVEL = DatabaseColumn.Create<IntegerColumn>("ralevel", _tableDef);
			public static readonly DateTimeColumn LETTERGENDATE = DatabaseColumn.Create<DateTimeColumn>("lettergendate", _tableDef);
			public static readonly DateTimeColumn LETTERSENTDATE = DatabaseColumn.Create<DateTimeColumn>("lettersentdate", _tableDef);
			public static readonly DateTimeColumn ENTEREDDATE = DatabaseColumn.Create<DateTimeColumn>("entereddate", _tableDef);
			public static readonly IntegerColumn GENERATEDBYUSERNUM = DatabaseColumn.Create<IntegerColumn>("generatedbyusernum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly VarcharColumn APPEALCOMMENT = DatabaseColumn.Create<VarcharColumn>("appealcomment", _tableDef);
			public static readonly DateTimeColumn DATESENT = DatabaseColumn.Create<DateTimeColumn>("datesent", _tableDef);
			public static readonly IntegerColumn SHIPPEDBYUSERID = DatabaseColumn.Create<IntegerColumn>("shippedbyuserid", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			/// <summary>
			/// Groups all twelve columns in the same order as the cols array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{RAAPPEALLETTERNUM, RACCLAIMNUM, RALEVEL, LETTERGENDATE, LETTERSENTDATE, ENTEREDDATE, GENERATEDBYUSERNUM, ITEMNUM, APPEALCOMMENT, DATESENT, SHIPPEDBYUSERID, SEQNUM});
		}
		
		#endregion
		
		#region ColumnNames class
		
		/// <summary>
		/// Constant copies of the column names used in Columns and initTableDef. Renaming a column
		/// means changing the same string in all three places.
		/// </summary>
		public static class ColumnNames
		{
			public const string RAAPPEALLETTERNUM = "raappealletternum";
			public const string RACCLAIMNUM = "racclaimnum";
			public const string RALEVEL = "ralevel";
			public const string LETTERGENDATE = "lettergendate";
			public const string LETTERSENTDATE = "lettersentdate";
			public const string ENTEREDDATE = "entereddate";
			public const string GENERATEDBYUSERNUM = "generatedbyusernum";
			public const string ITEMNUM = "itemnum";
			public const string APPEALCOMMENT = "appealcomment";
			public const string DATESENT = "datesent";
			public const string SHIPPEDBYUSERID = "shippedbyuserid";
			public const string SEQNUM = "seqnum";
		}
		
		#endregion
		#endregion
		
		#region Protected and Internal Members
		
		internal static TableDefinition initTableDef()
		{
			// Array indexes 0 through 11 fix the column order. The index definitions below refer
			// to columns by these positions.
			ColumnDefinition[] cols = new ColumnDefinition[12];
			
			cols[0] = new ColumnDefinition("raappealletternum", DataType.Integer);
			// Property holds the name of the private backing field as a string. Renaming a field
			// without updating this string breaks the link between the definition and the field.
			cols[0].Property = "_raappealletternum";
			// The only column marked primary. It also carries the only nonzero MaxNumKey; every
			// other column sets it to 0.
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 451;
			
			cols[1] = new ColumnDefinition("racclaimnum", DataType.Integer);
			cols[1].Property = "_racclaimnum";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			
			cols[2] = new ColumnDefinition("ralevel", DataType.Integer);
			cols[2].Property = "_ralevel";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			
			cols[3] = new ColumnDefinition("lettergendate", DataType.DateTime);
			cols[3].Property = "_lettergendate";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			
			cols[4] = new ColumnDefinition("lettersentdate", DataType.DateTime);
			cols[4].Property = "_lettersentdate";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			
			cols[5] = new ColumnDefinition("entereddate", DataType.DateTime);
			cols[5].Property = "_entereddate";
			cols[5].IsPrimary = false;
			cols[5].IsIdentity = false;
			cols[5].MaxNumKey = 0;
			
			cols[6] = new ColumnDefinition("generatedbyusernum", DataType.Integer);
			cols[6].Property = "_generatedbyusernum";
			cols[6].IsPrimary = false;
			cols[6].IsIdentity = false;
			cols[6].MaxNumKey = 0;
			
			cols[7] = new ColumnDefinition("itemnum", DataType.Integer);
			cols[7].Property = "_itemnum";
			cols[7].IsPrimary = false;
			cols[7].IsIdentity = false;
			cols[7].MaxNumKey = 0;
			
			// The only column with an explicit size: a varchar of up to 64000.
			cols[8] = new ColumnDefinition("appealcomment", DataType.Varchar, 64000);
			cols[8].Property = "_appealcomment";
			cols[8].IsPrimary = false;
			cols[8].IsIdentity = false;
			cols[8].MaxNumKey = 0;
			
			cols[9] = new ColumnDefinition("datesent", DataType.DateTime);
			cols[9].Property = "_datesent";
			cols[9].IsPrimary = false;
			cols[9].IsIdentity = false;
			cols[9].MaxNumKey = 0;
			
			cols[10] = new ColumnDefinition("shippedbyuserid", DataType.Integer);
			cols[10].Property = "_shippedbyuserid";
			cols[10].IsPrimary = false;
			cols[10].IsIdentity = false;
			cols[10].MaxNumKey = 0;
			
			cols[11] = new ColumnDefinition("seqnum", DataType.Integer);
			cols[11].Property = "_seqnum";
			cols[11].IsPrimary = false;
			cols[11].IsIdentity = false;
			cols[11].MaxNumKey = 0;
			
			IndexDefinition[] ind = new IndexDefinition[2];
			// A unique index on the primary key column alone.
			ind[0] = new IndexDefinition("raappealletter1", new ColumnDefinition[] { cols[0] }, DbSpace.Default);
			ind[0].IsUnique = true;
			// A second index on racclaimnum (cols[1]). IsUnique is not set here.
			ind[1] = new IndexDefinition("raappealletter2", new ColumnDefinition[] { cols[1] }, DbSpace.Default);
			
			// Ties the table name, the columns, the indexes, the default DbSpace and this CLR type
			// together. The last argument is passed through as it stands.
			return new TableDefinition("raappealletter", cols, ind, DbSpace.Default, typeof(raappealletter), "dranerel");
		}
		
		
		#endregion
		
		#region Private Members
		private long _raappealletternum;
		private long _racclaimnum;
		private long _ralevel;
		/// <summary>
		/// The date fields and appealcomment start at the shared defaults from the Default class,
		/// not at DateTime.MinValue or null. The long fields start at 0, which SetMaxnumKey treats
		/// as an unassigned key.
		/// </summary>
		private System.DateTime _lettergendate = Default.ONBASE_DEFAULT_DATETIME;
		private System.DateTime _lettersentdate = Default.ONBASE_DEFAULT_DATETIME;
		private System.DateTime _entereddate = Default.ONBASE_DEFAULT_DATETIME;
		private long _generatedbyusernum;
		private long _itemnum;
		private string _appealcomment = Default.ONBASE_DEFAULT_STRING;
		private System.DateTime _datesent = Default.ONBASE_DEFAULT_DATETIME;
		private long _shippedbyuserid;
		private long _seqnum;
		
		/// <summary>
		/// Starts as null so the TableName getter fills it on first use.
		/// </summary>
		private static string _tableName = null;
		
		#endregion
	}
}
