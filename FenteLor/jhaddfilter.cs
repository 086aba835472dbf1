/*
 * Maps rows of the jhaddfilter table onto a serializable DataObject: an integer key, a name of up
 * to 255 characters and an integer flags value. A static table definition is built once when the
 * type initializes. The column handles in Columns, the field mapping set up in InitializeColumns,
 * and GetTableDefinition all share that definition. Each property setter passes its field by ref
 * to setFieldIfDifferent along with the column name. SetMaxnumKey fills the key from KeyGenerator
 * only while it is still zero.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
	#region Table Class
	/// <summary>
	/// Sealed, so the column mapping and key rules below are the whole picture for this table.
	/// </summary>
	[Serializable()]
	public sealed class jhaddfilter : DataObject
	{
		#region Table Reference Variables
		/// <summary>
		/// Set by initTableDef in the type initializer, so it exists before any instance or the
		/// nested Columns class reads it; all instances share this one definition.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;

		private long _jhaddfilternum;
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
				// Filled on first read; if two threads race, both write the same value,
				// "jhaddfilter", which matches the table name passed in initTableDef.
				if (_tableName == null)
				{
					_tableName = typeof(jhaddfilter).Name;
				}

				return _tableName;
			}
		}
		#endregion

		#region Table Properties
		public long jhaddfilternum
		{
			get { return _jhaddfilternum; }
			// The string passed here must match the column name in initTableDef and ColumnNames.
			set { setFieldIfDifferent( ref _jhaddfilternum, value, "jhaddfilternum" ); }
		}
		public string jhaddfiltername
		{
			get { return _jhaddfiltername; }
			set { setFieldIfDifferent( ref _jhaddfiltername, value, "jhaddfiltername" ); }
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
			// Each MapColumn binds a field by ref to a handle from Columns, so a renamed field or
			// column must change here, in initTableDef and in Columns together.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _jhaddfilternum, Columns.JHADDFILTERNUM);
				objectMapper.MapColumn(ref _jhaddfiltername, Columns.JHADDFILTERNAME);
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
			ColumnDefinition[] dal = new ColumnDefinition[3];

			dal[0] = new ColumnDefinition( "jhaddfilternum", DataType.Integer );
			dal[0].Property="_jhaddfilternum";
			dal[0].IsPrimary=true;
			dal[0].IsIdentity=false;
			// Of the three columns, only this primary column gets a nonzero MaxNumKey.
			dal[0].MaxNumKey=1271;

			dal[1] = new ColumnDefinition( "jhaddfiltername", DataType.Char, 255 );
			dal[1].Property="_jhaddfiltername";
			dal[1].IsPrimary=false;
			dal[1].IsIdentity=false;
			dal[1].MaxNumKey=0;

			dal[2] = new ColumnDefinition( "flags", DataType.Integer );
			dal[2].Property="_flags";
			dal[2].IsPrimary=false;
			dal[2].IsIdentity=false;
			dal[2].MaxNumKey=0;


			IndexDefinition[] idal = new IndexDefinition[2];

			// Unique index on the key alone; the name index that follows leaves IsUnique unset.
			idal[0] = new IndexDefinition( "jhaddfilter1", new ColumnDefinition[] { dal[0] }, DbSpace.USER_INDEX );
			idal[0].IsUnique = true;

			idal[1] = new IndexDefinition( "jhaddfilter2", new ColumnDefinition[] { dal[1] }, DbSpace.USER_INDEX );

			return new TableDefinition( "jhaddfilter", dal, idal, DbSpace.USER_INDEX, typeof(jhaddfilter), "dranerel");
		}
		#nullable restore

		#endregion

		#region ColumnDefinition class
		public static class Columns
		{
			/// <summary>
			/// Reading any field of Columns first runs the outer type initializer, so _tableDef is
			/// already built when these handles are created.
			/// </summary>
			public static readonly IntegerColumn JHADDFILTERNUM = DatabaseColumn.Create<IntegerColumn>("jhaddfilternum", _tableDef);
			public static readonly CharColumn JHADDFILTERNAME = DatabaseColumn.Create<CharColumn>("jhaddfiltername", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { JHADDFILTERNUM, JHADDFILTERNAME, FLAGS });
		}

		public static class ColumnNames
		{
			public const string JHADDFILTERNUM = "jhaddfilternum";
			public const string JHADDFILTERNAME = "jhaddfiltername";
			public const string FLAGS = "flags";
		}

		#endregion


		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Set the legacy maxnum key for FenteLor.LegacyKeys.JackHenryAddFilterNum if jhaddfilternum is 0
			
			if( jhaddfilternum == 0 )
			{
				// Only a zero key is replaced. A row loaded with key 42 keeps 42, while a new row
				// still at 0 gets a key from the generator for the given data source. The
				// assignment goes through the property setter.
				this.jhaddfilternum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.JackHenryAddFilterNum );
			}
		}

		/// <summary>
		/// Instance initializers run at construction wherever they are declared, so a new filter
		/// starts with this default name rather than null.
		/// </summary>
		private string _jhaddfiltername = Common.Default.ONBASE_DEFAULT_STRING;

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
	}
	#endregion
}
