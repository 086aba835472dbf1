/*
 * Maps rows of the nine-column ecstorecolumns table onto a DataObject. Each row holds reference
 * table and column names, a display name and width, three integer codes and a sequence number. The
 * primary key is the pair ecstorenum and seqnum, so one ecstorenum can own many rows told apart by
 * seqnum. The only index, ecstorecolumns1, covers ecstorenum alone and is not marked unique. The
 * static definition from initTableDef backs Columns and GetTableDefinition, InitializeColumns
 * binds the fields for the mapper, and SetMaxnumKey is empty, so both key parts come from the
 * caller.
 */
using System;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.ADCU;
using FenteLor;

namespace FenteLor
{
	///	<summary>
	///	The ecstorecolumns DataObject class
	///	</summary>
	[Serializable]
	public sealed class ecstorecolumns : DataObject
	{
		#region Columns Class

		public static class Columns
		{
			/// <summary>
			/// Reading any member of Columns first runs ecstorecolumns' static initializer, so
			/// _tableDef exists before these columns are created against it.
			/// </summary>
			public static readonly IntegerColumn ECSTORENUM					= DatabaseColumn.Create<IntegerColumn>( "ecstorenum", _tableDef );
			public static readonly IntegerColumn REFCOLTYPE					= DatabaseColumn.Create<IntegerColumn>( "refcoltype", _tableDef );
			public static readonly IntegerColumn REFCOLFLAGS				= DatabaseColumn.Create<IntegerColumn>( "refcolflags", _tableDef );
			public static readonly IntegerColumn KEYTYPENUM					= DatabaseColumn.Create<IntegerColumn>( "keytypenum", _tableDef );
			public static readonly CharColumn REFTABLENAME					= DatabaseColumn.Create<CharColumn>( "reftablename", _tableDef );
			public static readonly CharColumn REFCOLUMNNAME					= DatabaseColumn.Create<CharColumn>( "refcolumnname", _tableDef );
			public static readonly CharColumn ECDISPLAYNAME					= DatabaseColumn.Create<CharColumn>( "ecdisplayname", _tableDef );
			public static readonly IntegerColumn ECDISPLAYWIDTH				= DatabaseColumn.Create<IntegerColumn>( "ecdisplaywidth", _tableDef );
			public static readonly IntegerColumn SEQNUM						= DatabaseColumn.Create<IntegerColumn>( "seqnum", _tableDef );
			/// <summary>
			/// All must stay below the nine columns it lists, because static initializers run in
			/// textual order and an earlier All would capture nulls.
			/// </summary>
			public static readonly AllColumns All							= DatabaseColumn.Create
																				(
																					new DatabaseColumn[] {
																						ECSTORENUM,
																						REFCOLTYPE,
																						REFCOLFLAGS,
																						KEYTYPENUM,
																						REFTABLENAME,
																						REFCOLUMNNAME,
																						ECDISPLAYNAME,
																						ECDISPLAYWIDTH,
																						SEQNUM,
																					}
																				);
		}

		public static class ColumnNames
		{
			/// <summary>
			/// The string matches the key column name in ecstore, but nothing in this class links
			/// the two tables or checks that the store exists.
			/// </summary>
			public const string ECSTORENUM					= "ecstorenum";
			public const string REFCOLTYPE					= "refcoltype";
			public const string REFCOLFLAGS					= "refcolflags";
			public const string KEYTYPENUM					= "keytypenum";
			public const string REFTABLENAME					= "reftablename";
			public const string REFCOLUMNNAME					= "refcolumnname";
			public const string ECDISPLAYNAME					= "ecdisplayname";
			public const string ECDISPLAYWIDTH					= "ecdisplaywidth";
			public const string SEQNUM					= "seqnum";
		}

		#endregion // Columns Class

		
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Both key parts, this field and _seqnum, start at 0 and are never generated here.
		/// </summary>
		private long _ecstorenum;
		private long _refcoltype;
		private long _refcolflags;
		private long _keytypenum;
		/// <summary>
		/// All three strings start from the same default and are limited to 50 characters by
		/// initTableDef.
		/// </summary>
		private string _reftablename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _refcolumnname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _ecdisplayname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _ecdisplaywidth;
		private long _seqnum;

		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		///	<summary>
		///	ecstorenum Property
		///	</summary>
		public long ecstorenum
		{
			get { return _ecstorenum; }
			// Setting through the property passes the column name to setFieldIfDifferent, while
			// the mapper below writes the backing field directly.
			set { base.setFieldIfDifferent( ref _ecstorenum, value, "ecstorenum" ); }
		}

