/*
 * Maps rows of jhaddfilterxkeytype, each tying a jhaddfiltrxdocnum and a jhindexnamenum to a
 * keytypenum with flags. The first two columns are both marked primary and share one unique index,
 * so together they identify a row. No key is generated here: MaxNumKey is 0 on every column and
 * SetMaxnumKey is empty, so the caller must supply both numbers. As with the other tables, a
 * static definition built at type initialization is shared by Columns, InitializeColumns and
 * GetTableDefinition.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
	#region Table Class
	/// <summary>
	/// Sealed DataObject keyed by two columns instead of one generated number.
	/// </summary>
	[Serializable()]
	public sealed class jhaddfilterxkeytype : DataObject
	{
		#region Table Reference Variables
		/// <summary>
		/// Created once by initTableDef in the type initializer and shared by every instance;
		/// Columns creates its handles against it.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;

		/// <summary>
		/// Shares its column name and integer type with the primary column of jhaddfilterxdoctype;
		/// no constraint between the two is declared here.
		/// </summary>
		private long _jhaddfiltrxdocnum;
		/// <summary>
		/// Shares its column name and integer type with the primary column of jhindexname; no
		/// constraint between the two is declared here.
		/// </summary>
		private long _jhindexnamenum;
		private long _keytypenum;
		private long _flags;
		#endregion

		#region Public Static Members
		/// <summary>
		/// Gets the name of the table.
		/// </summary>
		public static string TableName
		{
			get
			{
				// Lazy fill with "jhaddfilterxkeytype". If two threads race, both write the same
				// value.
				if (_tableName == null)
				{
					_tableName = typeof(jhaddfilterxkeytype).Name;
				}

				return _tableName;
			}
		}
		#endregion

		#region Table Properties
		public long jhaddfiltrxdocnum
		{
			get { return _jhaddfiltrxdocnum; }
			set { setFieldIfDifferent( ref _jhaddfiltrxdocnum, value, "jhaddfiltrxdocnum" ); }
		}
		public long jhindexnamenum
		{
			get { return _jhindexnamenum; }
			set { setFieldIfDifferent( ref _jhindexnamenum, value, "jhindexnamenum" ); }
		}
		public long keytypenum
		{
			get { return _keytypenum; }
			set { setFieldIfDifferent( ref _keytypenum, value, "keytypenum" ); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent( ref _flags, value, "flags" ); }
		}
		#endregion

		#region Public Methods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// Maps the two key fields first, in the same order as the column definitions.
				objectMapper.MapColumn(ref _jhaddfiltrxdocnum, Columns.JHADDFILTRXDOCNUM);
				objectMapper.MapColumn(ref _jhindexnamenum, Columns.JHINDEXNAMENUM);
				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		#endregion

		#nullable enable
		protected internal override TableDefinition? GetTableDefinition()
		{
			return _tableDef;
		}
		#nullable restore

		#region Table And Column Definitions
		#nullable enable
		internal static TableDefinition? initTableDef()
		{
			ColumnDefinition[] dal = new ColumnDefinition[4];

			dal[0] = new ColumnDefinition( "jhaddfiltrxdocnum", DataType.Integer );
			dal[0].Property="_jhaddfiltrxdocnum";
			// First half of the composite primary key.
			dal[0].IsPrimary=true;
			dal[0].IsIdentity=false;
			dal[0].MaxNumKey=0;

			dal[1] = new ColumnDefinition( "jhindexnamenum", DataType.Integer );
			dal[1].Property="_jhindexnamenum";
			// Second half of the composite primary key. Its MaxNumKey of 0, like its partner's,
			// leaves nothing for key generation.
			dal[1].IsPrimary=true;
			dal[1].IsIdentity=false;
			dal[1].MaxNumKey=0;

			dal[2] = new ColumnDefinition( "keytypenum", DataType.Integer );
			dal[2].Property="_keytypenum";
			dal[2].IsPrimary=false;
			dal[2].IsIdentity=false;
			dal[2].MaxNumKey=0;

			dal[3] = new ColumnDefinition( "flags", DataType.Integer );
			dal[3].Property="_flags";
			dal[3].IsPrimary=false;
			dal[3].IsIdentity=false;
			dal[3].MaxNumKey=0;


			IndexDefinition[] idal = new IndexDefinition[1];

			// Unique over the pair in this order. Rows (5, 7) and (5, 8) can coexist, but a second
			// (5, 7) would break uniqueness. This is the table's only index.
			idal[0] = new IndexDefinition( "jhaddfilterxkeytype2", new ColumnDefinition[] { dal[0], dal[1] }, DbSpace.USER_INDEX );
			idal[0].IsUnique = true;

			return new TableDefinition( "jhaddfilterxkeytype", dal, idal, DbSpace.USER_INDEX, typeof(jhaddfilterxkeytype), "dranerel");
		}
		#nullable restore

		#endregion

		#region ColumnDefinition class
		public static class Columns
		{
			/// <summary>
			/// Reading a Columns field first runs the outer type initializer, so _tableDef is
			/// already built.
			/// </summary>
			public static readonly IntegerColumn JHADDFILTRXDOCNUM = DatabaseColumn.Create<IntegerColumn>("jhaddfiltrxdocnum", _tableDef);
			public static readonly IntegerColumn JHINDEXNAMENUM = DatabaseColumn.Create<IntegerColumn>("jhindexnamenum", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { JHADDFILTRXDOCNUM, JHINDEXNAMENUM, KEYTYPENUM, FLAGS });
		}

		public static class ColumnNames
		{
			public const string JHADDFILTRXDOCNUM = "jhaddfiltrxdocnum";
			public const string JHINDEXNAMENUM = "jhindexnamenum";
			public const string KEYTYPENUM = "keytypenum";
			public const string FLAGS = "flags";
		}

		#endregion


		
		/// <summary>
		/// Body left empty. Key columns still at 0 stay 0, unlike the single-key tables, which
		/// generate a number.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Always false for this table.
				return false;
			}
		}
	}
	#endregion
}
