/*
 * Maps one row of the identityprovider table onto a DataObject: a generated numeric key, a type
 * number, an obblobnum reference, a last-modified timestamp and a flags value. initTableDef builds
 * the table description once as a static initializer. Columns turns that description into typed
 * query columns, and InitializeColumns binds each field to them. SetMaxnumKey fills idpnum from
 * the legacy key generator only while it is still zero.
 */
using System;
using System.Data.SqlTypes;
using FenteLor;
using Meldanix.Data;
namespace FenteLor {
	/// <summary>
	/// Represents database table "identityprovider" in schema version 23
	/// </summary>
	[Serializable]
	public sealed class identityprovider : DataObject {
		
		
		/// <summary>SQL definition of table identityprovider.</summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		private long _idpnum;
		
		private long _idptype;
		
		private long _obblobnum;
		
		/// <summary>
		/// Defaults to Common.Default.ONBASE_DEFAULT_DATETIME, so an unmapped object carries that
		/// value rather than DateTime's own default.
		/// </summary>
		private DateTime _lastmodified = Common.Default.ONBASE_DEFAULT_DATETIME;
		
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
		public identityprovider() {
		}
		
		public long idpnum {
			get {
				return _idpnum;
			}
			set {
				// The column name text passed here must stay equal to ColumnNames.IDPNUM and to
				// the column definition.
				setFieldIfDifferent(ref _idpnum, value, "idpnum");
			}
		}
		
		public long idptype {
			get {
				return _idptype;
			}
			set {
				setFieldIfDifferent(ref _idptype, value, "idptype");
			}
		}
		
		/// <summary>
		/// Shares the column name obblobnum with identityproviderdata, which stores text rows under
		/// that number together with a sequence number.
		/// </summary>
		public long obblobnum {
			get {
				return _obblobnum;
			}
			set {
				setFieldIfDifferent(ref _obblobnum, value, "obblobnum");
			}
		}
		
		public DateTime lastmodified {
			get {
				return _lastmodified;
			}
			set {
				setFieldIfDifferent(ref _lastmodified, value, "lastmodified");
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
				new ColumnDefinition("idpnum", DataType.Integer) {
					// Property names the backing field as text, so renaming _idpnum means changing
					// this string as well.
					Property = "_idpnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 1162L,
				},
				new ColumnDefinition("idptype", DataType.Integer) {
					Property = "_idptype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("obblobnum", DataType.Integer) {
					Property = "_obblobnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("lastmodified", DataType.TimeStamp) {
					Property = "_lastmodified",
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
			// The single unique index sits on columns[0], the key column. Reordering the columns
			// array would move it.
			var indices = new IndexDefinition[] {
				new IndexDefinition("identityprovider1",
					new ColumnDefinition[]{
						columns[0],
					}, DbSpace.SystemTables){
					IsUnique = true,
				},
			};
			// This table and its index both live in DbSpace.SystemTables. The name string must
			// match the class name used by TableName.
			return new TableDefinition("identityprovider", columns, indices, DbSpace.SystemTables, typeof(identityprovider), "dranerel");
		}
		
		/// <summary>
		/// Contains string constants to be used in LINQ queries
		/// </summary>
		public static class ColumnNames {
			
			public const string IDPNUM = "idpnum";
			
			public const string IDPTYPE = "idptype";
			
			public const string OBBLOBNUM = "obblobnum";
			
			public const string LASTMODIFIED = "lastmodified";
			
			public const string FLAGS = "flags";
		}
		
		/// <summary>
		/// Contains column objects to be used in LINQ queries
		/// </summary>
		public static class Columns {
			
			public static readonly IntegerColumn IDPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IDPNUM, _tableDef);
			
			public static readonly IntegerColumn IDPTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IDPTYPE, _tableDef);
			
			public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBBLOBNUM, _tableDef);
			
			/// <summary>
			/// The TimeStamp column is exposed as a DateTimeColumn, matching the DateTime type of
			/// the backing field.
			/// </summary>
			public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTMODIFIED, _tableDef);
			
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			
			/// <summary>
			/// All lists the five columns in definition order. A new column also needs entries in
			/// ColumnNames, Columns, this array and the map action.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { IDPNUM, IDPTYPE, OBBLOBNUM, LASTMODIFIED, FLAGS });
		}
		
		private static string _tableName;
		
		/// <summary>
		/// Gets the TableName
		/// </summary>
		public static string TableName { 
			get {
				if ((_tableName == null)) {
					_tableName = typeof(identityprovider).Name;
				}
				return _tableName;
			}
		}
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			
			// The lambda captures this instance, and each MapColumn call pairs one field reference
			// with its column object.
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
					objectMapper.MapColumn(ref _idpnum, Columns.IDPNUM);
					objectMapper.MapColumn(ref _idptype, Columns.IDPTYPE);
					objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
					objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		
		/// <summary>Sets the value of the primary key(s).</summary>
		public override void SetMaxnumKey(string dataSourceName) {
			// Generation happens only for a zero key. A new object with idpnum 0 receives a value
			// under LegacyKeys.IdentityProviderNum, while one already holding 7 keeps 7.
			if ((this.idpnum == 0L)) {
				this.idpnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IdentityProviderNum);
			}
		}
		
		public override bool UseNonStandardKeyGeneration { 
			get {
				return false;
			}
		}
	}
}
