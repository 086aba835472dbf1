/*
 * Maps one row of the hxcprocess table onto a DataObject with six columns: a numeric key, three
 * further numbers, a flags value and a name of up to 100 characters. The static initTableDef
 * describes the table once. The nested Columns class builds query column objects from that
 * description, and InitializeColumns binds each private field by reference to its column object. A
 * new row's key stays zero until SetMaxnumKey asks the legacy key generator for one.
 */
using System;
using System.Data.SqlTypes;
using FenteLor;
using Meldanix.Data;
namespace FenteLor {
	/// <summary>
	/// Represents database table "hxcprocess" in schema version 23
	/// </summary>
	[Serializable]
	public sealed class hxcprocess : DataObject {
		
		
		/// <summary>SQL definition of table hxcprocess.</summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		private long _hxcprocessnum;
		
		private long _diskgroupnum;
		
		private long _scanqueuenum;
		
		private long _scanqueuestatus;
		
		private long _processingflags;
		
		/// <summary>
		/// Starts from Common.Default.ONBASE_DEFAULT_STRING rather than null, so a freshly built
		/// object carries that default until it is mapped or set.
		/// </summary>
		private string _hxcprocessname = Common.Default.ONBASE_DEFAULT_STRING;
		
		/// <summary>
		/// Returns the TableDefinition that defines this Type.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		
		/// <summary>
		/// Class constructor.
		/// </summary>
		public hxcprocess() {
		}
		
		public long hxcprocessnum {
			get {
				return _hxcprocessnum;
			}
			// Every setter passes its backing field by reference to setFieldIfDifferent, together
			// with the column name as text. That text equals the ColumnNames constant and must
			// change with it.
			set {
				setFieldIfDifferent(ref _hxcprocessnum, value, "hxcprocessnum");
			}
		}
		
		public long diskgroupnum {
			get {
				return _diskgroupnum;
			}
			set {
				setFieldIfDifferent(ref _diskgroupnum, value, "diskgroupnum");
			}
		}
		
		public long scanqueuenum {
			get {
				return _scanqueuenum;
			}
			set {
				setFieldIfDifferent(ref _scanqueuenum, value, "scanqueuenum");
			}
		}
		
		public long scanqueuestatus {
			get {
				return _scanqueuestatus;
			}
			set {
				setFieldIfDifferent(ref _scanqueuestatus, value, "scanqueuestatus");
			}
		}
		
		public long processingflags {
			get {
				return _processingflags;
			}
			set {
				setFieldIfDifferent(ref _processingflags, value, "processingflags");
			}
		}
		
		public string hxcprocessname {
			get {
				return _hxcprocessname;
			}
			set {
				setFieldIfDifferent(ref _hxcprocessname, value, "hxcprocessname");
			}
		}
		
		internal static TableDefinition initTableDef() {
			var columns = new ColumnDefinition[] {
				new ColumnDefinition("hxcprocessnum", DataType.Integer) {
					// Property holds the backing field's name as text, so renaming _hxcprocessnum
					// means changing this string too.
					Property = "_hxcprocessnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 1399L,
				},
				new ColumnDefinition("diskgroupnum", DataType.Integer) {
					Property = "_diskgroupnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("scanqueuenum", DataType.Integer) {
					Property = "_scanqueuenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("scanqueuestatus", DataType.Integer) {
					Property = "_scanqueuestatus",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("processingflags", DataType.Integer) {
					Property = "_processingflags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("hxcprocessname", DataType.Character, 100) {
					Property = "_hxcprocessname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};
			// Indexes pick columns by array position, so columns[0] is the key column here.
			// Reordering the columns array would move this unique index onto a different column.
			var indices = new IndexDefinition[] {
				new IndexDefinition("hxcprocess1",
					new ColumnDefinition[]{
						columns[0],
					}, DbSpace.SystemTables){
					IsUnique = true,
				},
			};
			// The table name passed here must equal the class name, because TableName derives its
			// result from typeof(hxcprocess).Name.
			return new TableDefinition("hxcprocess", columns, indices, DbSpace.SystemTables, typeof(hxcprocess), "dranerel");
		}
		
		/// <summary>
		/// Contains string constants to be used in LINQ queries
		/// </summary>
		public static class ColumnNames {
			
			public const string HXCPROCESSNUM = "hxcprocessnum";
			
			public const string DISKGROUPNUM = "diskgroupnum";
			
			public const string SCANQUEUENUM = "scanqueuenum";
			
			public const string SCANQUEUESTATUS = "scanqueuestatus";
			
			public const string PROCESSINGFLAGS = "processingflags";
			
			public const string HXCPROCESSNAME = "hxcprocessname";
		}
		
		/// <summary>
		/// Contains column objects to be used in LINQ queries
		/// </summary>
		public static class Columns {
			
			public static readonly IntegerColumn HXCPROCESSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HXCPROCESSNUM, _tableDef);
			
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DISKGROUPNUM, _tableDef);
			
			public static readonly IntegerColumn SCANQUEUENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCANQUEUENUM, _tableDef);
			
			public static readonly IntegerColumn SCANQUEUESTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCANQUEUESTATUS, _tableDef);
			
			public static readonly IntegerColumn PROCESSINGFLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PROCESSINGFLAGS, _tableDef);
			
			public static readonly CharColumn HXCPROCESSNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.HXCPROCESSNAME, _tableDef);
			
			/// <summary>
			/// All lists the columns in definition order. A new column needs entries in
			/// initTableDef, ColumnNames, Columns, this array and the map action below.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { HXCPROCESSNUM, DISKGROUPNUM, SCANQUEUENUM, SCANQUEUESTATUS, PROCESSINGFLAGS, HXCPROCESSNAME });
		}
		
		private static string _tableName;
		
		/// <summary>
		/// Gets the TableName
		/// </summary>
		public static string TableName { 
			get {
				if ((_tableName == null)) {
					// The result is cached on first read. Two threads reading at once would each
					// compute the same "hxcprocess" string, so the value returned does not vary.
					_tableName = typeof(hxcprocess).Name;
				}
				return _tableName;
			}
		}
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			
			// The lambda captures this instance, so the mapper works on the object's own fields
			// through the refs. A field left out of this list has no binding to its column.
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
					objectMapper.MapColumn(ref _hxcprocessnum, Columns.HXCPROCESSNUM);
					objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
					objectMapper.MapColumn(ref _scanqueuenum, Columns.SCANQUEUENUM);
					objectMapper.MapColumn(ref _scanqueuestatus, Columns.SCANQUEUESTATUS);
					objectMapper.MapColumn(ref _processingflags, Columns.PROCESSINGFLAGS);
					objectMapper.MapColumn(ref _hxcprocessname, Columns.HXCPROCESSNAME);
			});
		}
		
		/// <summary>Sets the value of the primary key(s).</summary>
		public override void SetMaxnumKey(string dataSourceName) {
			// Only a zero key triggers generation, so a key assigned beforehand is kept. For
			// example, a new object with hxcprocessnum 0 receives a value from GenerateLegacyKey
			// under LegacyKeys.HXCProcessNum. One already set to 42 stays 42, and a repeat call
			// after generation changes nothing.
			if ((this.hxcprocessnum == 0L)) {
				this.hxcprocessnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HXCProcessNum);
			}
		}
		
		public override bool UseNonStandardKeyGeneration { 
			get {
				return false;
			}
		}
	}
}
