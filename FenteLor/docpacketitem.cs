/*
 * Describes the docpacketitem table, nine columns with no primary key and two indexes, neither set
 * unique, and holds one row of it as a serializable object. The static TableDefinition from
 * initTableDef is shared by GetTableDefinition and the Columns entries. Setters pass each value to
 * the base class with its column name, and InitializeColumns registers a map action binding each
 * field by reference to its column. A column that is added or renamed must be changed in Columns,
 * ColumnNames, InitializeColumns and initTableDef alike.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{

	[Serializable()]
	public sealed class docpacketitem : DataObject
	{
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the static definition shared by all instances, built once by the static
			// initializer that runs initTableDef.
			return _tableDef;
		}

		private long _itemnum;
		private long _packetitemnum;
		private long _itrevnum;
		/// <summary>
		/// pagerange is the only string field and starts at the shared default string rather than
		/// null. Every other field is a long starting at 0, and the constructor adds nothing to
		/// these defaults.
		/// </summary>
		private string _pagerange = Common.Default.ONBASE_DEFAULT_STRING;
		private long _seqnum;
		private long _numrepeats;
		private long _flags;
		private long _docrevnum;
		private long _filetypenum;

		public long itemnum
		{
			get { return this._itemnum; }
			// Setters pass the field by reference and the column name as a literal. That literal,
			// the Columns name, the ColumnNames constant and the ColumnDefinition name must all be
			// the same text.
			set { base.setFieldIfDifferent( ref this._itemnum, value, "itemnum" ); }
		}
		public long packetitemnum
		{
			get { return this._packetitemnum; }
			set { base.setFieldIfDifferent( ref this._packetitemnum, value, "packetitemnum" ); }
		}
		public long itrevnum
		{
			get { return this._itrevnum; }
			set { base.setFieldIfDifferent( ref this._itrevnum, value, "itrevnum" ); }
		}
		public string pagerange
		{
			get { return this._pagerange; }
			set { base.setFieldIfDifferent( ref this._pagerange, value, "pagerange" ); }
		}
		public long seqnum
		{
			get { return this._seqnum; }
			set { base.setFieldIfDifferent( ref this._seqnum, value, "seqnum" ); }
		}
		public long numrepeats
		{
			get { return this._numrepeats; }
			set { base.setFieldIfDifferent( ref this._numrepeats, value, "numrepeats" ); }
		}
		public long flags
		{
			get { return this._flags; }
			set { base.setFieldIfDifferent( ref this._flags, value, "flags" ); }
		}
		public long docrevnum
		{
			get { return this._docrevnum; }
			set { base.setFieldIfDifferent( ref this._docrevnum, value, "docrevnum" ); }
		}
		public long filetypenum
		{
			get { return this._filetypenum; }
			set { base.setFieldIfDifferent( ref this._filetypenum, value, "filetypenum" ); }
		}


		private static string _tableName;
		/// <summary>
		/// Caches the class name on first read, and it equals the "docpacketitem" literal in
		/// initTableDef only while the class keeps that name. The read is unlocked, but concurrent
		/// first reads store the same string.
		/// </summary>
		public static string TableName
		{
			get
			{
				if(_tableName == null)
					_tableName = typeof( docpacketitem ).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// These columns are created against the outer _tableDef. Reading that static field runs
		/// the outer initializer first, so the definition exists before these columns are built.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "itemnum", _tableDef );
			public static readonly IntegerColumn PACKETITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "packetitemnum", _tableDef );
			public static readonly IntegerColumn ITREVNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "itrevnum", _tableDef );
			public static readonly CharColumn PAGERANGE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "pagerange", _tableDef );
			public static readonly IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "seqnum", _tableDef );
			public static readonly IntegerColumn NUMREPEATS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "numrepeats", _tableDef );
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "flags", _tableDef );
			public static readonly IntegerColumn DOCREVNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "docrevnum", _tableDef );
			public static readonly IntegerColumn FILETYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "filetypenum", _tableDef );

			/// <summary>
			/// All holds the nine columns in columnDefs order and needs updating with any column
			/// change.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( docpacketitem.Columns.ITEMNUM, docpacketitem.Columns.PACKETITEMNUM, docpacketitem.Columns.ITREVNUM, docpacketitem.Columns.PAGERANGE, docpacketitem.Columns.SEQNUM, docpacketitem.Columns.NUMREPEATS, docpacketitem.Columns.FLAGS, docpacketitem.Columns.DOCREVNUM, docpacketitem.Columns.FILETYPENUM );
		}
		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string PACKETITEMNUM = "packetitemnum";
			public const string ITREVNUM = "itrevnum";
			public const string PAGERANGE = "pagerange";
			public const string SEQNUM = "seqnum";
			public const string NUMREPEATS = "numrepeats";
			public const string FLAGS = "flags";
			public const string DOCREVNUM = "docrevnum";
			public const string FILETYPENUM = "filetypenum";

		} //end class ColumnNames

		/// <summary>
		/// The registered lambda captures this, so each MapColumn binds this instance's field by
		/// reference. The nine calls follow column order and cover every field.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( objectMapper =>
				{
					objectMapper.MapColumn( ref this._itemnum, Columns.ITEMNUM );
					objectMapper.MapColumn( ref this._packetitemnum, Columns.PACKETITEMNUM );
					objectMapper.MapColumn( ref this._itrevnum, Columns.ITREVNUM );
					objectMapper.MapColumn( ref this._pagerange, Columns.PAGERANGE );
					objectMapper.MapColumn( ref this._seqnum, Columns.SEQNUM );
					objectMapper.MapColumn( ref this._numrepeats, Columns.NUMREPEATS );
					objectMapper.MapColumn( ref this._flags, Columns.FLAGS );
					objectMapper.MapColumn( ref this._docrevnum, Columns.DOCREVNUM );
					objectMapper.MapColumn( ref this._filetypenum, Columns.FILETYPENUM );
				});
		}

		/// <summary>
		/// Generates nothing and changes no field, since no column here is primary or has a nonzero
		/// MaxNumKey. This override therefore leaves itemnum as the caller set it, or 0 if it was
		/// never set.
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
		/// Builds nine column definitions and two indexes, and each array size must equal the slots
		/// filled. Property holds the backing field name as plain text, so renaming a field means
		/// editing that string too.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefs = new ColumnDefinition[ 9 ];

			columnDefs[0] = new ColumnDefinition( "itemnum", DataType.Integer );
			columnDefs[0].Property = "_itemnum";
			columnDefs[0].IsPrimary = false;
			columnDefs[0].IsIdentity = false;
			columnDefs[0].MaxNumKey = 0;

			columnDefs[1] = new ColumnDefinition( "packetitemnum", DataType.Integer );
			columnDefs[1].Property = "_packetitemnum";
			columnDefs[1].IsPrimary = false;
			columnDefs[1].IsIdentity = false;
			columnDefs[1].MaxNumKey = 0;

			columnDefs[2] = new ColumnDefinition( "itrevnum", DataType.Integer );
			columnDefs[2].Property = "_itrevnum";
			columnDefs[2].IsPrimary = false;
			columnDefs[2].IsIdentity = false;
			columnDefs[2].MaxNumKey = 0;

			// pagerange is the one Char column, with length 255, while numeric columns take no
			// length.
			columnDefs[3] = new ColumnDefinition( "pagerange", DataType.Char, 255 );
			columnDefs[3].Property = "_pagerange";
			columnDefs[3].IsPrimary = false;
			columnDefs[3].IsIdentity = false;
			columnDefs[3].MaxNumKey = 0;

			columnDefs[4] = new ColumnDefinition( "seqnum", DataType.Integer );
			columnDefs[4].Property = "_seqnum";
			columnDefs[4].IsPrimary = false;
			columnDefs[4].IsIdentity = false;
			columnDefs[4].MaxNumKey = 0;

			columnDefs[5] = new ColumnDefinition( "numrepeats", DataType.Integer );
			columnDefs[5].Property = "_numrepeats";
			columnDefs[5].IsPrimary = false;
			columnDefs[5].IsIdentity = false;
			columnDefs[5].MaxNumKey = 0;

			columnDefs[6] = new ColumnDefinition( "flags", DataType.Integer );
			columnDefs[6].Property = "_flags";
			columnDefs[6].IsPrimary = false;
			columnDefs[6].IsIdentity = false;
			columnDefs[6].MaxNumKey = 0;

			columnDefs[7] = new ColumnDefinition( "docrevnum", DataType.Integer );
			columnDefs[7].Property = "_docrevnum";
			columnDefs[7].IsPrimary = false;
			columnDefs[7].IsIdentity = false;
			columnDefs[7].MaxNumKey = 0;

			columnDefs[8] = new ColumnDefinition( "filetypenum", DataType.Integer );
			columnDefs[8].Property = "_filetypenum";
			columnDefs[8].IsPrimary = false;
			columnDefs[8].IsIdentity = false;
			columnDefs[8].MaxNumKey = 0;


			IndexDefinition[] indexDefs = new IndexDefinition[ 2 ];

			// Both indexes cover a single column, itemnum and packetitemnum respectively. Neither
			// sets IsUnique, unlike docpackethistory1, so this definition asks for no uniqueness
			// on either column.
			indexDefs[0] = new IndexDefinition( "docpacketitem1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Integer );

			indexDefs[1] = new IndexDefinition( "docpacketitem2", new ColumnDefinition[] { columnDefs[1] }, DbSpace.Integer );


			// The table and its indexes share DbSpace.Integer, the same space docpackethistory
			// uses.
			return new TableDefinition( "docpacketitem", columnDefs, indexDefs, DbSpace.Integer, typeof( docpacketitem ), "dranerel" );
		}

		public docpacketitem()
		{
		}
	}
}
