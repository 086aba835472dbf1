/*
 * Maps rows of the ecgroup table: a generated ecgroupnum key, an ecgroupname of up to 64
 * characters, an ecownernum, a datecreated timestamp and a flags value. initTableDef builds the
 * shared definition that the Columns descriptors are created against. InitializeColumns binds the
 * five backing fields to them for the data layer. SetMaxnumKey assigns ecgroupnum from a key
 * generator while it is still zero.
 */
using FenteLor.Common;

namespace FenteLor {

	[System.Serializable()]
	public sealed partial class ecgroup : Meldanix.Data.DataObject {
		#region Auto-generated
		#region Table definition
		/// <summary>
		/// Assigned during static initialization, before Columns reads it. initTableDef does not
		/// refer to Columns, which keeps that order intact.
		/// </summary>
		[System.NonSerialized()]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		#region Column DatabaseColumn declarations
		public static class Columns {
			public static readonly Meldanix.Data.IntegerColumn ECGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ecgroupnum", _tableDef);
			public static readonly Meldanix.Data.CharColumn ECGROUPNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ecgroupname", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ECOWNERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ecownernum", _tableDef);
			/// <summary>
			/// datecreated is the one DateTime column here; it is described by a DateTimeColumn and
			/// held in a System.DateTime field.
			/// </summary>
			public static readonly Meldanix.Data.DateTimeColumn DATECREATED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("datecreated", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { ECGROUPNUM,ECGROUPNAME,ECOWNERNUM,DATECREATED,FLAGS });
		}
		#endregion

		#region Column Names declarations
		/// <summary>
		/// Compile-time copies of the column names, which must stay the same as the strings used in
		/// Columns and initTableDef.
		/// </summary>
		public static class ColumnNames {
			public const string ECGROUPNUM = "ecgroupnum";
			public const string ECGROUPNAME = "ecgroupname";
			public const string ECOWNERNUM = "ecownernum";
			public const string DATECREATED = "datecreated";
			public const string FLAGS = "flags";
		}
		#endregion
		#endregion

		#region Class properties
		private long _ecgroupnum;
		public long ecgroupnum {
			get { return _ecgroupnum; }
			set { base.setFieldIfDifferent<long>(ref _ecgroupnum, value, "ecgroupnum"); }
		}

		private string _ecgroupname = Default.ONBASE_DEFAULT_STRING;
		public string ecgroupname {
			get { return _ecgroupname; }
			set { base.setFieldIfDifferent<string>(ref _ecgroupname, value, "ecgroupname"); }
		}

		/// <summary>
		/// ecownernum is a plain integer with no index in this definition, and nothing here checks
		/// it against another table.
		/// </summary>
		private long _ecownernum;
		public long ecownernum {
			get { return _ecownernum; }
			set { base.setFieldIfDifferent<long>(ref _ecownernum, value, "ecownernum"); }
		}

		/// <summary>
		/// Starts at Default.ONBASE_DEFAULT_DATETIME. Nothing in this class fills datecreated
		/// automatically, so a new group keeps that default until a caller or the mapper sets it.
		/// </summary>
		private System.DateTime _datecreated = Default.ONBASE_DEFAULT_DATETIME;
		public System.DateTime datecreated {
			get { return _datecreated; }
			set { base.setFieldIfDifferent<System.DateTime>(ref _datecreated, value, "datecreated"); }
		}

		private long _flags;
		public long flags {
			get { return _flags; }
			set { base.setFieldIfDifferent<long>(ref _flags, value, "flags"); }
		}
		#endregion

		#region TableName property
		private static string _tableName = null;

		/// <summary>
		/// Gets the name of the table that this data object maps to.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					// Yields the class name "ecgroup", which matches the tableName in
					// initTableDef. It is computed on first read and cached.
					_tableName = typeof(ecgroup).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Mapper methods
		/// <summary>
		/// Binds each backing field by ref in column order; a field left out of this delegate is
		/// never read or written by the mapper.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _ecgroupnum, ecgroup.Columns.ECGROUPNUM);
				objectMapper.MapColumn(ref _ecgroupname, ecgroup.Columns.ECGROUPNAME);
				objectMapper.MapColumn(ref _ecownernum, ecgroup.Columns.ECOWNERNUM);
				objectMapper.MapColumn(ref _datecreated, ecgroup.Columns.DATECREATED);
				objectMapper.MapColumn(ref _flags, ecgroup.Columns.FLAGS);
			});
		}
		/// <summary>
		/// The key is generated only while ecgroupnum is 0, from the counter named by
		/// LegacyKeys.ECGroupNum for the given data source. A loaded or explicitly set key is kept
		/// as it is.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			if (ecgroupnum == 0) {
				this.ecgroupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ECGroupNum);
			}
		}
		
		public override bool UseNonStandardKeyGeneration { get { return false; } }
		#endregion

		#region Table initialization
		internal static Meldanix.Data.TableDefinition initTableDef() {
			var columnDefs = new Meldanix.Data.ColumnDefinition[] {
				new Meldanix.Data.ColumnDefinition("ecgroupnum", Meldanix.Data.DataType.Integer) {
               // The sole primary column; it is not an identity column, and it has the only
               // non-zero MaxNumKey in this table.
               Property="_ecgroupnum",
					IsPrimary=true,
					IsIdentity=false,
               MaxNumKey=730
				},

				new Meldanix.Data.ColumnDefinition("ecgroupname", Meldanix.Data.DataType.Char, 64) {
               Property="_ecgroupname",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				},

				new Meldanix.Data.ColumnDefinition("ecownernum", Meldanix.Data.DataType.Integer) {
               Property="_ecownernum",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				},

				new Meldanix.Data.ColumnDefinition("datecreated", Meldanix.Data.DataType.DateTime) {
               Property="_datecreated",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				},

				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer) {
               Property="_flags",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				}};
			// A unique index on columnDefs[0], ecgroupnum, picked by array position. Both the
			// index and the table are placed in DbSpace.Base.
			var indexDefs = new Meldanix.Data.IndexDefinition[] {
				new Meldanix.Data.IndexDefinition(indexName: "ecgroup1", columns: new Meldanix.Data.ColumnDefinition[] {columnDefs[0]}) {
               IsUnique=true,
               DbSpace=Meldanix.Data.DbSpace.Base
					}
			};
			return new Meldanix.Data.TableDefinition(tableName: "ecgroup", columns: columnDefs, indexes: indexDefs, dbspace: Meldanix.Data.DbSpace.Base, dataObjectType: typeof(ecgroup), schemaName: "dranerel");
		}
		#endregion
		#endregion
	}
	
}
