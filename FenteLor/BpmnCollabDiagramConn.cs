/*
 * Maps one row of the bpmncollabdiagramconn table to an object with twenty-five fields:
 * twenty-three long values and two strings. A static TableDefinition is built once by initTableDef
 * and describes the columns, their types and lengths, and a single index. The nested Columns
 * entries are created against that same definition. InitializeColumns pairs each private backing
 * field with its Columns entry so the inherited DataObject machinery can move values between rows
 * and fields. Public properties read the backing fields directly and route writes through the
 * inherited setFieldIfDifferent together with the column's name string; this class generates no
 * key values of its own.
 */
namespace FenteLor {
	using System;
	
	/// <summary>
	/// Sealed, so the table layout below is fixed for this type and no subclass can extend it.
	/// </summary>
	[Serializable]
	public sealed class bpmncollabdiagramconn : global::Meldanix.Data.DataObject {
		/// <summary>
		/// Typed column objects for this table. Each one is created against _tableDef, so reading
		/// any of these fields first runs the outer class's static initializer, which builds
		/// _tableDef through initTableDef before the Create calls see it.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// The string passed to Create must equal a column name given in initTableDef and in
			/// ColumnNames; nothing in the code derives one of the three from another, so they have
			/// to be changed together.
			/// </summary>
			public static readonly global::Meldanix.Data.IntegerColumn DIAGRAMNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("diagramnum", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn PROCESSNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("processnum", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn VERSIONNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("versionnum", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn CONNECTORNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("connectornum", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn SOURCEELEMENTNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("sourceelementnum", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn SOURCEXPOS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("sourcexpos", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn SOURCEYPOS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("sourceypos", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn SOURCESIDE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("sourceside", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn TARGETPROCESSNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("targetprocessnum", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn TARGETVERSIONNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("targetversionnum", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn TARGETELEMENTNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("targetelementnum", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn TARGETXPOS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("targetxpos", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn TARGETYPOS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("targetypos", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn TARGETSIDE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("targetside", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn BENDPOS1 = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("bendpos1", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn BENDPOS2 = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("bendpos2", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn BENDPOS3 = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("bendpos3", _tableDef);
			/// <summary>
			/// CAPTION and FONTFACE are the only CharColumn entries and the rest are IntegerColumn,
			/// matching the Char and Long data types declared in initTableDef.
			/// </summary>
			public static readonly global::Meldanix.Data.CharColumn CAPTION = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("caption", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn SEQNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn STROKETYPE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("stroketype", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn STROKECOLOR = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("strokecolor", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn FONTSIZE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("fontsize", _tableDef);
			public static readonly global::Meldanix.Data.CharColumn FONTFACE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("fontface", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn FLAGS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn STYLENUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("stylenum", _tableDef);

			/// <summary>
			/// All lists all 25 columns in the same order as the cols array in initTableDef and the
			/// mapping in InitializeColumns, starting with the three indexed columns diagramnum,
			/// processnum and versionnum.
			/// </summary>
			public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[] { DIAGRAMNUM, PROCESSNUM, VERSIONNUM, CONNECTORNUM, SOURCEELEMENTNUM, SOURCEXPOS, SOURCEYPOS, SOURCESIDE, TARGETPROCESSNUM, TARGETVERSIONNUM, TARGETELEMENTNUM, TARGETXPOS, TARGETYPOS, TARGETSIDE, BENDPOS1, BENDPOS2, BENDPOS3, CAPTION, SEQNUM, STROKETYPE, STROKECOLOR, FONTSIZE, FONTFACE, FLAGS, STYLENUM });
		}

		/// <summary>
		/// The same names as compile-time constants for places that need a constant string; const
		/// values are copied into calling code when it is compiled, so changing one here means
		/// recompiling its callers.
		/// </summary>
		public static class ColumnNames {
			public const string DIAGRAMNUM = "diagramnum";
			public const string PROCESSNUM = "processnum";
			public const string VERSIONNUM = "versionnum";
			public const string CONNECTORNUM = "connectornum";
			public const string SOURCEELEMENTNUM = "sourceelementnum";
			public const string SOURCEXPOS = "sourcexpos";
			public const string SOURCEYPOS = "sourceypos";
			public const string SOURCESIDE = "sourceside";
			public const string TARGETPROCESSNUM = "targetprocessnum";
			public const string TARGETVERSIONNUM = "targetversionnum";
			public const string TARGETELEMENTNUM = "targetelementnum";
			public const string TARGETXPOS = "targetxpos";
			public const string TARGETYPOS = "targetypos";
			public const string TARGETSIDE = "targetside";
			public const string BENDPOS1 = "bendpos1";
			public const string BENDPOS2 = "bendpos2";
			public const string BENDPOS3 = "bendpos3";
			public const string CAPTION = "caption";
			public const string SEQNUM = "seqnum";
			public const string STROKETYPE = "stroketype";
			public const string STROKECOLOR = "strokecolor";
			public const string FONTSIZE = "fontsize";
			public const string FONTFACE = "fontface";
			public const string FLAGS = "flags";
			public const string STYLENUM = "stylenum";
		}

		/// <summary>
		/// One definition shared by every instance, built when the type is initialized.
		/// initTableDef must not read Columns: the Columns initializers read this field, and a
		/// circular read during type initialization would hand them null.
		/// </summary>
		[NonSerialized]
		private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Returns the shared static definition, so every instance reports the same object.
		/// </summary>
		protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		/// <summary>
		/// One backing field per column, each named with a leading underscore; these field names,
		/// not the public property names, are what initTableDef records in each
		/// ColumnDefinition.Property and what InitializeColumns maps by reference.
		/// </summary>
		private long _diagramnum;
		private long _processnum;
		private long _versionnum;
		private long _connectornum;
		private long _sourceelementnum;
		private long _sourcexpos;
		private long _sourceypos;
		private long _sourceside;
		private long _targetprocessnum;
		private long _targetversionnum;
		private long _targetelementnum;
		private long _targetxpos;
		private long _targetypos;
		private long _targetside;
		private long _bendpos1;
		private long _bendpos2;
		private long _bendpos3;
		/// <summary>
		/// The two string fields start at the shared ONBASE_DEFAULT_STRING rather than null, so a
		/// new instance reads that value back until a row is mapped into it or a setter runs.
		/// </summary>
		private string _caption = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _seqnum;
		private long _stroketype;
		private long _strokecolor;
		private long _fontsize;
		private string _fontface = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private long _stylenum;
		private static string _tableName;

		/// <summary>
		/// Each setter passes the backing field by reference together with the column name and
		/// leaves the comparison and the assignment to the inherited setFieldIfDifferent; a
		/// misspelt name here would no longer match the names used in Columns and initTableDef.
		/// </summary>
		public long diagramnum {
			get { return _diagramnum; }
			set { setFieldIfDifferent(ref this._diagramnum, value, "diagramnum"); }
		}

		public long processnum {
			get { return _processnum; }
			set { setFieldIfDifferent(ref this._processnum, value, "processnum"); }
		}

		public long versionnum {
			get { return _versionnum; }
			set { setFieldIfDifferent(ref this._versionnum, value, "versionnum"); }
		}

		public long connectornum {
			get { return _connectornum; }
			set { setFieldIfDifferent(ref this._connectornum, value, "connectornum"); }
		}

		public long sourceelementnum {
			get { return _sourceelementnum; }
			set { setFieldIfDifferent(ref this._sourceelementnum, value, "sourceelementnum"); }
		}

		public long sourcexpos {
			get { return _sourcexpos; }
			set { setFieldIfDifferent(ref this._sourcexpos, value, "sourcexpos"); }
		}

		public long sourceypos {
			get { return _sourceypos; }
			set { setFieldIfDifferent(ref this._sourceypos, value, "sourceypos"); }
		}

		public long sourceside {
			get { return _sourceside; }
			set { setFieldIfDifferent(ref this._sourceside, value, "sourceside"); }
		}

		public long targetprocessnum {
			get { return _targetprocessnum; }
			set { setFieldIfDifferent(ref this._targetprocessnum, value, "targetprocessnum"); }
		}

		public long targetversionnum {
			get { return _targetversionnum; }
			set { setFieldIfDifferent(ref this._targetversionnum, value, "targetversionnum"); }
		}

		public long targetelementnum {
			get { return _targetelementnum; }
			set { setFieldIfDifferent(ref this._targetelementnum, value, "targetelementnum"); }
		}

		public long targetxpos {
			get { return _targetxpos; }
			set { setFieldIfDifferent(ref this._targetxpos, value, "targetxpos"); }
		}

		public long targetypos {
			get { return _targetypos; }
			set { setFieldIfDifferent(ref this._targetypos, value, "targetypos"); }
		}

		public long targetside {
			get { return _targetside; }
			set { setFieldIfDifferent(ref this._targetside, value, "targetside"); }
		}

		public long bendpos1 {
			get { return _bendpos1; }
			set { setFieldIfDifferent(ref this._bendpos1, value, "bendpos1"); }
		}

		public long bendpos2 {
			get { return _bendpos2; }
			set { setFieldIfDifferent(ref this._bendpos2, value, "bendpos2"); }
		}

		public long bendpos3 {
			get { return _bendpos3; }
			set { setFieldIfDifferent(ref this._bendpos3, value, "bendpos3"); }
		}

		/// <summary>
		/// The caption column is declared in initTableDef as Char with length 255; this setter does
		/// not check the length itself.
		/// </summary>
		public string caption {
			get { return _caption; }
			set { setFieldIfDifferent(ref this._caption, value, "caption"); }
		}

		public long seqnum {
			get { return _seqnum; }
			set { setFieldIfDifferent(ref this._seqnum, value, "seqnum"); }
		}

		public long stroketype {
			get { return _stroketype; }
			set { setFieldIfDifferent(ref this._stroketype, value, "stroketype"); }
		}

		public long strokecolor {
			get { return _strokecolor; }
			set { setFieldIfDifferent(ref this._strokecolor, value, "strokecolor"); }
		}

		public long fontsize {
			get { return _fontsize; }
			set { setFieldIfDifferent(ref this._fontsize, value, "fontsize"); }
		}

		public string fontface {
			get { return _fontface; }
			set { setFieldIfDifferent(ref this._fontface, value, "fontface"); }
		}

		public long flags {
			get { return _flags; }
			set { setFieldIfDifferent(ref this._flags, value, "flags"); }
		}

		public long stylenum {
			get { return _stylenum; }
			set { setFieldIfDifferent(ref this._stylenum, value, "stylenum"); }
		}

		/// <summary>
		/// Computed on first read and cached in _tableName. It returns the class name,
		/// bpmncollabdiagramconn, so renaming the class changes this value while the literal table
		/// name in initTableDef stays as it is.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(bpmncollabdiagramconn).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Registers a mapping action rather than running one. The lambda captures this instance's
		/// backing fields by reference through MapColumn and pairs each with its Columns entry; the
		/// builder decides when to invoke it.
		/// </summary>
		protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder) {
			// Fields are mapped in the same order as Columns.All and the cols array. A column
			// added to the table also needs a line here, or its field is never paired with its
			// column by this action.
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _diagramnum, Columns.DIAGRAMNUM);
				objectMapper.MapColumn(ref _processnum, Columns.PROCESSNUM);
				objectMapper.MapColumn(ref _versionnum, Columns.VERSIONNUM);
				objectMapper.MapColumn(ref _connectornum, Columns.CONNECTORNUM);
				objectMapper.MapColumn(ref _sourceelementnum, Columns.SOURCEELEMENTNUM);
				objectMapper.MapColumn(ref _sourcexpos, Columns.SOURCEXPOS);
				objectMapper.MapColumn(ref _sourceypos, Columns.SOURCEYPOS);
				objectMapper.MapColumn(ref _sourceside, Columns.SOURCESIDE);
				objectMapper.MapColumn(ref _targetprocessnum, Columns.TARGETPROCESSNUM);
				objectMapper.MapColumn(ref _targetversionnum, Columns.TARGETVERSIONNUM);
				objectMapper.MapColumn(ref _targetelementnum, Columns.TARGETELEMENTNUM);
				objectMapper.MapColumn(ref _targetxpos, Columns.TARGETXPOS);
				objectMapper.MapColumn(ref _targetypos, Columns.TARGETYPOS);
				objectMapper.MapColumn(ref _targetside, Columns.TARGETSIDE);
				objectMapper.MapColumn(ref _bendpos1, Columns.BENDPOS1);
				objectMapper.MapColumn(ref _bendpos2, Columns.BENDPOS2);
				objectMapper.MapColumn(ref _bendpos3, Columns.BENDPOS3);
				// The two string fields are mapped the same way as the long ones, each against its
				// CharColumn entry.
				objectMapper.MapColumn(ref _caption, Columns.CAPTION);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _stroketype, Columns.STROKETYPE);
				objectMapper.MapColumn(ref _strokecolor, Columns.STROKECOLOR);
				objectMapper.MapColumn(ref _fontsize, Columns.FONTSIZE);
				objectMapper.MapColumn(ref _fontface, Columns.FONTFACE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _stylenum, Columns.STYLENUM);
			});
		}

		/// <summary>
		/// Empty, consistent with every ColumnDefinition below having MaxNumKey 0: this class sets
		/// no max-number key for any data source.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}

		/// <summary>
		/// False, so this class does not take the non-standard key generation path; together with
		/// the empty SetMaxnumKey, it produces no key values itself.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>
		/// Builds the schema by hand: 25 column definitions, one index and the table definition. It
		/// runs once, from the static field initializer, and uses only literals, so it does not
		/// depend on Columns existing yet.
		/// </summary>
		internal static global::Meldanix.Data.TableDefinition initTableDef() {
			// The array size must equal the number of columns. Slots 0 to 24 are filled in order
			// below, and a slot left unfilled would stay null.
			global::Meldanix.Data.ColumnDefinition[] cols = new global::Meldanix.Data.ColumnDefinition[25];
			cols[0] = new global::Meldanix.Data.ColumnDefinition("diagramnum", Meldanix.Data.DataType.Long);
			// Property names the private backing field, so renaming a field also requires changing
			// this string.
			cols[0].Property = "_diagramnum";
			// No column in this table is marked primary or identity, so these definitions declare
			// no primary key.
			cols[0].IsPrimary = false;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 0;
			cols[1] = new global::Meldanix.Data.ColumnDefinition("processnum", Meldanix.Data.DataType.Long);
			cols[1].Property = "_processnum";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new global::Meldanix.Data.ColumnDefinition("versionnum", Meldanix.Data.DataType.Long);
			cols[2].Property = "_versionnum";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3] = new global::Meldanix.Data.ColumnDefinition("connectornum", Meldanix.Data.DataType.Long);
			cols[3].Property = "_connectornum";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			cols[4] = new global::Meldanix.Data.ColumnDefinition("sourceelementnum", Meldanix.Data.DataType.Long);
			cols[4].Property = "_sourceelementnum";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			cols[5] = new global::Meldanix.Data.ColumnDefinition("sourcexpos", Meldanix.Data.DataType.Long);
			cols[5].Property = "_sourcexpos";
			cols[5].IsPrimary = false;
			cols[5].IsIdentity = false;
			cols[5].MaxNumKey = 0;
			cols[6] = new global::Meldanix.Data.ColumnDefinition("sourceypos", Meldanix.Data.DataType.Long);
			cols[6].Property = "_sourceypos";
			cols[6].IsPrimary = false;
			cols[6].IsIdentity = false;
			cols[6].MaxNumKey = 0;
			cols[7] = new global::Meldanix.Data.ColumnDefinition("sourceside", Meldanix.Data.DataType.Long);
			cols[7].Property = "_sourceside";
			cols[7].IsPrimary = false;
			cols[7].IsIdentity = false;
			cols[7].MaxNumKey = 0;
			cols[8] = new global::Meldanix.Data.ColumnDefinition("targetprocessnum", Meldanix.Data.DataType.Long);
			cols[8].Property = "_targetprocessnum";
			cols[8].IsPrimary = false;
			cols[8].IsIdentity = false;
			cols[8].MaxNumKey = 0;
			cols[9] = new global::Meldanix.Data.ColumnDefinition("targetversionnum", Meldanix.Data.DataType.Long);
			cols[9].Property = "_targetversionnum";
			cols[9].IsPrimary = false;
			cols[9].IsIdentity = false;
			cols[9].MaxNumKey = 0;
			cols[10] = new global::Meldanix.Data.ColumnDefinition("targetelementnum", Meldanix.Data.DataType.Long);
			cols[10].Property = "_targetelementnum";
			cols[10].IsPrimary = false;
			cols[10].IsIdentity = false;
			cols[10].MaxNumKey = 0;
			cols[11] = new global::Meldanix.Data.ColumnDefinition("targetxpos", Meldanix.Data.DataType.Long);
			cols[11].Property = "_targetxpos";
			cols[11].IsPrimary = false;
			cols[11].IsIdentity = false;
			cols[11].MaxNumKey = 0;
			cols[12] = new global::Meldanix.Data.ColumnDefinition("targetypos", Meldanix.Data.DataType.Long);
			cols[12].Property = "_targetypos";
			cols[12].IsPrimary = false;
			cols[12].IsIdentity = false;
			cols[12].MaxNumKey = 0;
			cols[13] = new global::Meldanix.Data.ColumnDefinition("targetside", Meldanix.Data.DataType.Long);
			cols[13].Property = "_targetside";
			cols[13].IsPrimary = false;
			cols[13].IsIdentity = false;
			cols[13].MaxNumKey = 0;
			cols[14] = new global::Meldanix.Data.ColumnDefinition("bendpos1", Meldanix.Data.DataType.Long);
			cols[14].Property = "_bendpos1";
			cols[14].IsPrimary = false;
			cols[14].IsIdentity = false;
			cols[14].MaxNumKey = 0;
			cols[15] = new global::Meldanix.Data.ColumnDefinition("bendpos2", Meldanix.Data.DataType.Long);
			cols[15].Property = "_bendpos2";
			cols[15].IsPrimary = false;
			cols[15].IsIdentity = false;
			cols[15].MaxNumKey = 0;
			cols[16] = new global::Meldanix.Data.ColumnDefinition("bendpos3", Meldanix.Data.DataType.Long);
			cols[16].Property = "_bendpos3";
			cols[16].IsPrimary = false;
			cols[16].IsIdentity = false;
			cols[16].MaxNumKey = 0;
			// caption is Char with length 255, one of only two columns given an explicit length;
			// the Long columns take none.
			cols[17] = new global::Meldanix.Data.ColumnDefinition("caption", Meldanix.Data.DataType.Char, 255);
			cols[17].Property = "_caption";
			cols[17].IsPrimary = false;
			cols[17].IsIdentity = false;
			cols[17].MaxNumKey = 0;
			cols[18] = new global::Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Long);
			cols[18].Property = "_seqnum";
			cols[18].IsPrimary = false;
			cols[18].IsIdentity = false;
			cols[18].MaxNumKey = 0;
			cols[19] = new global::Meldanix.Data.ColumnDefinition("stroketype", Meldanix.Data.DataType.Long);
			cols[19].Property = "_stroketype";
			cols[19].IsPrimary = false;
			cols[19].IsIdentity = false;
			cols[19].MaxNumKey = 0;
			cols[20] = new global::Meldanix.Data.ColumnDefinition("strokecolor", Meldanix.Data.DataType.Long);
			cols[20].Property = "_strokecolor";
			cols[20].IsPrimary = false;
			cols[20].IsIdentity = false;
			cols[20].MaxNumKey = 0;
			cols[21] = new global::Meldanix.Data.ColumnDefinition("fontsize", Meldanix.Data.DataType.Long);
			cols[21].Property = "_fontsize";
			cols[21].IsPrimary = false;
			cols[21].IsIdentity = false;
			cols[21].MaxNumKey = 0;
			// fontface is Char limited to 64 characters, shorter than caption's 255.
			cols[22] = new global::Meldanix.Data.ColumnDefinition("fontface", Meldanix.Data.DataType.Char, 64);
			cols[22].Property = "_fontface";
			cols[22].IsPrimary = false;
			cols[22].IsIdentity = false;
			cols[22].MaxNumKey = 0;
			cols[23] = new global::Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Long);
			cols[23].Property = "_flags";
			cols[23].IsPrimary = false;
			cols[23].IsIdentity = false;
			cols[23].MaxNumKey = 0;
			cols[24] = new global::Meldanix.Data.ColumnDefinition("stylenum", Meldanix.Data.DataType.Long);
			cols[24].Property = "_stylenum";
			cols[24].IsPrimary = false;
			cols[24].IsIdentity = false;
			cols[24].MaxNumKey = 0;
			// Exactly one index is defined for this table.
			global::Meldanix.Data.IndexDefinition[] indexes = new global::Meldanix.Data.IndexDefinition[1];
			// The index covers the first three columns, diagramnum, processnum and versionnum, and
			// sits in the ACTIVE space like the table. It reuses the same ColumnDefinition objects
			// from cols rather than building new ones.
			indexes[0] = new global::Meldanix.Data.IndexDefinition("bpmncollabdiagramconn1", new global::Meldanix.Data.ColumnDefinition[] { cols[0], cols[1], cols[2] }, Meldanix.Data.DbSpace.ACTIVE);
			// The table lives in the ACTIVE space under the "dranerel" owner. Its name string must
			// match TableName, which is derived from the class name.
			return new global::Meldanix.Data.TableDefinition("bpmncollabdiagramconn", cols, indexes, Meldanix.Data.DbSpace.ACTIVE, typeof(bpmncollabdiagramconn), "dranerel");
		}
	}
}
