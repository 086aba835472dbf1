/*
 * Maps one row of the itemtypexzoneform table onto an object holding four long fields. Properties
 * read the fields and pass writes to setFieldIfDifferent. InitializeColumns binds each field by
 * reference to a typed column, and all instances share one static table definition built when the
 * type initializes. Rows are keyed by itemtypenum plus zoneocrformnum, and a unique index also
 * covers that pair in the same order.
 */
using System;
using Meldanix.Data;
using FenteLor;
namespace FenteLor {
	[Serializable()]
	public sealed class itemtypexzoneform : DataObject
	{
		private long _itemtypenum;
		private long _zoneocrformnum;
		private long _seqnum;
		private long _flags;
		private static String _tableName;
		/// <summary>
		/// Shared by every instance and read by the Columns class, so it holds no per-row state.
		/// </summary>
		[NonSerialized()] private static TableDefinition _tableDef = initTableDef();

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum");
			} 
		}
		public long zoneocrformnum
		{
			get
			{
				return _zoneocrformnum;
			}
			set
			{
				// Like every setter here, hands the field by reference and the property name to
				// the base class instead of assigning.
				setFieldIfDifferent<long>(ref _zoneocrformnum, value, "zoneocrformnum");
			} 
		}
		public long seqnum
		{
			get
			{
				return _seqnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _seqnum, value, "seqnum");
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
				setFieldIfDifferent<long>(ref _flags, value, "flags");
			} 
		}
		public static String TableName
		{
			get
			{
				if( _tableName == null )
				{
					// typeof(itemtypexzoneform).Name is "itemtypexzoneform", the same text
					// initTableDef uses as the table name.
					_tableName = typeof(itemtypexzoneform).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Mapping order matches Columns.All; each ref points at this instance's field, reached
			// through the this captured by the lambda.
			builder.SetMapAction(objectMapper =>{
				objectMapper.MapColumn( ref this._itemtypenum, Columns.ITEMTYPENUM );
				objectMapper.MapColumn( ref this._zoneocrformnum, Columns.ZONEOCRFORMNUM );
				objectMapper.MapColumn( ref this._seqnum, Columns.SEQNUM );
				objectMapper.MapColumn( ref this._flags, Columns.FLAGS );
			});
		}
		public override void SetMaxnumKey(string dataSourceName) {
		}
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}
		public static class Columns
		{
			/// <summary>
			/// nameof keeps this string equal to the property name, which must also equal the
			/// column literal in initTableDef.
			/// </summary>
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( nameof(itemtypexzoneform.itemtypenum), _tableDef );
			public static readonly IntegerColumn ZONEOCRFORMNUM = DatabaseColumn.Create<IntegerColumn>( nameof(itemtypexzoneform.zoneocrformnum), _tableDef );
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>( nameof(itemtypexzoneform.seqnum), _tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( nameof(itemtypexzoneform.flags), _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
				ITEMTYPENUM,
				ZONEOCRFORMNUM,
				SEQNUM,
				FLAGS,
			} );
		}

		public static class ColumnNames
		{
			public const string ITEMTYPENUM = nameof(itemtypexzoneform.itemtypenum);
			public const string ZONEOCRFORMNUM = nameof(itemtypexzoneform.zoneocrformnum);
			public const string SEQNUM = nameof(itemtypexzoneform.seqnum);
			public const string FLAGS = nameof(itemtypexzoneform.flags);
		}

		internal static TableDefinition initTableDef()
		{
			var columns = new ColumnDefinition[] { 
				new ColumnDefinition("itemtypenum", DataType.INTEGER)
				{
					// The field is named as text, so renaming _itemtypenum means editing this
					// string. seqnum and flags are not in the key, so two rows may share a seqnum.
					Property = "_itemtypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("zoneocrformnum", DataType.INTEGER)
				{
					Property = "_zoneocrformnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("seqnum", DataType.INTEGER)
				{
					Property = "_seqnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("flags", DataType.INTEGER)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};
			// Unique on columns[0] and columns[1], the same pair and order as the primary key; the
			// index positions depend on the array order above.
			var indexes = new IndexDefinition[] {
			new IndexDefinition("itemtypexzoneform1", new ColumnDefinition[]{ columns[0], columns[1] }, DbSpace.DRANEREL_DATA_DEFAULT) { IsUnique = true }
			};
			return new TableDefinition( "itemtypexzoneform", columns, indexes, DbSpace.DRANEREL_DATA_DEFAULT, typeof(itemtypexzoneform), "dranerel" );
		}
	}
}
