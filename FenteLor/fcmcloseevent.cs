/*
 * Maps one row of the fcmcloseevent table to an object. Thirteen private fields hold the column
 * values. Public properties read those fields and route every write through setFieldIfDifferent
 * together with the column name. InitializeColumns binds each field by reference to its typed
 * column. The static initTableDef builds the schema once, with column types, the primary key and
 * three indexes, and every Columns entry is created against that shared definition. SetMaxnumKey
 * fills the primary key from KeyGenerator only while that key is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor;
namespace FenteLor
{
	/// <summary>
	/// Summary description for fcmcloseevent. 
	/// This object was auto-generated, and manual editing is discouraged.
	/// </summary>
	[Serializable()]
	public sealed class fcmcloseevent : DataObject
	{
		#region Constructor
		public fcmcloseevent() :
			base() {}
		#endregion
		#region Column Definitions
		/// <summary>
		/// Typed column handles for building queries. Each one is created against _tableDef, so
		/// touching any of them first runs the outer class's static initialization, which builds
		/// the table definition. All lists the same thirteen columns in the same order as the table
		/// definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn FCCLOSEEVENTNUM = DatabaseColumn.Create<IntegerColumn>("fccloseeventnum", _tableDef); 
			public static readonly IntegerColumn FCCLOSEMONTH = DatabaseColumn.Create<IntegerColumn>("fcclosemonth", _tableDef); 
			public static readonly IntegerColumn FCCLOSEYEAR = DatabaseColumn.Create<IntegerColumn>("fccloseyear", _tableDef); 
			public static readonly IntegerColumn FCCLOSETYPE = DatabaseColumn.Create<IntegerColumn>("fcclosetype", _tableDef); 
			public static readonly DateTimeColumn FCDATECLOSED = DatabaseColumn.Create<DateTimeColumn>("fcdateclosed", _tableDef); 
			public static readonly IntegerColumn FCCOMMENTNUM = DatabaseColumn.Create<IntegerColumn>("fccommentnum", _tableDef); 
			public static readonly IntegerColumn FCENTITYNUM = DatabaseColumn.Create<IntegerColumn>("fcentitynum", _tableDef); 
			public static readonly DateTimeColumn FCPROJECTEDCLOSEDATE = DatabaseColumn.Create<DateTimeColumn>("fcprojectedclosedate", _tableDef); 
			public static readonly DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>("createddate", _tableDef); 
			public static readonly IntegerColumn CREATEDBY = DatabaseColumn.Create<IntegerColumn>("createdby", _tableDef); 
			public static readonly IntegerColumn CLOSEDBYUSERNUM = DatabaseColumn.Create<IntegerColumn>("closedbyusernum", _tableDef); 
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef); 
			public static readonly CharColumn FCTITLE = DatabaseColumn.Create<CharColumn>("fctitle", _tableDef); 
			public static readonly AllColumns All = DatabaseColumn.Create
				(new DatabaseColumn[] {FCCLOSEEVENTNUM, 
				FCCLOSEMONTH, 
				FCCLOSEYEAR, 
				FCCLOSETYPE, 
				FCDATECLOSED, 
				FCCOMMENTNUM, 
				FCENTITYNUM, 
				FCPROJECTEDCLOSEDATE, 
				CREATEDDATE, 
				CREATEDBY, 
				CLOSEDBYUSERNUM, 
				FLAGS, 
				FCTITLE}); 
		}
		/// <summary>
		/// The same names as compile-time constants, usable where a constant string is required,
		/// such as attribute arguments or switch cases. Each one is the same text as the matching
		/// column name in initTableDef, and they have to stay equal when either is edited.
		/// </summary>
		public static class ColumnNames
		{
			public const string FCCLOSEEVENTNUM = "fccloseeventnum";
			public const string FCCLOSEMONTH = "fcclosemonth";
			public const string FCCLOSEYEAR = "fccloseyear";
			public const string FCCLOSETYPE = "fcclosetype";
			public const string FCDATECLOSED = "fcdateclosed";
			public const string FCCOMMENTNUM = "fccommentnum";
			public const string FCENTITYNUM = "fcentitynum";
			public const string FCPROJECTEDCLOSEDATE = "fcprojectedclosedate";
			public const string CREATEDDATE = "createddate";
			public const string CREATEDBY = "createdby";
			public const string CLOSEDBYUSERNUM = "closedbyusernum";
			public const string FLAGS = "flags";
			public const string FCTITLE = "fctitle";
		}
		#endregion
		#region Variable Declaration
		private long _fccloseeventnum;
		private long _fcclosemonth;
		private long _fccloseyear;
		private long _fcclosetype;
		/// <summary>
		/// Date and string fields start at shared defaults from FenteLor.Common.Default rather than
		/// at default(DateTime) or null. The long fields start at 0, and for _fccloseeventnum, 0 is
		/// the value SetMaxnumKey treats as having no key yet.
		/// </summary>
		private DateTime _fcdateclosed = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _fccommentnum;
		private long _fcentitynum;
		private DateTime _fcprojectedclosedate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _createddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _createdby;
		private long _closedbyusernum;
		private long _flags;
		private string _fctitle = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		#endregion
		#region Properties
		/// <summary>
		/// Returns the one static definition, so every instance reports the same schema object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() =>  _tableDef;
		public long fccloseeventnum { 
			get  
			{
				return _fccloseeventnum;
			}
			set  
			{ 
				// The setter does not assign the field itself. It passes the field by reference,
				// the new value and the column name to setFieldIfDifferent, and that name is the
				// same text as the column in initTableDef.
				setFieldIfDifferent(ref _fccloseeventnum, value, "fccloseeventnum");
			}
		}
		public long fcclosemonth { 
			get  
			{
				return _fcclosemonth;
			}
			set  
			{ 
				setFieldIfDifferent(ref _fcclosemonth, value, "fcclosemonth");
			}
		}
		public long fccloseyear { 
			get  
			{
				return _fccloseyear;
			}
			set  
			{ 
				setFieldIfDifferent(ref _fccloseyear, value, "fccloseyear");
			}
		}
		public long fcclosetype { 
			get  
			{
				return _fcclosetype;
			}
			set  
			{ 
				setFieldIfDifferent(ref _fcclosetype, value, "fcclosetype");
			}
		}
		public DateTime fcdateclosed { 
			get  
			{
				return _fcdateclosed;
			}
			set  
			{ 
				setFieldIfDifferent(ref _fcdateclosed, value, "fcdateclosed");
			}
		}
		public long fccommentnum { 
			get  
			{
				return _fccommentnum;
			}
			set  
			{ 
				setFieldIfDifferent(ref _fccommentnum, value, "fccommentnum");
			}
		}
		public long fcentitynum { 
			get  
			{
				return _fcentitynum;
			}
			set  
			{ 
				setFieldIfDifferent(ref _fcentitynum, value, "fcentitynum");
			}
		}
		public DateTime fcprojectedclosedate { 
			get  
			{
				return _fcprojectedclosedate;
			}
			set  
			{ 
				setFieldIfDifferent(ref _fcprojectedclosedate, value, "fcprojectedclosedate");
			}
		}
		public DateTime createddate { 
			get  
			{
				return _createddate;
			}
			set  
			{ 
				setFieldIfDifferent(ref _createddate, value, "createddate");
			}
		}
		public long createdby { 
			get  
			{
				return _createdby;
			}
			set  
			{ 
				setFieldIfDifferent(ref _createdby, value, "createdby");
			}
		}
		public long closedbyusernum { 
			get  
			{
				return _closedbyusernum;
			}
			set  
			{ 
				setFieldIfDifferent(ref _closedbyusernum, value, "closedbyusernum");
			}
		}
		public long flags { 
			get  
			{
				return _flags;
			}
			set  
			{ 
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		public string fctitle { 
			get  
			{
				return _fctitle;
			}
			set  
			{ 
				setFieldIfDifferent(ref _fctitle, value, "fctitle");
			}
		}
		/// <summary>
		/// Built lazily from the type name, which gives "fcmcloseevent", the same text passed as
		/// the table name in initTableDef. Renaming the class would change this value but not the
		/// name stored in the definition.
		/// </summary>
		public static string TableName
		{
			get
			{
				return _tableName ?? (_tableName = typeof(fcmcloseevent).Name);
			}
		}
		/// <summary>
		/// Built when the type is first initialized. initTableDef reads only literals and never
		/// Columns. That must stay so, because Columns reads this field and would see null if it
		/// were created while this initializer was still running.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		#endregion
		#region Serialization Methods
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The map action ties each private field, by reference, to its typed column, so the
			// mapper can read and write the field directly. Every field declared above appears
			// here exactly once.
			builder.SetMapAction(objectMapper => 
			{
				objectMapper.MapColumn(ref _fccloseeventnum, Columns.FCCLOSEEVENTNUM);
				objectMapper.MapColumn(ref _fcclosemonth, Columns.FCCLOSEMONTH);
				objectMapper.MapColumn(ref _fccloseyear, Columns.FCCLOSEYEAR);
				objectMapper.MapColumn(ref _fcclosetype, Columns.FCCLOSETYPE);
				objectMapper.MapColumn(ref _fcdateclosed, Columns.FCDATECLOSED);
				objectMapper.MapColumn(ref _fccommentnum, Columns.FCCOMMENTNUM);
				objectMapper.MapColumn(ref _fcentitynum, Columns.FCENTITYNUM);
				objectMapper.MapColumn(ref _fcprojectedclosedate, Columns.FCPROJECTEDCLOSEDATE);
				objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
				objectMapper.MapColumn(ref _createdby, Columns.CREATEDBY);
				objectMapper.MapColumn(ref _closedbyusernum, Columns.CLOSEDBYUSERNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _fctitle, Columns.FCTITLE);
			});
		}
		#endregion
		#region Unique Methods
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a zero key is replaced, so a key set by the caller or already present is kept,
			// and repeated calls do not draw a new number. For example, a fccloseeventnum of 0
			// receives a generated value, while 57 stays 57.
			if (fccloseeventnum == 0)
			{
				// Assigning through the property rather than the field sends the generated key
				// through setFieldIfDifferent like any other edit.
				fccloseeventnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCCloseEventNum);
			}
		}

		/// <summary>
		/// Reports that this table does not use non-standard key generation; its key comes from the
		/// legacy generator in SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;
		#endregion
		#region TableDefBuilder
		/// <summary>
		/// Each ColumnDefinition pairs a column name and type with the backing field's name in
		/// Property. That name is plain text, so the compiler does not check it against the field.
		/// Only fccloseeventnum is primary, no column is an identity, and only that column has a
		/// nonzero MaxNumKey. fctitle is CHAR with length 255.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var columnDefinitions = new[]
			{
			new ColumnDefinition("fccloseeventnum", DataType.INTEGER){Property = "_fccloseeventnum", IsPrimary = true, IsIdentity = false, 
			                     MaxNumKey = 562},
			new ColumnDefinition("fcclosemonth", DataType.INTEGER){Property = "_fcclosemonth", IsPrimary = false, IsIdentity = false, 
			                     MaxNumKey = 0},
			new ColumnDefinition("fccloseyear", DataType.INTEGER){Property = "_fccloseyear", IsPrimary = false, IsIdentity = false, 
			                     MaxNumKey = 0},
			new ColumnDefinition("fcclosetype", DataType.INTEGER){Property = "_fcclosetype", IsPrimary = false, IsIdentity = false, 
			                     MaxNumKey = 0},
			new ColumnDefinition("fcdateclosed", DataType.DATE){Property = "_fcdateclosed", IsPrimary = false, IsIdentity = false, 
			                     MaxNumKey = 0},
			new ColumnDefinition("fccommentnum", DataType.INTEGER){Property = "_fccommentnum", IsPrimary = false, IsIdentity = false, 
			                     MaxNumKey = 0},
			new ColumnDefinition("fcentitynum", DataType.INTEGER){Property = "_fcentitynum", IsPrimary = false, IsIdentity = false, 
			                     MaxNumKey = 0},
			new ColumnDefinition("fcprojectedclosedate", DataType.DATE){Property = "_fcprojectedclosedate", IsPrimary = false, 
			                     IsIdentity = false, MaxNumKey = 0},
			new ColumnDefinition("createddate", DataType.DATE){Property = "_createddate", IsPrimary = false, IsIdentity = false, 
			                     MaxNumKey = 0},
			new ColumnDefinition("createdby", DataType.INTEGER){Property = "_createdby", IsPrimary = false, IsIdentity = false, 
			                     MaxNumKey = 0},
			new ColumnDefinition("closedbyusernum", DataType.INTEGER){Property = "_closedbyusernum", IsPrimary = false, 
			                     IsIdentity = false, MaxNumKey = 0},
			new ColumnDefinition("flags", DataType.INTEGER){Property = "_flags", IsPrimary = false, IsIdentity = false, 
			                     MaxNumKey = 0},
			new ColumnDefinition("fctitle", DataType.CHAR, 255L){Property = "_fctitle", IsPrimary = false, IsIdentity = false, 
			                     MaxNumKey = 0}
			};
			// Indexes refer to columns by array position, so reordering columnDefinitions silently
			// changes them. Index 1 is unique on [0] fccloseeventnum. Index 2 covers [6]
			// fcentitynum, [2] fccloseyear and [1] fcclosemonth. Index 3 covers [0]
			// fccloseeventnum, [11] flags and [12] fctitle.
			var indexDefinitions = new[]
			{
			new IndexDefinition("fcmcloseevent1", new[]
			{
				columnDefinitions[0]
			}, DbSpace.Data){IsUnique = true},
			new IndexDefinition("fcmcloseevent2", new[]
			{
				columnDefinitions[6],columnDefinitions[2],columnDefinitions[1]
			}, DbSpace.Data),
			new IndexDefinition("fcmcloseevent3", new[]
			{
				columnDefinitions[0],columnDefinitions[11],columnDefinitions[12]
			}, DbSpace.Data)};
			// The table name given here is "fcmcloseevent", matching TableName, and the table and
			// all three indexes are placed in DbSpace.Data.
			return new TableDefinition("fcmcloseevent", columnDefinitions, indexDefinitions, DbSpace.Data, typeof(fcmcloseevent), "dranerel");
		}
		#endregion
	}
}
