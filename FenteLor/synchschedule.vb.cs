/*
 * Maps one synchschedule row to an object. The private fields hold the column values. The public
 * properties write them through setFieldIfDifferent along with the column name. InitializeColumns
 * binds each field by reference to its column so the data layer can fill or read it. A single
 * static TableDefinition, built once by initTableDef when the type initializes, describes the
 * eight columns, the primary key and a unique index, and GetTableDefinition hands it to the base
 * class. The nested Columns and ColumnNames classes expose the same names as typed column objects
 * and as constants, and SetMaxnumKey fills the key from a generator only while schednum is still
 * zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	#region synchschedule

	/// <summary>Represents one row of the synchschedule table in the database (TABLE).</summary>
	[Serializable]
	public sealed class synchschedule : DataObject
	{
		#region Private Variables

		/// <summary>
		/// Numeric backing fields start at zero, and SetMaxnumKey reads zero in _schednum as "no
		/// key assigned yet".
		/// </summary>
		private long _schednum;
		private long _schedtype;
		private long _typenum;
		private long _exectime;
		private long _execday;
		private long _idletimeout;
		/// <summary>
		/// Cache for TableName, filled on its first read.
		/// </summary>
		private static string _tableName;

		#endregion

		#region Constructors

		public synchschedule()
		{
		}
		#endregion

		/// <summary>
		/// Returns the one static definition shared by every instance, so no instance builds its
		/// own.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region public properties
		public long schednum
		{
			get{ return _schednum; }
			// The name string passed with each field matches the entry in ColumnNames and the
			// ColumnDefinition name in initTableDef.
			set{ setFieldIfDifferent( ref _schednum, value, "schednum" ); }
		}

		/// <summary>
		/// Starts at the shared default string from Common.Default instead of the language default,
		/// so a new object carries that value until it is set or mapped.
		/// </summary>
		private string _schedname = Common.Default.ONBASE_DEFAULT_STRING;

		public string schedname
		{
			get{ return _schedname; }
			set{ setFieldIfDifferent( ref _schedname, value, "schedname" ); }
		}

		public long schedtype
		{
			get{ return _schedtype; }
			set{ setFieldIfDifferent( ref _schedtype, value, "schedtype" ); }
		}

		/// <summary>
		/// Likewise starts at Common.Default's DateTime default until a value is set or loaded.
		/// </summary>
		private DateTime _dtlastprocdate = Common.Default.ONBASE_DEFAULT_DATETIME;

		public DateTime dtlastprocdate
		{
			get{ return _dtlastprocdate; }
			set{ setFieldIfDifferent( ref _dtlastprocdate, value, "dtlastprocdate" ); }
		}

		public long typenum
		{
			get{ return _typenum; }
			set{ setFieldIfDifferent( ref _typenum, value, "typenum" ); }
		}

		public long exectime
		{
			get{ return _exectime; }
			set{ setFieldIfDifferent( ref _exectime, value, "exectime" ); }
		}

		public long execday
		{
			get{ return _execday; }
			set{ setFieldIfDifferent( ref _execday, value, "execday" ); }
		}

		public long idletimeout
		{
			get{ return _idletimeout; }
			set{ setFieldIfDifferent( ref _idletimeout, value, "idletimeout" ); }
		}
		#endregion

		#region DataObject specific
		public static string TableName
		{
			get
			{
				// Computed from the class name, so it yields "synchschedule", the same string
				// initTableDef passes as the table name; renaming the class would change what this
				// returns.
				if( _tableName == null )
					_tableName = typeof( synchschedule ).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// The delegate receives each backing field by ref, so the mapper reads and writes the
		/// fields directly and the property setters are not called on that path; the order follows
		/// Columns.All and initTableDef.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder
				.SetMapAction( delegate( IDataObjectMapper objectMapper )
				{
					objectMapper.MapColumn( ref _schednum, Columns.SCHEDNUM );
					objectMapper.MapColumn( ref _schedname, Columns.SCHEDNAME );
					objectMapper.MapColumn( ref _schedtype, Columns.SCHEDTYPE );
					objectMapper.MapColumn( ref _dtlastprocdate, Columns.DTLASTPROCDATE );
					objectMapper.MapColumn( ref _typenum, Columns.TYPENUM );
					objectMapper.MapColumn( ref _exectime, Columns.EXECTIME );
					objectMapper.MapColumn( ref _execday, Columns.EXECDAY );
					objectMapper.MapColumn( ref _idletimeout, Columns.IDLETIMEOUT );
				} );
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key yet: a new object with schednum 0 gets a key from KeyGenerator for
			// the given data source, while one already holding, say, 42 keeps it, so a second call
			// does not replace a key. The assignment goes through the property, so it passes
			// through setFieldIfDifferent like any other edit.
			if (schednum == 0)
			{
				schednum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SchedNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion // DataObject specific

		#region Static/shared Column Information

		/// <summary>
		/// Set during type initialization, before any instance exists; Columns reads this field, so
		/// touching Columns first still forces this initializer to run and the definition to be
		/// ready.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#region Static Columns
		public static class Columns
		{
			/// <summary>
			/// Each column object is bound to the shared definition by a name that matches the
			/// ColumnDefinition name in initTableDef.
			/// </summary>
			public static readonly IntegerColumn SCHEDNUM = DatabaseColumn.Create<IntegerColumn>( "schednum", _tableDef );
			public static readonly CharColumn SCHEDNAME = DatabaseColumn.Create<CharColumn>( "schedname", _tableDef );
			public static readonly IntegerColumn SCHEDTYPE = DatabaseColumn.Create<IntegerColumn>( "schedtype", _tableDef );
			public static readonly DateTimeColumn DTLASTPROCDATE = DatabaseColumn.Create<DateTimeColumn>( "dtlastprocdate", _tableDef );
			public static readonly IntegerColumn TYPENUM = DatabaseColumn.Create<IntegerColumn>( "typenum", _tableDef );
			public static readonly IntegerColumn EXECTIME = DatabaseColumn.Create<IntegerColumn>( "exectime", _tableDef );
			public static readonly IntegerColumn EXECDAY = DatabaseColumn.Create<IntegerColumn>( "execday", _tableDef );
			public static readonly IntegerColumn IDLETIMEOUT = DatabaseColumn.Create<IntegerColumn>( "idletimeout", _tableDef );

			/// <summary>
			/// All lists the same eight columns in the order initTableDef declares them.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { 
				 SCHEDNUM, 
				 SCHEDNAME, 
				 SCHEDTYPE, 
				 DTLASTPROCDATE, 
				 TYPENUM, 
				 EXECTIME, 
				 EXECDAY, 
				 IDLETIMEOUT }
				);
		}
		#endregion // Static Columns

		#region Column Names

		/// <summary>
		/// Plain constants for the same names, usable where a compile-time constant is required,
		/// such as attribute arguments or switch cases.
		/// </summary>
		public static class ColumnNames
		{
			public const string SCHEDNUM = "schednum";
			public const string SCHEDNAME = "schedname";
			public const string SCHEDTYPE = "schedtype";
			public const string DTLASTPROCDATE = "dtlastprocdate";
			public const string TYPENUM = "typenum";
			public const string EXECTIME = "exectime";
			public const string EXECDAY = "execday";
			public const string IDLETIMEOUT = "idletimeout";
		}

		#endregion // Column Names

		#region TableDef / initTableDef

		internal static TableDefinition initTableDef()
		{
			// schednum is the only column marked primary, and its MaxNumKey is the only nonzero
			// one in this table.
			ColumnDefinition c_schednum = new ColumnDefinition( "schednum", DataType.Integer )
			{
				Property = "_schednum", IsPrimary = true, IsIdentity = false, MaxNumKey = 491
			};
			// schedname is declared as a fixed-length string column of length 100.
			ColumnDefinition c_schedname = new ColumnDefinition( "schedname", DataType.StringFixedLength, 100 )
			{
				Property = "_schedname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			ColumnDefinition c_schedtype = new ColumnDefinition( "schedtype", DataType.Integer )
			{
				Property = "_schedtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			ColumnDefinition c_dtlastprocdate = new ColumnDefinition( "dtlastprocdate", DataType.DateTime )
			{
				Property = "_dtlastprocdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			ColumnDefinition c_typenum = new ColumnDefinition( "typenum", DataType.Integer )
			{
				Property = "_typenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			ColumnDefinition c_exectime = new ColumnDefinition( "exectime", DataType.Integer )
			{
				Property = "_exectime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			ColumnDefinition c_execday = new ColumnDefinition( "execday", DataType.Integer )
			{
				Property = "_execday", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			ColumnDefinition c_idletimeout = new ColumnDefinition( "idletimeout", DataType.Integer )
			{
				Property = "_idletimeout", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			// The index covers schednum alone and is declared unique, which matches its role as
			// the single primary column.
			IndexDefinition synchschedule1 = new IndexDefinition( "synchschedule1", new ColumnDefinition[] { c_schednum }, DbSpace.data ) { IsUnique = true };
			// Column order here is the order used by Columns.All and the map action, and
			// DbSpace.data places both the table and its index in the same space.
			return new TableDefinition( "synchschedule", new ColumnDefinition[] { c_schednum, c_schedname, c_schedtype, c_dtlastprocdate, c_typenum, c_exectime, c_execday, c_idletimeout }, new IndexDefinition[] { synchschedule1 }, DbSpace.data, typeof( synchschedule ), "dranerel" );
		}

		#endregion // TableDef / initTableDef

		#endregion // Static/shared Column Information
	}
	#endregion
}
