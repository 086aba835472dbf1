/*
 * Maps one row of the ianatimezone table onto a DataObject: a generated numeric key, a name of up
 * to 50 characters and a flags value. Unlike the other tables here, both the table and its unique
 * key index are placed in DbSpace.ISAMMinDOCuVersion. initTableDef builds the description once.
 * Columns exposes typed query columns from it, InitializeColumns binds the fields, and
 * SetMaxnumKey fills a zero key from the legacy generator.
 */
using System;
using System.Data.SqlTypes;
using FenteLor;
using Meldanix.Data;
namespace FenteLor {
	/// <summary>
	/// Represents database table "ianatimezone" in schema version 23
	/// </summary>
	[Serializable]
	public sealed class ianatimezone : DataObject {
		
		
		/// <summary>SQL definition of table ianatimezone.</summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		private long _ianatznum;
		
		/// <summary>
		/// Defaults to Common.Default.ONBASE_DEFAULT_STRING, so a new object has that value until a
		/// name is set or mapped.
		/// </summary>
		private string _ianatzname = Common.Default.ONBASE_DEFAULT_STRING;
		
		private long _flags;
		
		/// <summary>
		/// Returns the TableDefinition that defines this Type.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		
		/// <summary>
		/// Class constructor.
		/// </summary>
		public ianatimezone() {
		}
		
		public long ianatznum {
			get {
				return _ianatznum;
			}
			set {
				// The column name text passed to setFieldIfDifferent must stay equal to
				// ColumnNames.IANATZNUM.
				setFieldIfDifferent(ref _ianatznum, value, "ianatznum");
			}
		}
		
		public string ianatzname {
			get {
				return _ianatzname;
			}
			set {
				setFieldIfDifferent(ref _ianatzname, value, "ianatzname");
			}
		}
		
		public long flags {
			get {
				return _flags;
			}
			set {
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		
		internal static TableDefinition initTableDef() {
			var columns = new ColumnDefinition[] {
				new ColumnDefinition("ianatznum", DataType.Integer) {
					// Property names the backing field as text and must follow any rename of
					// _ianatznum.
					Property = "_ianatznum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 1390L,
				},
				new ColumnDefinition("ianatzname", DataType.Character, 50) {
					Property = "_ianatzname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("flags", DataType.Integer) {
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};
			// The unique index covers columns[0], the key, and is placed in the same space as the
			// table.
			var indices = new IndexDefinition[] {
				new IndexDefinition("ianatimezone1",
					new ColumnDefinition[]{
						columns[0],
					}, DbSpace.ISAMMinDOCuVersion){
					IsUnique = true,
				},
			};
			// The table name here must equal the class name, since TableName derives its result
			// from typeof(ianatimezone).Name.
			return new TableDefinition("ianatimezone", columns, indices, DbSpace.ISAMMinDOCuVersion, typeof(ianatimezone), "dranerel");
		}
		
		/// <summary>
		/// Contains string constants to be used in LINQ queries
		/// </summary>
		public static class ColumnNames {
			
			public const string IANATZNUM = "ianatznum";
			
			public const string IANATZNAME = "ianatzname";
			
			public const string FLAGS = "flags";
		}
		
		/// <summary>
		/// Contains column objects to be used in LINQ queries
		/// </summary>
		public static class Columns {
			
			public static readonly IntegerColumn IANATZNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IANATZNUM, _tableDef);
			
			/// <summary>
			/// The fixed-length Character column of width 50 is exposed as a CharColumn.
			/// </summary>
			public static readonly CharColumn IANATZNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.IANATZNAME, _tableDef);
			
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { IANATZNUM, IANATZNAME, FLAGS });
		}
		
		private static string _tableName;
		
		/// <summary>
		/// Gets the TableName
		/// </summary>
		public static string TableName { 
			get {
				if ((_tableName == null)) {
					_tableName = typeof(ianatimezone).Name;
				}
				return _tableName;
			}
		}
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
					// Each field is bound in the same order as the column definitions.
					objectMapper.MapColumn(ref _ianatznum, Columns.IANATZNUM);
					objectMapper.MapColumn(ref _ianatzname, Columns.IANATZNAME);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		
		/// <summary>Sets the value of the primary key(s).</summary>
		public override void SetMaxnumKey(string dataSourceName) {
			// Only a zero key is replaced. A new object with ianatznum 0 gets a value under
			// LegacyKeys.IANATZNum, while one set to 3 keeps 3.
			if ((this.ianatznum == 0L)) {
				this.ianatznum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IANATZNum);
			}
		}
		
		public override bool UseNonStandardKeyGeneration { 
			get {
				return false;
			}
		}
	}
}
