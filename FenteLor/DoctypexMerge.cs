/*
 * Maps a row of the doctypexmerge table, seven integer columns, to an object. initTableDef builds
 * the static definition during type initialization, and the Columns descriptors are created from
 * it. InitializeColumns binds each private field by reference to its descriptor, in the same order
 * as Columns.All and the definition array. itemtypenum and itrevnum together form the primary key.
 * SetMaxnumKey generates nothing, so both key values are whatever the properties were set to.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{

	[Serializable()]
	public sealed class doctypexmerge : Meldanix.Data.DataObject
	{

		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{

			/// <summary>
			/// These initializers read the outer class's _tableDef. Touching Columns initializes
			/// doctypexmerge first, so the definition exists before any descriptor is created.
			/// </summary>
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);

			public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>("itrevnum", _tableDef);

			public static readonly IntegerColumn MERGENUM = DatabaseColumn.Create<IntegerColumn>("mergenum", _tableDef);

			public static readonly IntegerColumn LOCATIONX = DatabaseColumn.Create<IntegerColumn>("locationx", _tableDef);

			public static readonly IntegerColumn LOCATIONY = DatabaseColumn.Create<IntegerColumn>("locationy", _tableDef);

			public static readonly IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef);

			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// All lists the seven descriptors in the same order as the fields, the map action and
			/// initTableDef. A new column has to be added in each of those places, and in
			/// ColumnNames, to stay consistent.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(ITEMTYPENUM, ITREVNUM, MERGENUM, LOCATIONX, LOCATIONY, ITEMPAGENUM, FLAGS);

		}

		public static class ColumnNames
		{

			public const string ITEMTYPENUM = "itemtypenum";

			public const string ITREVNUM = "itrevnum";

			public const string MERGENUM = "mergenum";

			public const string LOCATIONX = "locationx";

			public const string LOCATIONY = "locationy";

			public const string ITEMPAGENUM = "itempagenum";

			public const string FLAGS = "flags";

		}

		// Fields
		private long _itemtypenum = 0;

		private long _itrevnum = 0;

		private long _mergenum = 0;

		private long _locationx = 0;

		private long _locationy = 0;

		private long _itempagenum = 0;

		private long _flags = 0;

		private static string _tableName;

		/// <summary>
		/// Gets the table definition for this DataObject
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		// Class Properties
		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}
			set
			{
				// Writes go through setFieldIfDifferent with the column name rather than straight
				// to the field, and every other setter in this class does the same.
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

		public long mergenum
		{
			get
			{
				return _mergenum;
			}
			set
			{
				setFieldIfDifferent(ref _mergenum, value, "mergenum");
			}
		}

		public long locationx
		{
			get
			{
				return _locationx;
			}
			set
			{
				setFieldIfDifferent(ref _locationx, value, "locationx");
			}
		}

		public long locationy
		{
			get
			{
				return _locationy;
			}
			set
			{
				setFieldIfDifferent(ref _locationy, value, "locationy");
			}
		}

		public long itempagenum
		{
			get
			{
				return _itempagenum;
			}
			set
			{
				setFieldIfDifferent(ref _itempagenum, value, "itempagenum");
			}
		}

		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		// Class-Level Methods

		/// <summary>
		/// Gets the default table name of this DataObject.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Caches the class name, "doctypexmerge", which equals the name passed to
					// TableDefinition in initTableDef only while the class is not renamed.
					_tableName = typeof(doctypexmerge).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				// Each field is passed by reference, which lets the mapper read or assign the
				// field itself. The descriptor, not the field's name, ties the field to its
				// column.
				objectMapper.MapColumn(ref _itemtypenum, doctypexmerge.Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _itrevnum, doctypexmerge.Columns.ITREVNUM);
				objectMapper.MapColumn(ref _mergenum, doctypexmerge.Columns.MERGENUM);
				objectMapper.MapColumn(ref _locationx, doctypexmerge.Columns.LOCATIONX);
				objectMapper.MapColumn(ref _locationy, doctypexmerge.Columns.LOCATIONY);
				objectMapper.MapColumn(ref _itempagenum, doctypexmerge.Columns.ITEMPAGENUM);
				objectMapper.MapColumn(ref _flags, doctypexmerge.Columns.FLAGS);
			});
		}

		/// <summary>
		/// Empty: itemtypenum and itrevnum are primary but have MaxNumKey 0, and nothing here
		/// assigns them.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		// Class-Level Methods

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] tmpvar0 = new ColumnDefinition[]{new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Int32), new Meldanix.Data.ColumnDefinition("itrevnum", Meldanix.Data.DataType.Int32), new Meldanix.Data.ColumnDefinition("mergenum", Meldanix.Data.DataType.Int32), new Meldanix.Data.ColumnDefinition("locationx", Meldanix.Data.DataType.Int32), new Meldanix.Data.ColumnDefinition("locationy", Meldanix.Data.DataType.Int32), new Meldanix.Data.ColumnDefinition("itempagenum", Meldanix.Data.DataType.Int32), new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Int32)};
			tmpvar0[0].Property = "_itemtypenum";
			// This column and itrevnum in the next block are both primary, giving a two-column
			// key. A row is identified by the pair, for example item type 12 with revision 3.
			tmpvar0[0].IsPrimary = true;
			tmpvar0[0].IsIdentity = false;
			tmpvar0[0].MaxNumKey = 0L;
			tmpvar0[1].Property = "_itrevnum";
			tmpvar0[1].IsPrimary = true;
			tmpvar0[1].IsIdentity = false;
			tmpvar0[1].MaxNumKey = 0L;
			tmpvar0[2].Property = "_mergenum";
			tmpvar0[2].IsPrimary = false;
			tmpvar0[2].IsIdentity = false;
			tmpvar0[2].MaxNumKey = 0L;
			tmpvar0[3].Property = "_locationx";
			tmpvar0[3].IsPrimary = false;
			tmpvar0[3].IsIdentity = false;
			tmpvar0[3].MaxNumKey = 0L;
			tmpvar0[4].Property = "_locationy";
			tmpvar0[4].IsPrimary = false;
			tmpvar0[4].IsIdentity = false;
			tmpvar0[4].MaxNumKey = 0L;
			tmpvar0[5].Property = "_itempagenum";
			tmpvar0[5].IsPrimary = false;
			tmpvar0[5].IsIdentity = false;
			tmpvar0[5].MaxNumKey = 0L;
			tmpvar0[6].Property = "_flags";
			tmpvar0[6].IsPrimary = false;
			tmpvar0[6].IsIdentity = false;
			tmpvar0[6].MaxNumKey = 0L;
			// The only index, doctypexmerge2, covers itemtypenum alone, the leading column of the
			// key, and IsUnique is not set. Several revisions of one item type therefore share an
			// index entry value.
			IndexDefinition[] indexesvar0 = new IndexDefinition[]{new Meldanix.Data.IndexDefinition("doctypexmerge2", new Meldanix.Data.ColumnDefinition[]{tmpvar0[0]}, Meldanix.Data.DbSpace.Index)};
			// Table and index are both placed in DbSpace.Index, and the type passed in is
			// doctypexmerge itself.
			return new Meldanix.Data.TableDefinition("doctypexmerge", tmpvar0, indexesvar0, Meldanix.Data.DbSpace.Index, typeof(doctypexmerge), "dranerel");
		}

	}
}
