/*
 * Maps one row of the electronicform table for the Meldanix data layer: five integer fields, each
 * read through a property and written through setFieldIfDifferent, plus the schema the layer gets
 * from GetTableDefinition. The static initializer runs initTableDef once to build the column list,
 * a two-column primary key on itemtypenum and itrevnum, and a single index. The Columns entries
 * are then created against that same definition, and InitializeColumns binds each backing field to
 * its entry. No key is generated here: SetMaxnumKey is empty, so both key parts come from whoever
 * fills the object.
 */
namespace FenteLor
{
	[System.Serializable()]
	public sealed class electronicform : Meldanix.Data.DataObject
	{
		
		private long _itemtypenum;
		
		private long _itrevnum;
		
		private long _formitemnum;
		
		private long _formflags;
		
		private long _maxitrevnum;

		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		public static class Columns
		{
			
			public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
			
			public static readonly Meldanix.Data.IntegerColumn ITREVNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itrevnum", _tableDef);
			
			public static readonly Meldanix.Data.IntegerColumn FORMITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("formitemnum", _tableDef);
			
			public static readonly Meldanix.Data.IntegerColumn FORMFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("formflags", _tableDef);
			
			public static readonly Meldanix.Data.IntegerColumn MAXITREVNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("maxitrevnum", _tableDef);
			
			/// <summary>
			/// All lists the five columns in the same order as initTableDef's array and the map
			/// action, so a new column needs a field, a property, an entry here, a ColumnNames
			/// constant, a MapColumn call and a larger definition array.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { ITEMTYPENUM, ITREVNUM, FORMITEMNUM, FORMFLAGS, MAXITREVNUM });
		}

		public static class ColumnNames
		{
			
			/// <summary>
			/// Column itemtypenum - Base table column name
			/// </summary>
			public const string ITEMTYPENUM = "itemtypenum";
			
			/// <summary>
			/// Column itrevnum - Base table column name
			/// </summary>
			public const string ITREVNUM = "itrevnum";
			
			/// <summary>
			/// Column formitemnum - Base table column name
			/// </summary>
			public const string FORMITEMNUM = "formitemnum";
			
			/// <summary>
			/// Column formflags - Base table column name
			/// </summary>
			public const string FORMFLAGS = "formflags";
			
			/// <summary>
			/// Column maxitrevnum - Base table column name
			/// </summary>
			public const string MAXITREVNUM = "maxitrevnum";
		}

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// First half of the composite primary key; only the pair with itrevnum identifies a row.
		/// </summary>
		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
			}
		}

		public long itrevnum
		{
			get
			{
				return _itrevnum;
			}
			set
			{
				setFieldIfDifferent(ref _itrevnum, value, "itrevnum");
			}
		}

		public long formitemnum
		{
			get
			{
				return _formitemnum;
			}
			set
			{
				setFieldIfDifferent(ref _formitemnum, value, "formitemnum");
			}
		}

		public long formflags
		{
			get
			{
				return _formflags;
			}
			set
			{
				setFieldIfDifferent(ref _formflags, value, "formflags");
			}
		}

		public long maxitrevnum
		{
			get
			{
				return _maxitrevnum;
			}
			set
			{
				setFieldIfDifferent(ref _maxitrevnum, value, "maxitrevnum");
			}
		}
		
		public static string TableName
		{
			get
			{
				// Filled on first use from the class name, not from the "electronicform" string
				// passed to TableDefinition, so the two agree only while the class keeps this
				// name.
				if (_tableName == null)
				{
					_tableName = typeof(electronicform).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Each backing field is passed by reference with its column, so the mapper reads and
			// writes the field itself and bypasses setFieldIfDifferent.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _itrevnum, Columns.ITREVNUM);
				objectMapper.MapColumn(ref _formitemnum, Columns.FORMITEMNUM);
				objectMapper.MapColumn(ref _formflags, Columns.FORMFLAGS);
				objectMapper.MapColumn(ref _maxitrevnum, Columns.MAXITREVNUM);
			});
		}

		/// <summary>
		/// Does nothing because every column below has MaxNumKey 0, so there is no generated key to
		/// assign.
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
		
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition[] cd = new Meldanix.Data.ColumnDefinition[5];
			cd[0] = new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.INTEGER);
			// Property names the backing field as a plain string, and a rename of _itemtypenum
			// does not update it.
			cd[0].Property = @"_itemtypenum";
			// Both itemtypenum and itrevnum are primary, so two rows may share itemtypenum as long
			// as their itrevnum values differ.
			cd[0].IsPrimary = true;
			cd[0].IsIdentity = false;
			cd[0].MaxNumKey = 0;
			cd[1] = new Meldanix.Data.ColumnDefinition("itrevnum", Meldanix.Data.DataType.INTEGER);
			cd[1].Property = @"_itrevnum";
			cd[1].IsPrimary = true;
			cd[1].IsIdentity = false;
			cd[1].MaxNumKey = 0;
			cd[2] = new Meldanix.Data.ColumnDefinition("formitemnum", Meldanix.Data.DataType.INTEGER);
			cd[2].Property = @"_formitemnum";
			cd[2].IsPrimary = false;
			cd[2].IsIdentity = false;
			cd[2].MaxNumKey = 0;
			cd[3] = new Meldanix.Data.ColumnDefinition("formflags", Meldanix.Data.DataType.INTEGER);
			cd[3].Property = @"_formflags";
			cd[3].IsPrimary = false;
			cd[3].IsIdentity = false;
			cd[3].MaxNumKey = 0;
			cd[4] = new Meldanix.Data.ColumnDefinition("maxitrevnum", Meldanix.Data.DataType.INTEGER);
			cd[4].Property = @"_maxitrevnum";
			cd[4].IsPrimary = false;
			cd[4].IsIdentity = false;
			cd[4].MaxNumKey = 0;

			Meldanix.Data.IndexDefinition[] id = new Meldanix.Data.IndexDefinition[1];
			// The only index covers itemtypenum alone and IsUnique is not set here, unlike the
			// indexes of the e-mail tables, so one itemtypenum can appear with several itrevnum
			// values.
			id[0] = new Meldanix.Data.IndexDefinition("electronicform1", new Meldanix.Data.ColumnDefinition[] { cd[0] }, Meldanix.Data.DbSpace.dranerel_index);
			
			// The table and its index are placed in the dranerel_index space, unlike the e-mail tables,
			// which use onbase_data.
				return new Meldanix.Data.TableDefinition("electronicform", cd, id, Meldanix.Data.DbSpace.dranerel_index, typeof(electronicform), "dranerel");
		}
	}
}
