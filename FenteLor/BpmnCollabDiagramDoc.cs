/*
 * Maps one row of the bpmncollabdiagramdoc table: three long values, a documentation string and a
 * long flags value. It follows the same arrangement as bpmncollabdiagramconn: a static
 * TableDefinition from initTableDef backs the Columns entries, properties write through
 * setFieldIfDifferent by column name, and InitializeColumns pairs each backing field with its
 * column. Unlike that class, its table and index sit in the CURRENT space, and its only text
 * column is a Varchar.
 */
namespace FenteLor {
	using System;
	
	[Serializable]
	public sealed class bpmncollabdiagramdoc : global::Meldanix.Data.DataObject {
		/// <summary>
		/// Created against _tableDef, so touching any of these forces the outer static initializer,
		/// and with it initTableDef, to run first.
		/// </summary>
		public static class Columns {
			public static readonly global::Meldanix.Data.IntegerColumn DIAGRAMNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("diagramnum", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn ELEMENTNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("elementnum", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn DOCUMENTATIONTYPE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("documentationtype", _tableDef);
			/// <summary>
			/// DOCUMENTATION is a VarcharColumn, matching the Varchar type in initTableDef; the
			/// other four are IntegerColumn.
			/// </summary>
			public static readonly global::Meldanix.Data.VarcharColumn DOCUMENTATION = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.VarcharColumn>("documentation", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn FLAGS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags", _tableDef);

			public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[] { DIAGRAMNUM, ELEMENTNUM, DOCUMENTATIONTYPE, DOCUMENTATION, FLAGS });
		}

		public static class ColumnNames {
			public const string DIAGRAMNUM = "diagramnum";
			public const string ELEMENTNUM = "elementnum";
			public const string DOCUMENTATIONTYPE = "documentationtype";
			public const string DOCUMENTATION = "documentation";
			public const string FLAGS = "flags";
		}

		/// <summary>
		/// Shared by every instance. initTableDef must not read Columns, because the Columns
		/// initializers read this field.
		/// </summary>
		[NonSerialized]
		private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();

		protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		private long _diagramnum;
		private long _elementnum;
		private long _documentationtype;
		/// <summary>
		/// Starts at the shared default string rather than null, until a row is mapped into it or
		/// the setter runs.
		/// </summary>
		private string _documentation = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private static string _tableName;

		public long diagramnum {
			get { return _diagramnum; }
			set { setFieldIfDifferent(ref this._diagramnum, value, "diagramnum"); }
		}

		public long elementnum {
			get { return _elementnum; }
			set { setFieldIfDifferent(ref this._elementnum, value, "elementnum"); }
		}

		public long documentationtype {
			get { return _documentationtype; }
			set { setFieldIfDifferent(ref this._documentationtype, value, "documentationtype"); }
		}

		public string documentation {
			get { return _documentation; }
			set { setFieldIfDifferent(ref this._documentation, value, "documentation"); }
		}

		public long flags {
			get { return _flags; }
			set { setFieldIfDifferent(ref this._flags, value, "flags"); }
		}

		/// <summary>
		/// Lazily cached class name, bpmncollabdiagramdoc, equal to the literal table name passed
		/// in initTableDef.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(bpmncollabdiagramdoc).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder) {
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _diagramnum, Columns.DIAGRAMNUM);
				objectMapper.MapColumn(ref _elementnum, Columns.ELEMENTNUM);
				objectMapper.MapColumn(ref _documentationtype, Columns.DOCUMENTATIONTYPE);
				objectMapper.MapColumn(ref _documentation, Columns.DOCUMENTATION);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Empty. Every column has MaxNumKey 0 and none is primary or identity, so this class
		/// generates no key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}

		public override bool UseNonStandardKeyGeneration => false;

		internal static global::Meldanix.Data.TableDefinition initTableDef() {
			global::Meldanix.Data.ColumnDefinition[] cols = new global::Meldanix.Data.ColumnDefinition[5];
			cols[0] = new global::Meldanix.Data.ColumnDefinition("diagramnum", Meldanix.Data.DataType.Long);
			cols[0].Property = "_diagramnum";
			cols[0].IsPrimary = false;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 0;
			cols[1] = new global::Meldanix.Data.ColumnDefinition("elementnum", Meldanix.Data.DataType.Long);
			cols[1].Property = "_elementnum";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new global::Meldanix.Data.ColumnDefinition("documentationtype", Meldanix.Data.DataType.Long);
			cols[2].Property = "_documentationtype";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			// Varchar with a limit of 64000, the only column here with a length; the documentation
			// setter does not enforce it.
			cols[3] = new global::Meldanix.Data.ColumnDefinition("documentation", Meldanix.Data.DataType.Varchar, 64000);
			cols[3].Property = "_documentation";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			cols[4] = new global::Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Long);
			cols[4].Property = "_flags";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			global::Meldanix.Data.IndexDefinition[] indexes = new global::Meldanix.Data.IndexDefinition[1];
			// The single index covers diagramnum alone and sits in the CURRENT space like the
			// table.
			indexes[0] = new global::Meldanix.Data.IndexDefinition("bpmncollabdiagramdoc1", new global::Meldanix.Data.ColumnDefinition[] { cols[0] }, Meldanix.Data.DbSpace.CURRENT);
			return new global::Meldanix.Data.TableDefinition("bpmncollabdiagramdoc", cols, indexes, Meldanix.Data.DbSpace.CURRENT, typeof(bpmncollabdiagramdoc), "dranerel");
		}
	}
}
