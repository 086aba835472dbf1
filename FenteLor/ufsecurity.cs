/*
 * Describes the ufsecurity table to the data layer and maps each row onto a ufsecurity object.
 * initTableDef builds the definition once into the static _tableDef. The Columns helpers are
 * created against that same definition, and InitializeColumns ties each backing field to its
 * column so rows can be read and written. Property setters pass changes to setFieldIfDifferent
 * with the matching ColumnNames constant. The row key is made of four columns that the caller
 * sets, so no counter is involved.
 */
using System;

using Meldanix.Data;

namespace FenteLor {
	/// <summary>
	/// Maps one row of ufsecurity, holding the access flags of a user group for one field of one
	/// form revision.
	/// </summary>
	[Serializable]
	public sealed class ufsecurity : DataObject {
		#region TableDefintion
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
		#endregion

		#region Columns
		private long _ufformnum;
		public long ufformnum { get { return _ufformnum; } set { setFieldIfDifferent(ref _ufformnum, value, ColumnNames.UFFORMNUM); } }
		private long _formrevnum;
		public long formrevnum { get { return _formrevnum; } set { setFieldIfDifferent(ref _formrevnum, value, ColumnNames.FORMREVNUM); } }
		/// <summary>
		/// This field is part of the primary key and starts at the shared default string rather
		/// than null, so rows that never set it all share that value in this key column.
		/// </summary>
		private string _uffieldvisualkey = Common.Default.ONBASE_DEFAULT_STRING;
		public string uffieldvisualkey { get { return _uffieldvisualkey; } set { setFieldIfDifferent(ref _uffieldvisualkey, value, ColumnNames.UFFIELDVISUALKEY); } }
		private long _usergroupnum;
		public long usergroupnum { get { return _usergroupnum; } set { setFieldIfDifferent(ref _usergroupnum, value, ColumnNames.USERGROUPNUM); } }
		private long _flags;
		/// <summary>
		/// flags is the only column outside the primary key. At most one row exists for a given
		/// form, revision, field key and group, so a second row with the same four values would
		/// break the key.
		/// </summary>
		public long flags { get { return _flags; } set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); } }
		#endregion
		public static class Columns {
			/// <summary>
			/// These initializers read _tableDef, so touching any field here first runs
			/// initTableDef if it has not run yet. Each name string repeats a name used in colDefs.
			/// </summary>
			public static readonly IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", _tableDef);
			public static readonly IntegerColumn FORMREVNUM = DatabaseColumn.Create<IntegerColumn>("formrevnum", _tableDef);
			public static readonly CharColumn UFFIELDVISUALKEY = DatabaseColumn.Create<CharColumn>("uffieldvisualkey", _tableDef);
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All lists the five columns in the same order as colDefs.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				UFFORMNUM,
				FORMREVNUM,
				UFFIELDVISUALKEY,
				USERGROUPNUM,
				FLAGS
			);
		}
		
		public static class ColumnNames {
			public const string UFFORMNUM = "ufformnum";
			public const string FORMREVNUM = "formrevnum";
			public const string UFFIELDVISUALKEY = "uffieldvisualkey";
			public const string USERGROUPNUM = "usergroupnum";
			public const string FLAGS = "flags";
		}
		/// <summary>
		/// The name comes from the class name and is cached on first read. It currently equals the
		/// "ufsecurity" literal passed to TableDefinition, but nothing keeps the two in step.
		/// </summary>
		private static string _tableName;
		public static string TableName {
			get {
				if (null == _tableName) {
					_tableName = typeof(ufsecurity).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Each MapColumn call binds one field by ref to its column, so a column defined in
		/// initTableDef without a line here is never loaded or saved.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _ufformnum, Columns.UFFORMNUM);
				objectMapper.MapColumn(ref _formrevnum, Columns.FORMREVNUM);
				objectMapper.MapColumn(ref _uffieldvisualkey, Columns.UFFIELDVISUALKEY);
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		/// <summary>
		/// This is left empty on purpose: the key is composite and supplied by the caller, so no
		/// counter value is drawn here.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName) {
		}
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// All four key columns have MaxNumKey = 0 and no key is generated. Callers must fill
		/// ufformnum, formrevnum, uffieldvisualkey and usergroupnum before saving.
		/// </summary>
		internal static TableDefinition initTableDef() {
			var colDefs = new ColumnDefinition[] {
				new ColumnDefinition("ufformnum", DataType.Int64) {Property = "_ufformnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("formrevnum", DataType.Int64) {Property = "_formrevnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("uffieldvisualkey", DataType.StringFixedLength, 75) {Property = "_uffieldvisualkey", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("usergroupnum", DataType.Int64) {Property = "_usergroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("flags", DataType.Int64) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
			};
			// The ufsecurity2 index orders its columns as form, revision, group, then field, which
			// differs from the order of the column definitions. Its colDefs indexes must follow
			// any reordering of that array.
			var indexDefs = new IndexDefinition[] {
				new IndexDefinition("ufsecurity2", new ColumnDefinition[] { colDefs[0], colDefs[1], colDefs[3], colDefs[2] }, DbSpace.Mcdb)
			};
			return new TableDefinition("ufsecurity", colDefs, indexDefs, DbSpace.Mcdb, typeof(ufsecurity), "dranerel");
		}
	}
}