		///	<summary>
		///	refcoltype Property
		///	</summary>
		public long refcoltype
		{
			get { return _refcoltype; }
			set { base.setFieldIfDifferent( ref _refcoltype, value, "refcoltype" ); }
		}

		///	<summary>
		///	refcolflags Property
		///	</summary>
		public long refcolflags
		{
			get { return _refcolflags; }
			set { base.setFieldIfDifferent( ref _refcolflags, value, "refcolflags" ); }
		}

		///	<summary>
		///	keytypenum Property
		///	</summary>
		public long keytypenum
		{
			get { return _keytypenum; }
			set { base.setFieldIfDifferent( ref _keytypenum, value, "keytypenum" ); }
		}

		///	<summary>
		///	reftablename Property
		///	</summary>
		public string reftablename
		{
			get { return _reftablename; }
			set { base.setFieldIfDifferent( ref _reftablename, value, "reftablename" ); }
		}

		///	<summary>
		///	refcolumnname Property
		///	</summary>
		public string refcolumnname
		{
			get { return _refcolumnname; }
			set { base.setFieldIfDifferent( ref _refcolumnname, value, "refcolumnname" ); }
		}

		///	<summary>
		///	ecdisplayname Property
		///	</summary>
		public string ecdisplayname
		{
			get { return _ecdisplayname; }
			set { base.setFieldIfDifferent( ref _ecdisplayname, value, "ecdisplayname" ); }
		}

		///	<summary>
		///	ecdisplaywidth Property
		///	</summary>
		public long ecdisplaywidth
		{
			get { return _ecdisplaywidth; }
			set { base.setFieldIfDifferent( ref _ecdisplaywidth, value, "ecdisplaywidth" ); }
		}

		///	<summary>
		///	seqnum Property
		///	</summary>
		public long seqnum
		{
			get { return _seqnum; }
			set { base.setFieldIfDifferent( ref _seqnum, value, "seqnum" ); }
		}
		

        public static string TableName
        {
            get
            {
                // Filled lazily with the class name, which equals the table name in initTableDef.
                // Concurrent first reads may both assign it, but they assign the same string.
                if (null == _tableName)
                {
                    _tableName = typeof(ecstorecolumns).Name;
                }
                return _tableName;
            }
        }

        ///	<summary>
        ///	Constructor
        ///	</summary>
        public ecstorecolumns() { }

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction
					(
						delegate( IDataObjectMapper objectMapper )
						{
							// The mapper receives refs to the backing fields. A field missing from
							// this list would keep its start value after a load.
							objectMapper.MapColumn( ref _ecstorenum, Columns.ECSTORENUM );
							objectMapper.MapColumn( ref _refcoltype, Columns.REFCOLTYPE );
							objectMapper.MapColumn( ref _refcolflags, Columns.REFCOLFLAGS );
							objectMapper.MapColumn( ref _keytypenum, Columns.KEYTYPENUM );
							objectMapper.MapColumn( ref _reftablename, Columns.REFTABLENAME );
							objectMapper.MapColumn( ref _refcolumnname, Columns.REFCOLUMNNAME );
							objectMapper.MapColumn( ref _ecdisplayname, Columns.ECDISPLAYNAME );
							objectMapper.MapColumn( ref _ecdisplaywidth, Columns.ECDISPLAYWIDTH );
							objectMapper.MapColumn( ref _seqnum, Columns.SEQNUM );
						}
					);
		}


		/// <summary>
		/// Produces TableDefition for ecstorecolumns.  
        /// Should only be used by Schema Designer, use _tableDef instead.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// ecstorenum is only half of the primary key. Together with seqnum below, rows (5, 1)
			// and (5, 2) are distinct, and a second (5, 1) repeats a key.
			ColumnDefinition ecstorenum_def = new ColumnDefinition( "ecstorenum", DataType.Integer );
			ecstorenum_def.Property = "_ecstorenum";
			ecstorenum_def.IsPrimary = true;
			ecstorenum_def.IsIdentity = false;
			ecstorenum_def.MaxNumKey = 0;

