/*
 * Maps one row of the ecdocwatermark table, in the dranerel schema, to an object whose nineteen
 * fields hold a key, three text values and fifteen other integer values. initTableDef builds the
 * shared table definition once, when the type is first used, and the Columns descriptors are
 * created against that definition. InitializeColumns then binds each backing field to its
 * descriptor so the data layer can fill the object and read it back. Property setters report each
 * change by field name through the base class. SetMaxnumKey assigns the ecwatermarknum key from a
 * key generator while it is still zero.
 */
using FenteLor.Common;

namespace FenteLor {

	[System.Serializable()]
	public sealed partial class ecdocwatermark : Meldanix.Data.DataObject {
		#region Auto-generated
		#region Table definition
		/// <summary>
		/// _tableDef is assigned during the type's static initialization, before any Columns field
		/// reads it. initTableDef must not touch Columns: a descriptor created while _tableDef is
		/// still being built would receive null.
		/// </summary>
		[System.NonSerialized()]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Returns the single static definition, so every instance shares one set of column and
		/// index metadata.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		#region Column DatabaseColumn declarations
		/// <summary>
		/// One typed descriptor per column, each created by name against _tableDef. The name string
		/// is the only link between a descriptor, its ColumnDefinition and its ColumnNames
		/// constant, so a rename has to be made in all three places.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Integer columns get an IntegerColumn and are held in long fields. Char columns get a
			/// CharColumn and are held in string fields.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ECWATERMARKNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ecwatermarknum", _tableDef);
			public static readonly Meldanix.Data.CharColumn ECNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ecname", _tableDef);
			public static readonly Meldanix.Data.CharColumn ECWATERMARKTEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ecwatermarktext", _tableDef);
			public static readonly Meldanix.Data.CharColumn ECFONTNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ecfontname", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ECFONTSIZE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ecfontsize", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ECFONTCOLOR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ecfontcolor", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ECTEXTALIGNMENT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ectextalignment", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ECHORIZONTALALIGNMENT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("echorizontalalignment", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ECHORIZONTALVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("echorizontalvalue", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ECVERTICALALIGNMENT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ecverticalalignment", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ECVERTICALVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ecverticalvalue", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ECSTARTPAGE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ecstartpage", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ECENDPAGE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ecendpage", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ECRANGEOPTIONS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ecrangeoptions", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ECOPACITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ecopacity", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ECROTATION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ecrotation", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ECSCALE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ecscale", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
			/// <summary>
			/// All lists the nineteen descriptors in the same order as the column definitions and
			/// the map action. A column added elsewhere is not part of All unless it is listed here
			/// too.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { ECWATERMARKNUM,ECNAME,ECWATERMARKTEXT,ECFONTNAME,ECFONTSIZE,ECFONTCOLOR,ECTEXTALIGNMENT,ECHORIZONTALALIGNMENT,ECHORIZONTALVALUE,ECVERTICALALIGNMENT,ECVERTICALVALUE,ECSTARTPAGE,ECENDPAGE,ECRANGEOPTIONS,ECOPACITY,ECROTATION,ECSCALE,FLAGS,ITEMNUM });
		}
		#endregion

		#region Column Names declarations
		/// <summary>
		/// Compile-time constants with the same names as the descriptors. They can be used where a
		/// constant is required, such as switch labels or attribute arguments, unlike the Columns
		/// fields, which exist only after static initialization.
		/// </summary>
		public static class ColumnNames {
			public const string ECWATERMARKNUM = "ecwatermarknum";
			public const string ECNAME = "ecname";
			public const string ECWATERMARKTEXT = "ecwatermarktext";
			public const string ECFONTNAME = "ecfontname";
			public const string ECFONTSIZE = "ecfontsize";
			public const string ECFONTCOLOR = "ecfontcolor";
			public const string ECTEXTALIGNMENT = "ectextalignment";
			public const string ECHORIZONTALALIGNMENT = "echorizontalalignment";
			public const string ECHORIZONTALVALUE = "echorizontalvalue";
			public const string ECVERTICALALIGNMENT = "ecverticalalignment";
			public const string ECVERTICALVALUE = "ecverticalvalue";
			public const string ECSTARTPAGE = "ecstartpage";
			public const string ECENDPAGE = "ecendpage";
			public const string ECRANGEOPTIONS = "ecrangeoptions";
			public const string ECOPACITY = "ecopacity";
			public const string ECROTATION = "ecrotation";
			public const string ECSCALE = "ecscale";
			public const string FLAGS = "flags";
			public const string ITEMNUM = "itemnum";
		}
		#endregion
		#endregion

		#region Class properties
		/// <summary>
		/// Every property below follows one pattern. The getter returns the backing field, and the
		/// setter passes the field by ref, the new value and the field's name to
		/// setFieldIfDifferent. The name is written by hand and matches the column name, so keep
		/// the two equal when renaming. The key starts at 0, the value SetMaxnumKey treats as not
		/// yet assigned.
		/// </summary>
		private long _ecwatermarknum;
		public long ecwatermarknum {
			get { return _ecwatermarknum; }
			set { base.setFieldIfDifferent<long>(ref _ecwatermarknum, value, "ecwatermarknum"); }
		}

		/// <summary>
		/// String fields start at Default.ONBASE_DEFAULT_STRING rather than null, so a new object
		/// that never sets them holds that default.
		/// </summary>
		private string _ecname = Default.ONBASE_DEFAULT_STRING;
		public string ecname {
			get { return _ecname; }
			set { base.setFieldIfDifferent<string>(ref _ecname, value, "ecname"); }
		}

		/// <summary>
		/// Its column is declared with length 250 in initTableDef, against 50 for ecname and
		/// ecfontname.
		/// </summary>
		private string _ecwatermarktext = Default.ONBASE_DEFAULT_STRING;
		public string ecwatermarktext {
			get { return _ecwatermarktext; }
			set { base.setFieldIfDifferent<string>(ref _ecwatermarktext, value, "ecwatermarktext"); }
		}

		private string _ecfontname = Default.ONBASE_DEFAULT_STRING;
		public string ecfontname {
			get { return _ecfontname; }
			set { base.setFieldIfDifferent<string>(ref _ecfontname, value, "ecfontname"); }
		}

		/// <summary>
		/// Long fields start at 0. A new object therefore carries 0 for every integer setting until
		/// a caller assigns one or the mapper fills it.
		/// </summary>
		private long _ecfontsize;
		public long ecfontsize {
			get { return _ecfontsize; }
			set { base.setFieldIfDifferent<long>(ref _ecfontsize, value, "ecfontsize"); }
		}

		private long _ecfontcolor;
		public long ecfontcolor {
			get { return _ecfontcolor; }
			set { base.setFieldIfDifferent<long>(ref _ecfontcolor, value, "ecfontcolor"); }
		}

		private long _ectextalignment;
		public long ectextalignment {
			get { return _ectextalignment; }
			set { base.setFieldIfDifferent<long>(ref _ectextalignment, value, "ectextalignment"); }
		}

		private long _echorizontalalignment;
		public long echorizontalalignment {
			get { return _echorizontalalignment; }
			set { base.setFieldIfDifferent<long>(ref _echorizontalalignment, value, "echorizontalalignment"); }
		}

		private long _echorizontalvalue;
		public long echorizontalvalue {
			get { return _echorizontalvalue; }
			set { base.setFieldIfDifferent<long>(ref _echorizontalvalue, value, "echorizontalvalue"); }
		}

		private long _ecverticalalignment;
		public long ecverticalalignment {
			get { return _ecverticalalignment; }
			set { base.setFieldIfDifferent<long>(ref _ecverticalalignment, value, "ecverticalalignment"); }
		}

		private long _ecverticalvalue;
		public long ecverticalvalue {
			get { return _ecverticalvalue; }
			set { base.setFieldIfDifferent<long>(ref _ecverticalvalue, value, "ecverticalvalue"); }
		}

		/// <summary>
		/// ecstartpage, ecendpage and ecrangeoptions are stored independently; nothing in this
		/// class checks one against another.
		/// </summary>
		private long _ecstartpage;
		public long ecstartpage {
			get { return _ecstartpage; }
			set { base.setFieldIfDifferent<long>(ref _ecstartpage, value, "ecstartpage"); }
		}

		private long _ecendpage;
		public long ecendpage {
			get { return _ecendpage; }
			set { base.setFieldIfDifferent<long>(ref _ecendpage, value, "ecendpage"); }
		}

		private long _ecrangeoptions;
		public long ecrangeoptions {
			get { return _ecrangeoptions; }
			set { base.setFieldIfDifferent<long>(ref _ecrangeoptions, value, "ecrangeoptions"); }
		}

		/// <summary>
		/// ecopacity, ecrotation and ecscale are plain integers here; no range is enforced by these
		/// properties.
		/// </summary>
		private long _ecopacity;
		public long ecopacity {
			get { return _ecopacity; }
			set { base.setFieldIfDifferent<long>(ref _ecopacity, value, "ecopacity"); }
		}

		private long _ecrotation;
		public long ecrotation {
			get { return _ecrotation; }
			set { base.setFieldIfDifferent<long>(ref _ecrotation, value, "ecrotation"); }
		}

		private long _ecscale;
		public long ecscale {
			get { return _ecscale; }
			set { base.setFieldIfDifferent<long>(ref _ecscale, value, "ecscale"); }
		}

		/// <summary>
		/// flags is handled as a single long; any meaning of its individual bits lies outside this
		/// class.
		/// </summary>
		private long _flags;
		public long flags {
			get { return _flags; }
			set { base.setFieldIfDifferent<long>(ref _flags, value, "flags"); }
		}

		/// <summary>
		/// itemnum is an ordinary integer column with no index in this table definition.
		/// </summary>
		private long _itemnum;
		public long itemnum {
			get { return _itemnum; }
			set { base.setFieldIfDifferent<long>(ref _itemnum, value, "itemnum"); }
		}
		#endregion

		#region TableName property
		/// <summary>
		/// Cached result of TableName; null means it has not been computed yet.
		/// </summary>
		private static string _tableName = null;

		/// <summary>
		/// Gets the name of the table that this data object maps to.
		/// </summary>
		public static string TableName {
			get {
				// Computed on the first read and kept. Two threads reading at once may both
				// compute it, but both store the same string.
				if (_tableName == null) {
					// The type's name is "ecdocwatermark", the same text as the tableName given in
					// initTableDef.
					_tableName = typeof(ecdocwatermark).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Mapper methods
		/// <summary>
		/// Registers one delegate that the data layer calls with a mapper. The delegate captures
		/// this object and hands the mapper each backing field by ref. Values the mapper moves
		/// therefore go straight into or out of the fields, without the property setters.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
				// The order follows the column definitions. A new column needs its field added to
				// this delegate as well, or the mapper never receives it.
				objectMapper.MapColumn(ref _ecwatermarknum, ecdocwatermark.Columns.ECWATERMARKNUM);
				objectMapper.MapColumn(ref _ecname, ecdocwatermark.Columns.ECNAME);
				objectMapper.MapColumn(ref _ecwatermarktext, ecdocwatermark.Columns.ECWATERMARKTEXT);
				objectMapper.MapColumn(ref _ecfontname, ecdocwatermark.Columns.ECFONTNAME);
				objectMapper.MapColumn(ref _ecfontsize, ecdocwatermark.Columns.ECFONTSIZE);
				objectMapper.MapColumn(ref _ecfontcolor, ecdocwatermark.Columns.ECFONTCOLOR);
				objectMapper.MapColumn(ref _ectextalignment, ecdocwatermark.Columns.ECTEXTALIGNMENT);
				objectMapper.MapColumn(ref _echorizontalalignment, ecdocwatermark.Columns.ECHORIZONTALALIGNMENT);
				objectMapper.MapColumn(ref _echorizontalvalue, ecdocwatermark.Columns.ECHORIZONTALVALUE);
				objectMapper.MapColumn(ref _ecverticalalignment, ecdocwatermark.Columns.ECVERTICALALIGNMENT);
				objectMapper.MapColumn(ref _ecverticalvalue, ecdocwatermark.Columns.ECVERTICALVALUE);
				objectMapper.MapColumn(ref _ecstartpage, ecdocwatermark.Columns.ECSTARTPAGE);
				objectMapper.MapColumn(ref _ecendpage, ecdocwatermark.Columns.ECENDPAGE);
				objectMapper.MapColumn(ref _ecrangeoptions, ecdocwatermark.Columns.ECRANGEOPTIONS);
				objectMapper.MapColumn(ref _ecopacity, ecdocwatermark.Columns.ECOPACITY);
				objectMapper.MapColumn(ref _ecrotation, ecdocwatermark.Columns.ECROTATION);
				objectMapper.MapColumn(ref _ecscale, ecdocwatermark.Columns.ECSCALE);
				objectMapper.MapColumn(ref _flags, ecdocwatermark.Columns.FLAGS);
				objectMapper.MapColumn(ref _itemnum, ecdocwatermark.Columns.ITEMNUM);
			});
		}
		/// <summary>
		/// Fills the key only while it is 0, the default of a new object; a key already set by a
		/// caller or loaded through the mapper is kept. For example, a fresh object gets a
		/// generated value on its first call, and a second call sees a non-zero key and leaves it
		/// unchanged.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			if (ecwatermarknum == 0) {
				// The key comes from the legacy counter named by LegacyKeys.ECWatermarkNum for the
				// given data source. Each call takes a new value from that counter.
				// This goes through the property setter, so the new key is recorded as a changed
				// field and is written on save.
				this.ecwatermarknum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ECWatermarkNum);
			}
		}
		
		/// <summary>
		/// Fixed to false for this type. Within this class, the key is set only through the
		/// property or through SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }
		#endregion

		#region Table initialization
		/// <summary>
		/// Builds the table metadata once, called from the static initializer of _tableDef. Each
		/// ColumnDefinition names its backing field through Property, marks key status with
		/// IsPrimary and carries a MaxNumKey. Only the key column has a non-zero MaxNumKey, and the
		/// three Char columns also take a length.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef() {
			var columnDefs = new Meldanix.Data.ColumnDefinition[] {
				new Meldanix.Data.ColumnDefinition("ecwatermarknum", Meldanix.Data.DataType.Integer) {
               // Property holds the backing field's name as text, so renaming a field means
               // updating this string too. This is the only primary column, and it is not an
               // identity column.
               Property="_ecwatermarknum",
					IsPrimary=true,
					IsIdentity=false,
               MaxNumKey=649
				},

				new Meldanix.Data.ColumnDefinition("ecname", Meldanix.Data.DataType.Char, 50) {
               Property="_ecname",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				},

				new Meldanix.Data.ColumnDefinition("ecwatermarktext", Meldanix.Data.DataType.Char, 250) {
               Property="_ecwatermarktext",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				},

				new Meldanix.Data.ColumnDefinition("ecfontname", Meldanix.Data.DataType.Char, 50) {
               Property="_ecfontname",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				},

				new Meldanix.Data.ColumnDefinition("ecfontsize", Meldanix.Data.DataType.Integer) {
               Property="_ecfontsize",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				},

				new Meldanix.Data.ColumnDefinition("ecfontcolor", Meldanix.Data.DataType.Integer) {
               Property="_ecfontcolor",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				},

				new Meldanix.Data.ColumnDefinition("ectextalignment", Meldanix.Data.DataType.Integer) {
               Property="_ectextalignment",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				},

				new Meldanix.Data.ColumnDefinition("echorizontalalignment", Meldanix.Data.DataType.Integer) {
               Property="_echorizontalalignment",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				},

				new Meldanix.Data.ColumnDefinition("echorizontalvalue", Meldanix.Data.DataType.Integer) {
               Property="_echorizontalvalue",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				},

				new Meldanix.Data.ColumnDefinition("ecverticalalignment", Meldanix.Data.DataType.Integer) {
               Property="_ecverticalalignment",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				},

				new Meldanix.Data.ColumnDefinition("ecverticalvalue", Meldanix.Data.DataType.Integer) {
               Property="_ecverticalvalue",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				},

				new Meldanix.Data.ColumnDefinition("ecstartpage", Meldanix.Data.DataType.Integer) {
               Property="_ecstartpage",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				},

				new Meldanix.Data.ColumnDefinition("ecendpage", Meldanix.Data.DataType.Integer) {
               Property="_ecendpage",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				},

				new Meldanix.Data.ColumnDefinition("ecrangeoptions", Meldanix.Data.DataType.Integer) {
               Property="_ecrangeoptions",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				},

				new Meldanix.Data.ColumnDefinition("ecopacity", Meldanix.Data.DataType.Integer) {
               Property="_ecopacity",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				},

				new Meldanix.Data.ColumnDefinition("ecrotation", Meldanix.Data.DataType.Integer) {
               Property="_ecrotation",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				},

				new Meldanix.Data.ColumnDefinition("ecscale", Meldanix.Data.DataType.Integer) {
               Property="_ecscale",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				},

				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer) {
               Property="_flags",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				},

				new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Integer) {
               Property="_itemnum",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				}};
			// The single index is unique and is built on columnDefs[0], which is picked by array
			// position. Reordering the column definitions would move the index onto a different
			// column.
			var indexDefs = new Meldanix.Data.IndexDefinition[] {
				new Meldanix.Data.IndexDefinition(indexName: "ecdocwatermark1", columns: new Meldanix.Data.ColumnDefinition[] {columnDefs[0]}) {
               IsUnique=true,
               DbSpace=Meldanix.Data.DbSpace.Default
					}
			};
			// The table name, schema and data object type tie this definition to the class; the
			// table and its index both use DbSpace.Default.
			return new Meldanix.Data.TableDefinition(tableName: "ecdocwatermark", columns: columnDefs, indexes: indexDefs, dbspace: Meldanix.Data.DbSpace.Default, dataObjectType: typeof(ecdocwatermark), schemaName: "dranerel");
		}
		#endregion
		#endregion
	}
	
}
