/*
 * Describes the docpacketitemset table, eleven columns keyed by packetitemsetnum, and holds one
 * row of it as a serializable object. initTableDef builds the single static TableDefinition that
 * GetTableDefinition returns and that the Columns entries are created against. Setters pass each
 * value to the base class with its column name, and InitializeColumns registers a map action
 * binding every field by reference to its column. Unlike the other two tables, this one has a
 * primary key, and SetMaxnumKey fills it from KeyGenerator when it is still 0, so a caller that
 * leaves the key at 0 gets one only once SetMaxnumKey has run.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{

	[Serializable()]
	public sealed class docpacketitemset : DataObject
	{
		/// <summary>
		/// All instances return the same definition, created once by the static initializer through
		/// initTableDef.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _packetitemsetnum;
		/// <summary>
		/// packetitemsetname starts at the shared default string rather than null. The ten long
		/// fields start at 0, and a 0 in packetitemsetnum is what SetMaxnumKey treats as no key
		/// yet.
		/// </summary>
		private string _packetitemsetname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _docpackettmplnum;
		private long _packetitemsettype;
		private long _packetitemsettypeid;
		private long _seqnum;
		private long _numcopies;
		private long _flags;
		private long _daterangekeytypenum;
		private long _sortkeytypenum;
		private long _papersize;

		public long packetitemsetnum
		{
			get { return this._packetitemsetnum; }
			// The setter passes the value to the base helper with the literal column name. Writing
			// 0 back into an object that already has a key makes the next SetMaxnumKey call
			// produce a new key instead of keeping the old one.
			set { base.setFieldIfDifferent( ref this._packetitemsetnum, value, "packetitemsetnum" ); }
		}
		public string packetitemsetname
		{
			get { return this._packetitemsetname; }
			set { base.setFieldIfDifferent( ref this._packetitemsetname, value, "packetitemsetname" ); }
		}
		public long docpackettmplnum
		{
			get { return this._docpackettmplnum; }
			set { base.setFieldIfDifferent( ref this._docpackettmplnum, value, "docpackettmplnum" ); }
		}
		public long packetitemsettype
		{
			get { return this._packetitemsettype; }
			set { base.setFieldIfDifferent( ref this._packetitemsettype, value, "packetitemsettype" ); }
		}
		public long packetitemsettypeid
		{
			get { return this._packetitemsettypeid; }
			set { base.setFieldIfDifferent( ref this._packetitemsettypeid, value, "packetitemsettypeid" ); }
		}
		public long seqnum
		{
			get { return this._seqnum; }
			set { base.setFieldIfDifferent( ref this._seqnum, value, "seqnum" ); }
		}
		public long numcopies
		{
			get { return this._numcopies; }
			set { base.setFieldIfDifferent( ref this._numcopies, value, "numcopies" ); }
		}
		public long flags
		{
			get { return this._flags; }
			set { base.setFieldIfDifferent( ref this._flags, value, "flags" ); }
		}
		public long daterangekeytypenum
		{
			get { return this._daterangekeytypenum; }
			set { base.setFieldIfDifferent( ref this._daterangekeytypenum, value, "daterangekeytypenum" ); }
		}
		public long sortkeytypenum
		{
			get { return this._sortkeytypenum; }
			set { base.setFieldIfDifferent( ref this._sortkeytypenum, value, "sortkeytypenum" ); }
		}
		public long papersize
		{
			get { return this._papersize; }
			set { base.setFieldIfDifferent( ref this._papersize, value, "papersize" ); }
		}


		private static string _tableName;
		/// <summary>
		/// Caches the class name on first read, and it matches the "docpacketitemset" literal
		/// passed to TableDefinition only while the class keeps that name. Concurrent first reads
		/// store the same string.
		/// </summary>
		public static string TableName
		{
			get
			{
				if(_tableName == null)
					_tableName = typeof( docpacketitemset ).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// Its fields read the outer _tableDef, which forces the outer static initializer to run
		/// first, so no column is created against a null definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn PACKETITEMSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "packetitemsetnum", _tableDef );
			public static readonly CharColumn PACKETITEMSETNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "packetitemsetname", _tableDef );
			public static readonly IntegerColumn DOCPACKETTMPLNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "docpackettmplnum", _tableDef );
			public static readonly IntegerColumn PACKETITEMSETTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "packetitemsettype", _tableDef );
			public static readonly IntegerColumn PACKETITEMSETTYPEID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "packetitemsettypeid", _tableDef );
			public static readonly IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "seqnum", _tableDef );
			public static readonly IntegerColumn NUMCOPIES = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "numcopies", _tableDef );
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "flags", _tableDef );
			public static readonly IntegerColumn DATERANGEKEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "daterangekeytypenum", _tableDef );
			public static readonly IntegerColumn SORTKEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "sortkeytypenum", _tableDef );
			public static readonly IntegerColumn PAPERSIZE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "papersize", _tableDef );

			/// <summary>
			/// All carries the eleven columns in columnDefs order, so a column change must reach it
			/// too.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( docpacketitemset.Columns.PACKETITEMSETNUM, docpacketitemset.Columns.PACKETITEMSETNAME, docpacketitemset.Columns.DOCPACKETTMPLNUM, docpacketitemset.Columns.PACKETITEMSETTYPE, docpacketitemset.Columns.PACKETITEMSETTYPEID, docpacketitemset.Columns.SEQNUM, docpacketitemset.Columns.NUMCOPIES, docpacketitemset.Columns.FLAGS, docpacketitemset.Columns.DATERANGEKEYTYPENUM, docpacketitemset.Columns.SORTKEYTYPENUM, docpacketitemset.Columns.PAPERSIZE );
		}
		/// <summary>
		/// Constant copies of the column names, for places that need a compile-time string.
		/// </summary>
		public static class ColumnNames
		{
			public const string PACKETITEMSETNUM = "packetitemsetnum";
			public const string PACKETITEMSETNAME = "packetitemsetname";
			public const string DOCPACKETTMPLNUM = "docpackettmplnum";
			public const string PACKETITEMSETTYPE = "packetitemsettype";
			public const string PACKETITEMSETTYPEID = "packetitemsettypeid";
			public const string SEQNUM = "seqnum";
			public const string NUMCOPIES = "numcopies";
			public const string FLAGS = "flags";
			public const string DATERANGEKEYTYPENUM = "daterangekeytypenum";
			public const string SORTKEYTYPENUM = "sortkeytypenum";
			public const string PAPERSIZE = "papersize";

		} //end class ColumnNames

		/// <summary>
		/// The lambda captures this, so each MapColumn binds this instance's field by reference.
		/// The key column is mapped first, with no handling different from the other fields.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( objectMapper =>
				{
					objectMapper.MapColumn( ref this._packetitemsetnum, Columns.PACKETITEMSETNUM );
					objectMapper.MapColumn( ref this._packetitemsetname, Columns.PACKETITEMSETNAME );
					objectMapper.MapColumn( ref this._docpackettmplnum, Columns.DOCPACKETTMPLNUM );
					objectMapper.MapColumn( ref this._packetitemsettype, Columns.PACKETITEMSETTYPE );
					objectMapper.MapColumn( ref this._packetitemsettypeid, Columns.PACKETITEMSETTYPEID );
					objectMapper.MapColumn( ref this._seqnum, Columns.SEQNUM );
					objectMapper.MapColumn( ref this._numcopies, Columns.NUMCOPIES );
					objectMapper.MapColumn( ref this._flags, Columns.FLAGS );
					objectMapper.MapColumn( ref this._daterangekeytypenum, Columns.DATERANGEKEYTYPENUM );
					objectMapper.MapColumn( ref this._sortkeytypenum, Columns.SORTKEYTYPENUM );
					objectMapper.MapColumn( ref this._papersize, Columns.PAPERSIZE );
				});
		}

		/// <summary>
		/// Only an exact 0 triggers generation. With packetitemsetnum at 0 the property receives
		/// the generated key, while 42, or a negative value such as -1, is left as it is.
		/// dataSourceName goes unchanged to KeyGenerator. Calling this twice on a new object
		/// generates a key only once, because the first call leaves the key nonzero unless the
		/// generator returns 0.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
			//Only generate packetitemsetnum if it is 0.  Useful when a value is specified before saving a new
			// data object.
			if( this.packetitemsetnum == 0L )
			{
				// The key comes from the legacy counter for this table, not from a database
				// identity, which matches IsIdentity being false on the key column below.
				// Assigned through the property so the change is tracked like any other field
				// change.
				this.packetitemsetnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.PacketItemSetNum );
			}

		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		[System.NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Builds eleven column definitions and two indexes, and the array sizes must equal the
		/// slots filled. Each Property string names the backing field and is not checked by the
		/// compiler, so renaming a field means editing it here too.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefs = new ColumnDefinition[ 11 ];

			columnDefs[0] = new ColumnDefinition( "packetitemsetnum", DataType.Integer );
			columnDefs[0].Property = "_packetitemsetnum";
			// packetitemsetnum is the only column marked primary and the only one with a nonzero
			// MaxNumKey, 950. Every other column has false and 0.
			columnDefs[0].IsPrimary = true;
			columnDefs[0].IsIdentity = false;
			columnDefs[0].MaxNumKey = 950;

			// The name column is Char with length 100, shorter than the 255 used for text columns
			// in the other two tables.
			columnDefs[1] = new ColumnDefinition( "packetitemsetname", DataType.Char, 100 );
			columnDefs[1].Property = "_packetitemsetname";
			columnDefs[1].IsPrimary = false;
			columnDefs[1].IsIdentity = false;
			columnDefs[1].MaxNumKey = 0;

			columnDefs[2] = new ColumnDefinition( "docpackettmplnum", DataType.Integer );
			columnDefs[2].Property = "_docpackettmplnum";
			columnDefs[2].IsPrimary = false;
			columnDefs[2].IsIdentity = false;
			columnDefs[2].MaxNumKey = 0;

			columnDefs[3] = new ColumnDefinition( "packetitemsettype", DataType.Integer );
			columnDefs[3].Property = "_packetitemsettype";
			columnDefs[3].IsPrimary = false;
			columnDefs[3].IsIdentity = false;
			columnDefs[3].MaxNumKey = 0;

			columnDefs[4] = new ColumnDefinition( "packetitemsettypeid", DataType.Integer );
			columnDefs[4].Property = "_packetitemsettypeid";
			columnDefs[4].IsPrimary = false;
			columnDefs[4].IsIdentity = false;
			columnDefs[4].MaxNumKey = 0;

			columnDefs[5] = new ColumnDefinition( "seqnum", DataType.Integer );
			columnDefs[5].Property = "_seqnum";
			columnDefs[5].IsPrimary = false;
			columnDefs[5].IsIdentity = false;
			columnDefs[5].MaxNumKey = 0;

			columnDefs[6] = new ColumnDefinition( "numcopies", DataType.Integer );
			columnDefs[6].Property = "_numcopies";
			columnDefs[6].IsPrimary = false;
			columnDefs[6].IsIdentity = false;
			columnDefs[6].MaxNumKey = 0;

			columnDefs[7] = new ColumnDefinition( "flags", DataType.Integer );
			columnDefs[7].Property = "_flags";
			columnDefs[7].IsPrimary = false;
			columnDefs[7].IsIdentity = false;
			columnDefs[7].MaxNumKey = 0;

			columnDefs[8] = new ColumnDefinition( "daterangekeytypenum", DataType.Integer );
			columnDefs[8].Property = "_daterangekeytypenum";
			columnDefs[8].IsPrimary = false;
			columnDefs[8].IsIdentity = false;
			columnDefs[8].MaxNumKey = 0;

			columnDefs[9] = new ColumnDefinition( "sortkeytypenum", DataType.Integer );
			columnDefs[9].Property = "_sortkeytypenum";
			columnDefs[9].IsPrimary = false;
			columnDefs[9].IsIdentity = false;
			columnDefs[9].MaxNumKey = 0;

			columnDefs[10] = new ColumnDefinition( "papersize", DataType.Integer );
			columnDefs[10].Property = "_papersize";
			columnDefs[10].IsPrimary = false;
			columnDefs[10].IsIdentity = false;
			columnDefs[10].MaxNumKey = 0;


			IndexDefinition[] indexDefs = new IndexDefinition[ 2 ];

			// The first index repeats the primary key column and is set unique. The second, on
			// docpackettmplnum, is not set unique, so this definition does not limit how many rows
			// share a docpackettmplnum.
			indexDefs[0] = new IndexDefinition( "docpacketitemset1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Temporary );
			indexDefs[0].IsUnique = true;

			indexDefs[1] = new IndexDefinition( "docpacketitemset2", new ColumnDefinition[] { columnDefs[2] }, DbSpace.Temporary );


			// The table and both indexes use DbSpace.Temporary, where the other two tables use
			// DbSpace.Integer.
			return new TableDefinition( "docpacketitemset", columnDefs, indexDefs, DbSpace.Temporary, typeof( docpacketitemset ), "dranerel" );
		}

		public docpacketitemset()
		{
		}
	}
}