			ColumnDefinition refcoltype_def = new ColumnDefinition( "refcoltype", DataType.Integer );
			refcoltype_def.Property = "_refcoltype";
			refcoltype_def.IsPrimary = false;
			refcoltype_def.IsIdentity = false;
			refcoltype_def.MaxNumKey = 0;

			ColumnDefinition refcolflags_def = new ColumnDefinition( "refcolflags", DataType.Integer );
			refcolflags_def.Property = "_refcolflags";
			refcolflags_def.IsPrimary = false;
			refcolflags_def.IsIdentity = false;
			refcolflags_def.MaxNumKey = 0;

			ColumnDefinition keytypenum_def = new ColumnDefinition( "keytypenum", DataType.Integer );
			keytypenum_def.Property = "_keytypenum";
			keytypenum_def.IsPrimary = false;
			keytypenum_def.IsIdentity = false;
			keytypenum_def.MaxNumKey = 0;

			// The 50-character limit applies equally to reftablename, refcolumnname and
			// ecdisplayname, and longer values are not checked in this class.
			ColumnDefinition reftablename_def = new ColumnDefinition( "reftablename", DataType.Char, 50 );
			reftablename_def.Property = "_reftablename";
			reftablename_def.IsPrimary = false;
			reftablename_def.IsIdentity = false;
			reftablename_def.MaxNumKey = 0;

			ColumnDefinition refcolumnname_def = new ColumnDefinition( "refcolumnname", DataType.Char, 50 );
			refcolumnname_def.Property = "_refcolumnname";
			refcolumnname_def.IsPrimary = false;
			refcolumnname_def.IsIdentity = false;
			refcolumnname_def.MaxNumKey = 0;

			ColumnDefinition ecdisplayname_def = new ColumnDefinition( "ecdisplayname", DataType.Char, 50 );
			ecdisplayname_def.Property = "_ecdisplayname";
			ecdisplayname_def.IsPrimary = false;
			ecdisplayname_def.IsIdentity = false;
			ecdisplayname_def.MaxNumKey = 0;

			ColumnDefinition ecdisplaywidth_def = new ColumnDefinition( "ecdisplaywidth", DataType.Integer );
			ecdisplaywidth_def.Property = "_ecdisplaywidth";
			ecdisplaywidth_def.IsPrimary = false;
			ecdisplaywidth_def.IsIdentity = false;
			ecdisplaywidth_def.MaxNumKey = 0;

			ColumnDefinition seqnum_def = new ColumnDefinition( "seqnum", DataType.Integer );
			seqnum_def.Property = "_seqnum";
			// seqnum is the second primary key column. It has no generator and MaxNumKey 0, so the
			// caller must number the rows of each store.
			seqnum_def.IsPrimary = true;
			seqnum_def.IsIdentity = false;
			seqnum_def.MaxNumKey = 0;

			// Create TableDefinition
			TableDefinition tDef = new TableDefinition
						(
						  "ecstorecolumns",
						   new ColumnDefinition[] {
							   ecstorenum_def,
							   refcoltype_def,
							   refcolflags_def,
							   keytypenum_def,
							   reftablename_def,
							   refcolumnname_def,
							   ecdisplayname_def,
							   ecdisplaywidth_def,
							   seqnum_def},
						  new IndexDefinition[] {
							   new IndexDefinition( "ecstorecolumns1", new ColumnDefinition[] { ecstorenum_def }, DbSpace.Data )},
                          DbSpace.Data,
                          typeof(ecstorecolumns),
						  "dranerel");
			// ecstorecolumns1 indexes only ecstorenum and leaves uniqueness off, so all rows of
			// one store share an index value, and the (ecstorenum, seqnum) pair is what tells them
			// apart.
			return tDef;
		}

		/// <summary>
		/// Unlike ecstore, a 0 in ecstorenum is not replaced here. A new row is saved with whatever
		/// the caller assigned to both key parts.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		
		
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

	}
}
