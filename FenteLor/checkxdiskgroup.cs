/*
 * Maps one row of the checkxdiskgroup table to a DataObject with eight INTEGER columns held as
 * long fields. The primary key is parsefilenum together with institution. The static table
 * definition is built first, and the nested Columns descriptors then bind to it. InitializeColumns
 * links each backing field to its descriptor so the base class can read and write rows. Setters go
 * through setFieldIfDifferent with the matching column name.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
	[Serializable()]
	public sealed partial class checkxdiskgroup : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Every instance returns the one static definition built by initTableDef.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		private long _parsefilenum;
		public long parsefilenum
		{
			get { return _parsefilenum; }
			// The third argument matches ColumnNames.PARSEFILENUM, and every setter below passes
			// its own column name the same way, so a renamed column must change here too.
			set { setFieldIfDifferent( ref _parsefilenum, value, "parsefilenum" ); }
		}
		private long _institution;
		public long institution
		{
			get { return _institution; }
			set { setFieldIfDifferent( ref _institution, value, "institution" ); }
		}
		private long _onusdiskgroupnum;
		public long onusdiskgroupnum
		{
			get { return _onusdiskgroupnum; }
			set { setFieldIfDifferent( ref _onusdiskgroupnum, value, "onusdiskgroupnum" ); }
		}
		private long _trandiskgroupnum;
		public long trandiskgroupnum
		{
			get { return _trandiskgroupnum; }
			set { setFieldIfDifferent( ref _trandiskgroupnum, value, "trandiskgroupnum" ); }
		}
		private long _otherdiskgroupnum;
		public long otherdiskgroupnum
		{
			get { return _otherdiskgroupnum; }
			set { setFieldIfDifferent( ref _otherdiskgroupnum, value, "otherdiskgroupnum" ); }
		}
		private long _useother;
		public long useother
		{
			get { return _useother; }
			set { setFieldIfDifferent( ref _useother, value, "useother" ); }
		}
		private long _flags;
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent( ref _flags, value, "flags" ); }
		}
		/// <summary>
		/// renddiskgroupnum comes last everywhere: in the map action, in Columns.All and at index 7
		/// of initTableDef. A new column should keep those three orders in step.
		/// </summary>
		private long _renddiskgroupnum;
		public long renddiskgroupnum
		{
			get { return _renddiskgroupnum; }
			set { setFieldIfDifferent( ref _renddiskgroupnum, value, "renddiskgroupnum" ); }
		}
		private static string _tableName;
		public static new string TableName
		{
			get {
				// The class name equals the table name "checkxdiskgroup" used in initTableDef.
				// Renaming the class would change this value but not the definition.
				if (_tableName == null)
				{
					_tableName = typeof(checkxdiskgroup).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The eight MapColumn calls pair each field with its descriptor by reference,
			// following the column order of initTableDef.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _parsefilenum, checkxdiskgroup.Columns.PARSEFILENUM);
				objectMapper.MapColumn(ref _institution, checkxdiskgroup.Columns.INSTITUTION);
				objectMapper.MapColumn(ref _onusdiskgroupnum, checkxdiskgroup.Columns.ONUSDISKGROUPNUM);
				objectMapper.MapColumn(ref _trandiskgroupnum, checkxdiskgroup.Columns.TRANDISKGROUPNUM);
				objectMapper.MapColumn(ref _otherdiskgroupnum, checkxdiskgroup.Columns.OTHERDISKGROUPNUM);
				objectMapper.MapColumn(ref _useother, checkxdiskgroup.Columns.USEOTHER);
				objectMapper.MapColumn(ref _flags, checkxdiskgroup.Columns.FLAGS);
				objectMapper.MapColumn(ref _renddiskgroupnum, checkxdiskgroup.Columns.RENDDISKGROUPNUM);
			});
		}
		/// <summary>
		/// Reading _tableDef from the Columns initializers triggers this class's static
		/// initialization, so _tableDef is built before any descriptor uses it. That holds only
		/// while initTableDef itself never reads Columns.
		/// </summary>
		[NonSerialized()]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn PARSEFILENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("parsefilenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn INSTITUTION = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ONUSDISKGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("onusdiskgroupnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn TRANDISKGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("trandiskgroupnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn OTHERDISKGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("otherdiskgroupnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn USEOTHER = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("useother", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn RENDDISKGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("renddiskgroupnum", _tableDef);
			/// <summary>
			/// All lists the same eight descriptors in the order of the columns array, from
			/// PARSEFILENUM through RENDDISKGROUPNUM.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All =
				Meldanix.Data.DatabaseColumn.Create(
					new DatabaseColumn[]{
						PARSEFILENUM,
						INSTITUTION,
						ONUSDISKGROUPNUM,
						TRANDISKGROUPNUM,
						OTHERDISKGROUPNUM,
						USEOTHER,
						FLAGS,
						RENDDISKGROUPNUM});
		}
		public static class ColumnNames
		{
			/// <summary>
			/// Compile-time copies of the column names. They must stay equal to the strings passed
			/// to Create and ColumnDefinition, because nothing here ties them together.
			/// </summary>
			public const string PARSEFILENUM = "parsefilenum";
			public const string INSTITUTION = "institution";
			public const string ONUSDISKGROUPNUM = "onusdiskgroupnum";
			public const string TRANDISKGROUPNUM = "trandiskgroupnum";
			public const string OTHERDISKGROUPNUM = "otherdiskgroupnum";
			public const string USEOTHER = "useother";
			public const string FLAGS = "flags";
			public const string RENDDISKGROUPNUM = "renddiskgroupnum";
		}
		/// <summary>
		/// Empty, and every column below has MaxNumKey 0 and IsIdentity false, so callers supply
		/// parsefilenum and institution themselves.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}
		public override Boolean UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}
		internal static Meldanix.Data.TableDefinition initTableDef() {
			// Eight columns, and only the first two are primary. Columns 0 and 1, parsefilenum and
			// institution, form a composite key.
			ColumnDefinition[] columns = new ColumnDefinition[8];
			columns[0] = new ColumnDefinition("parsefilenum", DataType.INTEGER);
			// Property holds the backing field's exact name, so renaming _parsefilenum means
			// updating this string to match.
			columns[0].Property = "_parsefilenum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("institution", DataType.INTEGER);
			columns[1].Property = "_institution";
			columns[1].IsPrimary = true;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("onusdiskgroupnum", DataType.INTEGER);
			columns[2].Property = "_onusdiskgroupnum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("trandiskgroupnum", DataType.INTEGER);
			columns[3].Property = "_trandiskgroupnum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("otherdiskgroupnum", DataType.INTEGER);
			columns[4].Property = "_otherdiskgroupnum";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("useother", DataType.INTEGER);
			columns[5].Property = "_useother";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("flags", DataType.INTEGER);
			columns[6].Property = "_flags";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			columns[7] = new ColumnDefinition("renddiskgroupnum", DataType.INTEGER);
			columns[7].Property = "_renddiskgroupnum";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			// The single index covers institution, columns[1], alone rather than the leading key
			// column parsefilenum.
			IndexDefinition[] indexes = new IndexDefinition[1];
			// The index sits in the same RELATIONAL_DATA space as the table. Both use the "dranerel"
			// owner/schema argument.
			indexes[0] = new IndexDefinition("checkxdiskgroup1", new ColumnDefinition[] {columns[1]}, DbSpace.RELATIONAL_DATA);
			// The name string here equals TableName, and the type argument is this class.
			return new TableDefinition("checkxdiskgroup", columns, indexes, DbSpace.RELATIONAL_DATA, typeof(checkxdiskgroup), "dranerel");
		}
	}
}
