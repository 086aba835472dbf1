/*
 * Maps one row of the scanimageproc table onto a serializable data object with nine integer and
 * character columns. The static initTableDef builds the table schema once, and both the Columns
 * descriptors and GetTableDefinition hand out that same shared definition. Instance state lives in
 * private fields. The public properties write those fields through setFieldIfDifferent, and
 * InitializeColumns binds them by reference so the mapper can fill them. SetMaxnumKey supplies a
 * generated imageprocnum when none has been set.
 */
using System;

using Meldanix.Types;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable()]
	public sealed class scanimageproc : DataObject
	{
		/// <summary>
		/// All columns in this table. Provides compile-time safe column names.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each descriptor is bound to the shared _tableDef, so reading any member of Columns
			/// first forces the outer class's static initialization and thus initTableDef to run;
			/// initTableDef never touches Columns, so startup has no cycle.
			/// </summary>
			public static readonly IntegerColumn IMAGEPROCNUM = DatabaseColumn.Create<IntegerColumn>("imageprocnum", _tableDef);
			public static readonly CharColumn IMAGEPROCNAME = DatabaseColumn.Create<CharColumn>("imageprocname", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn XVAL1 = DatabaseColumn.Create<IntegerColumn>("xval1", _tableDef);
			public static readonly IntegerColumn XVAL2 = DatabaseColumn.Create<IntegerColumn>("xval2", _tableDef);
			public static readonly IntegerColumn XVAL3 = DatabaseColumn.Create<IntegerColumn>("xval3", _tableDef);
			public static readonly IntegerColumn YVAL1 = DatabaseColumn.Create<IntegerColumn>("yval1", _tableDef);
			public static readonly IntegerColumn YVAL2 = DatabaseColumn.Create<IntegerColumn>("yval2", _tableDef);
			public static readonly IntegerColumn YVAL3 = DatabaseColumn.Create<IntegerColumn>("yval3", _tableDef);
			/// <summary>
			/// All lists the nine descriptors in the same order as the colDefs array and the map
			/// action; keep the three in step when adding a column.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				IMAGEPROCNUM, IMAGEPROCNAME, FLAGS, XVAL1, XVAL2, XVAL3, YVAL1, YVAL2, YVAL3});
		}


		/// <summary>
		/// Column names for all columns in this table.
		/// Provides compile-time safe column names.
		/// For example, MY_COLUMN = "my_column".
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// These strings must match the names passed to ColumnDefinition and
			/// DatabaseColumn.Create exactly; nothing here ties them together at compile time.
			/// </summary>
			public const string IMAGEPROCNUM = "imageprocnum";
			public const string IMAGEPROCNAME = "imageprocname";
			public const string FLAGS = "flags";
			public const string XVAL1 = "xval1";
			public const string XVAL2 = "xval2";
			public const string XVAL3 = "xval3";
			public const string YVAL1 = "yval1";
			public const string YVAL2 = "yval2";
			public const string YVAL3 = "yval3";
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Private data object fields
		private long _imageprocnum;
		/// <summary>
		/// Starts from a shared default constant rather than the string type's own default, so a
		/// fresh object carries that value until a name is set or mapped.
		/// </summary>
		private string _imageprocname = Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private long _xval1;
		private long _xval2;
		private long _xval3;
		private long _yval1;
		private long _yval2;
		private long _yval3;
		#endregion

		#region Data object fields
		/// <summary>
		/// Setters go through the base helper with the column name instead of assigning the field,
		/// whereas the map action in InitializeColumns hands the fields to the mapper by reference,
		/// outside this path.
		/// </summary>
		public long imageprocnum { get { return _imageprocnum; } set { setFieldIfDifferent<long>(ref _imageprocnum,value,"imageprocnum"); } }
		public string imageprocname { get { return _imageprocname; } set { setFieldIfDifferent<string>(ref _imageprocname,value,"imageprocname"); } }
		public long flags { get { return _flags; } set { setFieldIfDifferent<long>(ref _flags,value,"flags"); } }
		public long xval1 { get { return _xval1; } set { setFieldIfDifferent<long>(ref _xval1,value,"xval1"); } }
		public long xval2 { get { return _xval2; } set { setFieldIfDifferent<long>(ref _xval2,value,"xval2"); } }
		public long xval3 { get { return _xval3; } set { setFieldIfDifferent<long>(ref _xval3,value,"xval3"); } }
		public long yval1 { get { return _yval1; } set { setFieldIfDifferent<long>(ref _yval1,value,"yval1"); } }
		public long yval2 { get { return _yval2; } set { setFieldIfDifferent<long>(ref _yval2,value,"yval2"); } }
		public long yval3 { get { return _yval3; } set { setFieldIfDifferent<long>(ref _yval3,value,"yval3"); } }
		#endregion

		#region Constructors
		public scanimageproc()
		{
		}
		#endregion

		#region Table definition
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;
		public static string TableName {
			// Computed lazily from the CLR type name and cached; concurrent first reads may each
			// compute it but get the same string.
			get { return _tableName??( _tableName = typeof(scanimageproc).Name); }
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate passes the fields by ref, so the one registered action gives the mapper
			// direct access to this instance's storage; each field is paired with the descriptor
			// for its own column.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _imageprocnum, Columns.IMAGEPROCNUM);
				objectMapper.MapColumn(ref _imageprocname, Columns.IMAGEPROCNAME);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _xval1, Columns.XVAL1);
				objectMapper.MapColumn(ref _xval2, Columns.XVAL2);
				objectMapper.MapColumn(ref _xval3, Columns.XVAL3);
				objectMapper.MapColumn(ref _yval1, Columns.YVAL1);
				objectMapper.MapColumn(ref _yval2, Columns.YVAL2);
				objectMapper.MapColumn(ref _yval3, Columns.YVAL3);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero counts as "no key yet": a nonzero number set by a caller or loaded earlier is
			// kept, and only zero is replaced. Assigning through the property rather than the
			// field keeps the change on the setter path.
			if(this.imageprocnum == 0)
			{
				this.imageprocnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ImageProc);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			// Array positions fix the column order, and each Property string names the private
			// field that backs the column.
			ColumnDefinition[] colDefs = new ColumnDefinition[9];
			colDefs[0] = new ColumnDefinition("imageprocnum", DataType.Int);
			colDefs[0].Property = "_imageprocnum";
			colDefs[0].IsPrimary = true;
			colDefs[0].IsIdentity = false;
			// imageprocnum is the only primary key column and the only one given a nonzero
			// MaxNumKey; SetMaxnumKey likewise generates a value only for this column.
			colDefs[0].MaxNumKey = 70;
			// The name column is character data with a length of 25.
			colDefs[1] = new ColumnDefinition("imageprocname", DataType.Char, 25L);
			colDefs[1].Property = "_imageprocname";
			colDefs[1].IsPrimary = false;
			colDefs[1].IsIdentity = false;
			colDefs[1].MaxNumKey = 0;
			colDefs[2] = new ColumnDefinition("flags", DataType.Int);
			colDefs[2].Property = "_flags";
			colDefs[2].IsPrimary = false;
			colDefs[2].IsIdentity = false;
			colDefs[2].MaxNumKey = 0;
			colDefs[3] = new ColumnDefinition("xval1", DataType.Int);
			colDefs[3].Property = "_xval1";
			colDefs[3].IsPrimary = false;
			colDefs[3].IsIdentity = false;
			colDefs[3].MaxNumKey = 0;
			colDefs[4] = new ColumnDefinition("xval2", DataType.Int);
			colDefs[4].Property = "_xval2";
			colDefs[4].IsPrimary = false;
			colDefs[4].IsIdentity = false;
			colDefs[4].MaxNumKey = 0;
			colDefs[5] = new ColumnDefinition("xval3", DataType.Int);
			colDefs[5].Property = "_xval3";
			colDefs[5].IsPrimary = false;
			colDefs[5].IsIdentity = false;
			colDefs[5].MaxNumKey = 0;
			colDefs[6] = new ColumnDefinition("yval1", DataType.Int);
			colDefs[6].Property = "_yval1";
			colDefs[6].IsPrimary = false;
			colDefs[6].IsIdentity = false;
			colDefs[6].MaxNumKey = 0;
			colDefs[7] = new ColumnDefinition("yval2", DataType.Int);
			colDefs[7].Property = "_yval2";
			colDefs[7].IsPrimary = false;
			colDefs[7].IsIdentity = false;
			colDefs[7].MaxNumKey = 0;
			colDefs[8] = new ColumnDefinition("yval3", DataType.Int);
			colDefs[8].Property = "_yval3";
			colDefs[8].IsPrimary = false;
			colDefs[8].IsIdentity = false;
			colDefs[8].MaxNumKey = 0;
			IndexDefinition[] idxDefs = new IndexDefinition[1];
			// The sole index, scanimageproc1, covers only the primary key column.
			idxDefs[0] = new IndexDefinition("scanimageproc1", new ColumnDefinition[]{colDefs[0]}, DbSpace.Index);

			// The table name string here is written out on its own, separate from the type-based
			// value TableName returns.
			return new TableDefinition("scanimageproc", colDefs, idxDefs, DbSpace.DataDatabaseSpace, typeof(scanimageproc), "dranerel");
		}
		#endregion
	}
}
