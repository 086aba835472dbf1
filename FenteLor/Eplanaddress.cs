/*
 * Describes one address row as a persistable data object. Private fields hold the values, each
 * public property routes its changes through setFieldIfDifferent, and InitializeColumns binds
 * those same fields by reference to the column objects in Columns. The static table definition,
 * built once by initTableDef, supplies column types, lengths, the primary key and the indexes, and
 * every Columns entry is created against it. SetMaxnumKey fills the primary key with a generated
 * legacy key only while it is still zero, so a key set beforehand is kept.
 */
using System;
using System.Xml.Serialization;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
	/// <summary>
	/// *** Data Object Class ***
	/// 
	/// </summary>
	[Serializable]
	public sealed class eplanaddress: DataObject
	{
		#region Constructor/Member variables
		public eplanaddress() {}
		
		/// <summary>
		/// Built by initTableDef during type initialization; Columns reads this field, and reaching
		/// Columns first still works because reading it triggers this class's static initializer.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// Primary key; the long default of zero is what SetMaxnumKey treats as not yet assigned.
		/// </summary>
		private long _epaddressnum;
		
		/// <summary>
		/// String fields start at the shared default string, so a new object carries that value
		/// until it is set or mapped from a row.
		/// </summary>
		private string _epaddress1 = Default.ONBASE_DEFAULT_STRING;
		
		private string _epaddress2 = Default.ONBASE_DEFAULT_STRING;
		
		private string _epcity = Default.ONBASE_DEFAULT_STRING;
		
		private string _epstate = Default.ONBASE_DEFAULT_STRING;
		
		private string _epzipcode = Default.ONBASE_DEFAULT_STRING;
		
		private string _epcountry = Default.ONBASE_DEFAULT_STRING;
		
		private DateTime _createddate = Default.ONBASE_DEFAULT_DATETIME;
		
		private long _flags;
		
		private string _epaddressnumber = Default.ONBASE_DEFAULT_STRING;
		
		private static string _tableName;
		#endregion
		
		#region Column Definitions
		/// <summary>
		/// Each column is bound to _tableDef by its name string, which must match a
		/// ColumnDefinition name in initTableDef; the entries follow the same order as the cols
		/// array.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn EPADDRESSNUM = DatabaseColumn.Create<IntegerColumn>("epaddressnum", _tableDef);
			public static readonly CharColumn EPADDRESS1 = DatabaseColumn.Create<CharColumn>("epaddress1", _tableDef);
			public static readonly CharColumn EPADDRESS2 = DatabaseColumn.Create<CharColumn>("epaddress2", _tableDef);
			public static readonly CharColumn EPCITY = DatabaseColumn.Create<CharColumn>("epcity", _tableDef);
			public static readonly CharColumn EPSTATE = DatabaseColumn.Create<CharColumn>("epstate", _tableDef);
			public static readonly CharColumn EPZIPCODE = DatabaseColumn.Create<CharColumn>("epzipcode", _tableDef);
			public static readonly CharColumn EPCOUNTRY = DatabaseColumn.Create<CharColumn>("epcountry", _tableDef);
			public static readonly DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>("createddate", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly CharColumn EPADDRESSNUMBER = DatabaseColumn.Create<CharColumn>("epaddressnumber", _tableDef);
			/// <summary>
			/// Groups all ten columns in the cols order for code that needs the full column set at
			/// once.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EPADDRESSNUM, EPADDRESS1, EPADDRESS2, EPCITY, EPSTATE, EPZIPCODE, EPCOUNTRY, CREATEDDATE, FLAGS, EPADDRESSNUMBER });
		}

		/// <summary>
		/// String constants repeating the names used in Columns and initTableDef, so renaming a
		/// column means changing all three places.
		/// </summary>
		public static class ColumnNames
		{
			public const string EPADDRESSNUM = "epaddressnum";
			public const string EPADDRESS1 = "epaddress1";
			public const string EPADDRESS2 = "epaddress2";
			public const string EPCITY = "epcity";
			public const string EPSTATE = "epstate";
			public const string EPZIPCODE = "epzipcode";
			public const string EPCOUNTRY = "epcountry";
			public const string CREATEDDATE = "createddate";
			public const string FLAGS = "flags";
			public const string EPADDRESSNUMBER = "epaddressnumber";
		}
		#endregion

		#region Methods
		protected internal override TableDefinition GetTableDefinition() => _tableDef;

		public long epaddressnum { 
			get { return _epaddressnum; } 
			// Each setter passes its backing field by reference, with the property name, to
			// setFieldIfDifferent, leaving the base class to decide how the change is recorded.
			set { setFieldIfDifferent(ref _epaddressnum, value, nameof(epaddressnum)); }
		}
		
		public string epaddress1 { 
			get { return _epaddress1; } 
			set { setFieldIfDifferent(ref _epaddress1, value, nameof(epaddress1)); }
		}
		
		public string epaddress2 { 
			get { return _epaddress2; } 
			set { setFieldIfDifferent(ref _epaddress2, value, nameof(epaddress2)); }
		}
		
		public string epcity { 
			get { return _epcity; } 
			set { setFieldIfDifferent(ref _epcity, value, nameof(epcity)); }
		}
		
		public string epstate { 
			get { return _epstate; } 
			set { setFieldIfDifferent(ref _epstate, value, nameof(epstate)); }
		}
		
		public string epzipcode { 
			get { return _epzipcode; } 
			set { setFieldIfDifferent(ref _epzipcode, value, nameof(epzipcode)); }
		}
		
		public string epcountry { 
			get { return _epcountry; } 
			set { setFieldIfDifferent(ref _epcountry, value, nameof(epcountry)); }
		}
		
		public DateTime createddate { 
			get { return _createddate; } 
			set { setFieldIfDifferent(ref _createddate, value, nameof(createddate)); }
		}
		
		public long flags { 
			get { return _flags; } 
			set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
		}
		
		public string epaddressnumber { 
			get { return _epaddressnumber; } 
			set { setFieldIfDifferent(ref _epaddressnumber, value, nameof(epaddressnumber)); }
		}

		/// <summary>
		/// Computed from the class name on first read, giving "eplanaddress", the same string
		/// passed as the table name in initTableDef; concurrent first reads only store that same
		/// value twice.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(eplanaddress).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Helpers		
		/// <summary>
		/// The map action hands each backing field by reference so the mapper can read it and write
		/// loaded values straight into it; adding a column needs a field, a Columns entry, a line
		/// here and a ColumnDefinition in initTableDef.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _epaddressnum, Columns.EPADDRESSNUM);
				objectMapper.MapColumn(ref _epaddress1, Columns.EPADDRESS1);
				objectMapper.MapColumn(ref _epaddress2, Columns.EPADDRESS2);
				objectMapper.MapColumn(ref _epcity, Columns.EPCITY);
				objectMapper.MapColumn(ref _epstate, Columns.EPSTATE);
				objectMapper.MapColumn(ref _epzipcode, Columns.EPZIPCODE);
				objectMapper.MapColumn(ref _epcountry, Columns.EPCOUNTRY);
				objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _epaddressnumber, Columns.EPADDRESSNUMBER);
				
			});
		}
		
		/// <summary>
		/// A fresh object still at 0 gets a key generated from the named data source, while one
		/// whose key is already, say, 42 keeps it. The assignment goes through the property setter
		/// like any other change.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (epaddressnum == 0)
				epaddressnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EPAddressNum);

		}
		
		/// <summary>
		/// Fixed at false for this type.
		/// </summary>
		public override bool UseNonStandardKeyGeneration 
		{
			get { return false; }
		}

		#endregion
		#region Initialization
		/// <summary>
		/// Builds the schema once: ten columns whose Property strings must spell the private
		/// backing field names exactly, and six indexes placed in DbSpace.OB2_StdData like the
		/// table itself.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols = new ColumnDefinition[10];
			// Only this column is primary and has a non-zero MaxNumKey; every other column sets it
			// to 0.
			cols[0] = new ColumnDefinition("epaddressnum", DataType.TinyInt);
			cols[0].Property = "_epaddressnum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 733;
			// The VarChar lengths of 80, 80, 75, 30, 10, 75 and 30 are the limits the table
			// declares; the property setters do not shorten longer values.
			cols[1] = new ColumnDefinition("epaddress1", DataType.VarChar, 80);
			cols[1].Property = "_epaddress1";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new ColumnDefinition("epaddress2", DataType.VarChar, 80);
			cols[2].Property = "_epaddress2";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3] = new ColumnDefinition("epcity", DataType.VarChar, 75);
			cols[3].Property = "_epcity";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			cols[4] = new ColumnDefinition("epstate", DataType.VarChar, 30);
			cols[4].Property = "_epstate";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			cols[5] = new ColumnDefinition("epzipcode", DataType.VarChar, 10);
			cols[5].Property = "_epzipcode";
			cols[5].IsPrimary = false;
			cols[5].IsIdentity = false;
			cols[5].MaxNumKey = 0;
			cols[6] = new ColumnDefinition("epcountry", DataType.VarChar, 75);
			cols[6].Property = "_epcountry";
			cols[6].IsPrimary = false;
			cols[6].IsIdentity = false;
			cols[6].MaxNumKey = 0;
			cols[7] = new ColumnDefinition("createddate", DataType.DateTime);
			cols[7].Property = "_createddate";
			cols[7].IsPrimary = false;
			cols[7].IsIdentity = false;
			cols[7].MaxNumKey = 0;
			cols[8] = new ColumnDefinition("flags", DataType.TinyInt);
			cols[8].Property = "_flags";
			cols[8].IsPrimary = false;
			cols[8].IsIdentity = false;
			cols[8].MaxNumKey = 0;
			cols[9] = new ColumnDefinition("epaddressnumber", DataType.VarChar, 30);
			cols[9].Property = "_epaddressnumber";
			cols[9].IsPrimary = false;
			cols[9].IsIdentity = false;
			cols[9].MaxNumKey = 0;

			// Only the first index, on the primary key, is unique. The other five each cover one
			// column (epaddressnumber, epaddress1, epaddress2, epcity and epzipcode), so epstate,
			// epcountry, createddate and flags have no index.
			IndexDefinition[] indexes = new IndexDefinition[6];
			indexes[0] = new IndexDefinition("eplanaddress1", new ColumnDefinition[] { cols[0] }, DbSpace.OB2_StdData);
			indexes[0].IsUnique = true;
			indexes[1] = new IndexDefinition("eplanaddress2", new ColumnDefinition[] { cols[9] }, DbSpace.OB2_StdData);
			indexes[2] = new IndexDefinition("eplanaddress3", new ColumnDefinition[] { cols[1] }, DbSpace.OB2_StdData);
			indexes[3] = new IndexDefinition("eplanaddress4", new ColumnDefinition[] { cols[2] }, DbSpace.OB2_StdData);
			indexes[4] = new IndexDefinition("eplanaddress5", new ColumnDefinition[] { cols[3] }, DbSpace.OB2_StdData);
			indexes[5] = new IndexDefinition("eplanaddress6", new ColumnDefinition[] { cols[5] }, DbSpace.OB2_StdData);
			  
			return new TableDefinition("eplanaddress", cols, indexes, DbSpace.OB2_StdData, typeof(eplanaddress), "dranerel");
		}
		#endregion
	}		// End of class
}			// End of namespace
