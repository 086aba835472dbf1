/*
 * Describes the docpackethistory table, eight columns with no primary key, and holds one row of it
 * as a serializable object. initTableDef builds a single static TableDefinition that
 * GetTableDefinition returns and that every Columns entry is created against. Setters pass each
 * value to the base class with its column name, and the map action registered in InitializeColumns
 * binds each private field by reference to its column. Because of this, the column names in
 * Columns, ColumnNames, InitializeColumns and initTableDef must stay identical.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{

	[Serializable()]
	public sealed class docpackethistory : DataObject
	{
		/// <summary>
		/// Every instance returns the same static definition, and it exists before this runs:
		/// reading _tableDef forces the static initializer, which calls initTableDef.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _docpacketjobnum;
		private long _packetitemnum;
		/// <summary>
		/// The strings and the date start from the shared defaults in Common.Default rather than
		/// null or default(DateTime), while the long fields start at 0.
		/// </summary>
		private string _packetitemname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _usernum;
		private DateTime _datecompleted = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _status;
		private long _flags;
		private string _statustext = Common.Default.ONBASE_DEFAULT_STRING;

		public long docpacketjobnum
		{
			get { return this._docpacketjobnum; }
			// Each setter passes the field by reference and a literal column name to the base
			// helper. The compiler does not tie that literal to ColumnNames, so renaming a column
			// means editing both.
			set { base.setFieldIfDifferent( ref this._docpacketjobnum, value, "docpacketjobnum" ); }
		}
		public long packetitemnum
		{
			get { return this._packetitemnum; }
			set { base.setFieldIfDifferent( ref this._packetitemnum, value, "packetitemnum" ); }
		}
		public string packetitemname
		{
			get { return this._packetitemname; }
			set { base.setFieldIfDifferent( ref this._packetitemname, value, "packetitemname" ); }
		}
		public long usernum
		{
			get { return this._usernum; }
			set { base.setFieldIfDifferent( ref this._usernum, value, "usernum" ); }
		}
		public DateTime datecompleted
		{
			get { return this._datecompleted; }
			set { base.setFieldIfDifferent( ref this._datecompleted, value, "datecompleted" ); }
		}
		public long status
		{
			get { return this._status; }
			set { base.setFieldIfDifferent( ref this._status, value, "status" ); }
		}
		public long flags
		{
			get { return this._flags; }
			set { base.setFieldIfDifferent( ref this._flags, value, "flags" ); }
		}
		public string statustext
		{
			get { return this._statustext; }
			set { base.setFieldIfDifferent( ref this._statustext, value, "statustext" ); }
		}


		private static string _tableName;
		/// <summary>
		/// Caches typeof(docpackethistory).Name on first read, and it matches the literal table
		/// name given to TableDefinition only while the class keeps its name. There is no lock, so
		/// two threads may both fill the cache, but each stores the same string.
		/// </summary>
		public static string TableName
		{
			get
			{
				if(_tableName == null)
					_tableName = typeof( docpackethistory ).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// Its fields read the outer _tableDef, and C# runs the outer static initializer before
		/// that field is first read, so the definition is ready before any column is created.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn DOCPACKETJOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "docpacketjobnum", _tableDef );
			public static readonly IntegerColumn PACKETITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "packetitemnum", _tableDef );
			public static readonly CharColumn PACKETITEMNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "packetitemname", _tableDef );
			public static readonly IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "usernum", _tableDef );
			public static readonly DateTimeColumn DATECOMPLETED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>( "datecompleted", _tableDef );
			public static readonly IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "status", _tableDef );
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "flags", _tableDef );
			public static readonly CharColumn STATUSTEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "statustext", _tableDef );

			/// <summary>
			/// Lists all eight columns in the order of columnDefs, so a new column has to be added
			/// here too.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( docpackethistory.Columns.DOCPACKETJOBNUM, docpackethistory.Columns.PACKETITEMNUM, docpackethistory.Columns.PACKETITEMNAME, docpackethistory.Columns.USERNUM, docpackethistory.Columns.DATECOMPLETED, docpackethistory.Columns.STATUS, docpackethistory.Columns.FLAGS, docpackethistory.Columns.STATUSTEXT );
		}
		public static class ColumnNames
		{
			public const string DOCPACKETJOBNUM = "docpacketjobnum";
			public const string PACKETITEMNUM = "packetitemnum";
			public const string PACKETITEMNAME = "packetitemname";
			public const string USERNUM = "usernum";
			public const string DATECOMPLETED = "datecompleted";
			public const string STATUS = "status";
			public const string FLAGS = "flags";
			public const string STATUSTEXT = "statustext";

		} //end class ColumnNames

		/// <summary>
		/// Registers a lambda instead of mapping now. The lambda captures this, so each MapColumn
		/// call ties a field of this instance by reference to its column, all eight in column
		/// order.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( objectMapper =>
				{
					objectMapper.MapColumn( ref this._docpacketjobnum, Columns.DOCPACKETJOBNUM );
					objectMapper.MapColumn( ref this._packetitemnum, Columns.PACKETITEMNUM );
					objectMapper.MapColumn( ref this._packetitemname, Columns.PACKETITEMNAME );
					objectMapper.MapColumn( ref this._usernum, Columns.USERNUM );
					objectMapper.MapColumn( ref this._datecompleted, Columns.DATECOMPLETED );
					objectMapper.MapColumn( ref this._status, Columns.STATUS );
					objectMapper.MapColumn( ref this._flags, Columns.FLAGS );
					objectMapper.MapColumn( ref this._statustext, Columns.STATUSTEXT );
				});
		}

		/// <summary>
		/// Leaves the fields untouched, since no column here is primary or has a nonzero MaxNumKey.
		/// This differs from docpacketitemset, whose override fills its key.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		[System.NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// The sizes 8 and 3 must equal the slots filled below: a larger array leaves null entries
		/// for TableDefinition, and a smaller one throws IndexOutOfRangeException. Each Property
		/// string names the private backing field, and the compiler does not check it against that
		/// field.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefs = new ColumnDefinition[ 8 ];

			columnDefs[0] = new ColumnDefinition( "docpacketjobnum", DataType.Integer );
			columnDefs[0].Property = "_docpacketjobnum";
			columnDefs[0].IsPrimary = false;
			columnDefs[0].IsIdentity = false;
			columnDefs[0].MaxNumKey = 0;

			columnDefs[1] = new ColumnDefinition( "packetitemnum", DataType.Integer );
			columnDefs[1].Property = "_packetitemnum";
			columnDefs[1].IsPrimary = false;
			columnDefs[1].IsIdentity = false;
			columnDefs[1].MaxNumKey = 0;

			columnDefs[2] = new ColumnDefinition( "packetitemname", DataType.Char, 255 );
			columnDefs[2].Property = "_packetitemname";
			columnDefs[2].IsPrimary = false;
			columnDefs[2].IsIdentity = false;
			columnDefs[2].MaxNumKey = 0;

			columnDefs[3] = new ColumnDefinition( "usernum", DataType.Integer );
			columnDefs[3].Property = "_usernum";
			columnDefs[3].IsPrimary = false;
			columnDefs[3].IsIdentity = false;
			columnDefs[3].MaxNumKey = 0;

			columnDefs[4] = new ColumnDefinition( "datecompleted", DataType.DateTime );
			columnDefs[4].Property = "_datecompleted";
			columnDefs[4].IsPrimary = false;
			columnDefs[4].IsIdentity = false;
			columnDefs[4].MaxNumKey = 0;

			columnDefs[5] = new ColumnDefinition( "status", DataType.Integer );
			columnDefs[5].Property = "_status";
			columnDefs[5].IsPrimary = false;
			columnDefs[5].IsIdentity = false;
			columnDefs[5].MaxNumKey = 0;

			columnDefs[6] = new ColumnDefinition( "flags", DataType.Integer );
			columnDefs[6].Property = "_flags";
			columnDefs[6].IsPrimary = false;
			columnDefs[6].IsIdentity = false;
			columnDefs[6].MaxNumKey = 0;

			columnDefs[7] = new ColumnDefinition( "statustext", DataType.Char, 255 );
			columnDefs[7].Property = "_statustext";
			columnDefs[7].IsPrimary = false;
			columnDefs[7].IsIdentity = false;
			columnDefs[7].MaxNumKey = 0;


			IndexDefinition[] indexDefs = new IndexDefinition[ 3 ];

			// The only unique index covers docpacketjobnum alone, so it allows at most one row per
			// job number, even though no column is primary.
			indexDefs[0] = new IndexDefinition( "docpackethistory1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Integer );
			indexDefs[0].IsUnique = true;

			// Clones the datecompleted definition before setting descending order. That way
			// columnDefs[4], which the table itself uses, keeps its own sort direction, and only
			// index docpackethistory2 sorts descending.
			ColumnDefinition idcd1 = (ColumnDefinition)columnDefs[4].Clone();
			idcd1.IndexSortDirection = OrderType.Descending;
			indexDefs[1] = new IndexDefinition( "docpackethistory2", new ColumnDefinition[] { idcd1 }, DbSpace.Integer );

			indexDefs[2] = new IndexDefinition( "docpackethistory3", new ColumnDefinition[] { columnDefs[5] }, DbSpace.Integer );


			return new TableDefinition( "docpackethistory", columnDefs, indexDefs, DbSpace.Integer, typeof( docpackethistory ), "dranerel" );
		}

		public docpackethistory()
		{
		}
	}
}
