/*
 * Maps one row of the doctypexmultikey table, made of three integer columns, to an object.
 * initTableDef builds the static table definition when the type is initialized, and the Columns
 * descriptors are created against that definition. InitializeColumns then binds each private field
 * by reference to its descriptor so the mapper can read or assign it. No column is primary, and
 * SetMaxnumKey does nothing.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{

	[Serializable()]
	public sealed class doctypexmultikey : Meldanix.Data.DataObject
	{

		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{

			/// <summary>
			/// Columns is a separate static class. Reading any of these fields first initializes
			/// the outer type, so _tableDef is already built when Create is handed it.
			/// </summary>
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);

			public static readonly IntegerColumn MULKEYSETABLENUM = DatabaseColumn.Create<IntegerColumn>("mulkeysetablenum", _tableDef);

			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(ITEMTYPENUM, MULKEYSETABLENUM, FLAGS);

		}

		public static class ColumnNames
		{

			public const string ITEMTYPENUM = "itemtypenum";

			public const string MULKEYSETABLENUM = "mulkeysetablenum";

			public const string FLAGS = "flags";

		}

		// Fields
		private long _itemtypenum = 0;

		private long _mulkeysetablenum = 0;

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
				// The setter does not assign the field directly. It passes the field by reference,
				// with its column name, to the base class's setFieldIfDifferent, and the other two
				// setters follow the same pattern.
				setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
			}
		}

		public long mulkeysetablenum
		{
			get
			{
				return _mulkeysetablenum;
			}
			set
			{
				setFieldIfDifferent(ref _mulkeysetablenum, value, "mulkeysetablenum");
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
					// The cached name is the class name, "doctypexmultikey". It matches the table
					// name given in initTableDef only while the class keeps that name.
					_tableName = typeof(doctypexmultikey).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _itemtypenum, doctypexmultikey.Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _mulkeysetablenum, doctypexmultikey.Columns.MULKEYSETABLENUM);
				objectMapper.MapColumn(ref _flags, doctypexmultikey.Columns.FLAGS);
			});
		}

		/// <summary>
		/// Left empty, so calling it never changes a field. initTableDef marks no column primary
		/// and sets every MaxNumKey to 0.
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
			ColumnDefinition[] tmpvar0 = new ColumnDefinition[]{new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Int32), new Meldanix.Data.ColumnDefinition("mulkeysetablenum", Meldanix.Data.DataType.Int32), new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Int32)};
			// Property holds the private field's name ("_itemtypenum"), not the public property's
			// name. Renaming a field means changing these strings too.
			tmpvar0[0].Property = "_itemtypenum";
			tmpvar0[0].IsPrimary = false;
			tmpvar0[0].IsIdentity = false;
			tmpvar0[0].MaxNumKey = 0L;
			tmpvar0[1].Property = "_mulkeysetablenum";
			tmpvar0[1].IsPrimary = false;
			tmpvar0[1].IsIdentity = false;
			tmpvar0[1].MaxNumKey = 0L;
			tmpvar0[2].Property = "_flags";
			tmpvar0[2].IsPrimary = false;
			tmpvar0[2].IsIdentity = false;
			tmpvar0[2].MaxNumKey = 0L;
			// The one index, doctypexmultikey1, covers itemtypenum alone, and IsUnique is not set
			// on it. Table and index are both placed in DbSpace.Index.
			IndexDefinition[] indexesvar0 = new IndexDefinition[]{new Meldanix.Data.IndexDefinition("doctypexmultikey1", new Meldanix.Data.ColumnDefinition[]{tmpvar0[0]}, Meldanix.Data.DbSpace.Index)};
			return new Meldanix.Data.TableDefinition("doctypexmultikey", tmpvar0, indexesvar0, Meldanix.Data.DbSpace.Index, typeof(doctypexmultikey), "dranerel");
		}

	}
}
