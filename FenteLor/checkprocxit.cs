/*
 * Maps one row of the checkprocxit table to a DataObject with four INTEGER columns held as long
 * fields, keyed by parsefilenum together with itemtypeid. Static initialization builds the table
 * definition first, and the nested Columns descriptors then bind to it. InitializeColumns links
 * each backing field to its descriptor so the base class can read and write rows. Property setters
 * pass through setFieldIfDifferent along with the column name.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
	[Serializable()]
	public sealed partial class checkprocxit : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Every instance returns the same static definition that initTableDef built, so all rows
		/// share one layout.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		private long _parsefilenum;
		public long parsefilenum
		{
			get { return _parsefilenum; }
			// The name string here matches ColumnNames.PARSEFILENUM, and each setter below passes
			// its own column name the same way.
			set { setFieldIfDifferent( ref _parsefilenum, value, "parsefilenum" ); }
		}
		private long _itemtypeid;
		public long itemtypeid
		{
			get { return _itemtypeid; }
			set { setFieldIfDifferent( ref _itemtypeid, value, "itemtypeid" ); }
		}
		private long _itemtypenum;
		public long itemtypenum
		{
			get { return _itemtypenum; }
			set { setFieldIfDifferent( ref _itemtypenum, value, "itemtypenum" ); }
		}
		private long _flags;
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent( ref _flags, value, "flags" ); }
		}
		private static string _tableName;
		public static new string TableName
		{
			get {
				// Set on first read from the class name, which equals the "checkprocxit" table
				// name given to TableDefinition. Concurrent first reads would store the same
				// string.
				if (_tableName == null)
				{
					_tableName = typeof(checkprocxit).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field goes by reference with its descriptor, in the same order as Columns.All
			// and initTableDef, so a new column needs an entry in all three.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _parsefilenum, checkprocxit.Columns.PARSEFILENUM);
				objectMapper.MapColumn(ref _itemtypeid, checkprocxit.Columns.ITEMTYPEID);
				objectMapper.MapColumn(ref _itemtypenum, checkprocxit.Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _flags, checkprocxit.Columns.FLAGS);
			});
		}
		/// <summary>
		/// Columns' initializers read _tableDef, and that read runs this class's static
		/// initialization first. initTableDef must not touch Columns, or those initializers would
		/// see _tableDef still null.
		/// </summary>
		[NonSerialized()]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn PARSEFILENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("parsefilenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ITEMTYPEID = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemtypeid", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.AllColumns All =
				Meldanix.Data.DatabaseColumn.Create(
					new DatabaseColumn[]{
						PARSEFILENUM,
						ITEMTYPEID,
						ITEMTYPENUM,
						FLAGS});
		}
		public static class ColumnNames
		{
			public const string PARSEFILENUM = "parsefilenum";
			public const string ITEMTYPEID = "itemtypeid";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string FLAGS = "flags";
		}
		/// <summary>
		/// Does nothing, and no column is identity or has a nonzero MaxNumKey, so nothing in this
		/// class assigns key values. Callers set both key properties.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}
		public override Boolean UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}
		internal static Meldanix.Data.TableDefinition initTableDef() {
			ColumnDefinition[] columns = new ColumnDefinition[4];
			columns[0] = new ColumnDefinition("parsefilenum", DataType.INTEGER);
			columns[0].Property = "_parsefilenum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("itemtypeid", DataType.INTEGER);
			columns[1].Property = "_itemtypeid";
			columns[1].IsPrimary = true;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("itemtypenum", DataType.INTEGER);
			columns[2].Property = "_itemtypenum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("flags", DataType.INTEGER);
			columns[3].Property = "_flags";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[1];
			// The index covers only parsefilenum, the first of the two primary key columns.
			indexes[0] = new IndexDefinition("checkprocxit1", new ColumnDefinition[] {columns[0]}, DbSpace.RELATIONAL_DATA);
			return new TableDefinition("checkprocxit", columns, indexes, DbSpace.RELATIONAL_DATA, typeof(checkprocxit), "dranerel");
		}
	}
}
