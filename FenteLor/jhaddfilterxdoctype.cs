/*
 * Maps rows of jhaddfilterxdoctype, each pairing a jhaddfilternum with an itemtypenum plus flags
 * under its own integer key, jhaddfiltrxdocnum. A static table definition is built once at type
 * initialization. The handles in Columns, the mapping in InitializeColumns and GetTableDefinition
 * all read that definition. Setters pass each change to setFieldIfDifferent with its column name.
 * SetMaxnumKey generates only the row's own key when it is zero; jhaddfilternum and itemtypenum
 * get no generation here, so the caller must assign them.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
	#region Table Class
	/// <summary>
	/// Sealed DataObject whose four fields line up one to one with the four column definitions in
	/// initTableDef.
	/// </summary>
	[Serializable()]
	public sealed class jhaddfilterxdoctype : DataObject
	{
		#region Table Reference Variables
		/// <summary>
		/// Built by initTableDef when the type initializes and shared by every instance; Columns
		/// creates its handles against it.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;

		private long _jhaddfiltrxdocnum;
		/// <summary>
		/// Has the same column name and integer type as the primary column of jhaddfilter, but this
		/// definition declares no constraint between the two tables.
		/// </summary>
		private long _jhaddfilternum;
		private long _itemtypenum;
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
				// Lazy fill with the type name, "jhaddfilterxdoctype". If two threads race, both
				// write the same string.
				if (_tableName == null)
				{
					_tableName = typeof(jhaddfilterxdoctype).Name;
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
		public long jhaddfilternum
		{
			get { return _jhaddfilternum; }
			set { setFieldIfDifferent( ref _jhaddfilternum, value, "jhaddfilternum" ); }
		}
		public long itemtypenum
		{
			get { return _itemtypenum; }
			set { setFieldIfDifferent( ref _itemtypenum, value, "itemtypenum" ); }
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
				// All four fields are mapped. Adding a column means adding a field, a definition,
				// a Columns handle and a line here.
				objectMapper.MapColumn(ref _jhaddfiltrxdocnum, Columns.JHADDFILTRXDOCNUM);
				objectMapper.MapColumn(ref _jhaddfilternum, Columns.JHADDFILTERNUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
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
			dal[0].IsPrimary=true;
			dal[0].IsIdentity=false;
			// Only the primary column carries a nonzero MaxNumKey; the other three use 0.
			dal[0].MaxNumKey=1272;

			dal[1] = new ColumnDefinition( "jhaddfilternum", DataType.Integer );
			dal[1].Property="_jhaddfilternum";
			dal[1].IsPrimary=false;
			dal[1].IsIdentity=false;
			dal[1].MaxNumKey=0;

			dal[2] = new ColumnDefinition( "itemtypenum", DataType.Integer );
			dal[2].Property="_itemtypenum";
			dal[2].IsPrimary=false;
			dal[2].IsIdentity=false;
			dal[2].MaxNumKey=0;

			dal[3] = new ColumnDefinition( "flags", DataType.Integer );
			dal[3].Property="_flags";
			dal[3].IsPrimary=false;
			dal[3].IsIdentity=false;
			dal[3].MaxNumKey=0;


			IndexDefinition[] idal = new IndexDefinition[2];

			// Unique index on the row key.
			idal[0] = new IndexDefinition( "jhaddfilterxdoctype1", new ColumnDefinition[] { dal[0] }, DbSpace.USER_INDEX );
			idal[0].IsUnique = true;

			// Single-column index on jhaddfilternum; IsUnique is left unset.
			idal[1] = new IndexDefinition( "jhaddfilterxdoctype2", new ColumnDefinition[] { dal[1] }, DbSpace.USER_INDEX );

			return new TableDefinition( "jhaddfilterxdoctype", dal, idal, DbSpace.USER_INDEX, typeof(jhaddfilterxdoctype), "dranerel");
		}
		#nullable restore

		#endregion

		#region ColumnDefinition class
		public static class Columns
		{
			/// <summary>
			/// Touching Columns runs the outer type initializer first, so _tableDef is ready before
			/// these handles are made.
			/// </summary>
			public static readonly IntegerColumn JHADDFILTRXDOCNUM = DatabaseColumn.Create<IntegerColumn>("jhaddfiltrxdocnum", _tableDef);
			public static readonly IntegerColumn JHADDFILTERNUM = DatabaseColumn.Create<IntegerColumn>("jhaddfilternum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Lists the handles in the same order as the column definitions.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { JHADDFILTRXDOCNUM, JHADDFILTERNUM, ITEMTYPENUM, FLAGS });
		}

		public static class ColumnNames
		{
			public const string JHADDFILTRXDOCNUM = "jhaddfiltrxdocnum";
			public const string JHADDFILTERNUM = "jhaddfilternum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string FLAGS = "flags";
		}

		#endregion


		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Set the legacy maxnum key for FenteLor.LegacyKeys.JackHenryFilterxDoctypeNum if jhaddfiltrxdocnum is 0
			
			if( jhaddfiltrxdocnum == 0 )
			{
				// Runs only while the key is zero. A new row at 0 gets a generated key for the
				// named data source, while a row already holding 17 keeps it. The value is set
				// through the property, so the change reaches setFieldIfDifferent.
				this.jhaddfiltrxdocnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.JackHenryFilterxDoctypeNum );
			}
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
