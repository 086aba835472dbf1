/*
 * Maps one row of the hl7segmentfield table to an object whose property setters send each change
 * through setFieldIfDifferent under the column's name. InitializeColumns ties every backing field
 * to a column handle in Columns, and those handles are built from the static _tableDef that
 * initTableDef produces when the type is first initialised. Before an insert, SetMaxnumKey fills
 * the primary key hl7fieldnum from a legacy counter only if the key is still zero. The table sits
 * in the Static space and has one index, on segment number plus sequence.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
	/// <summary>
	/// Maps one field of an HL7 segment; hl7segmentnum ties it to its hl7segment row and seqnum
	/// gives its position within that segment.
	/// </summary>
	[Serializable]
	public sealed  class hl7segmentfield : DataObject {
		/// <summary>
		/// Backing field for the primary key; zero means no key has been assigned yet, and
		/// SetMaxnumKey tests for exactly that value.
		/// </summary>
		private long _hl7fieldnum;
		private long _hl7segmentnum;
		private long _seqnum;
		/// <summary>
		/// These numeric fields start at zero until they are set or loaded; the setters check no
		/// range, and each field maps to an Int column in initTableDef.
		/// </summary>
		private long _keytypenum;
		private long _flags;
		private long _chartfieldnum;
		private long _hl7tablenum;
		private long _hl7codedentrynum;
		/// <summary>
		/// The body is empty: the long fields start at zero and the string fields take the
		/// initializer values declared further down, which run before this body.
		/// </summary>
		public hl7segmentfield() {}

		/// <summary>
		/// Every instance returns the same static TableDefinition object, so column metadata is
		/// shared across all rows.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		public long hl7fieldnum {
			get { return _hl7fieldnum; }
			// The third argument is the column name and must match ColumnNames.HL7FIELDNUM;
			// renaming a column means changing the name here and in ColumnNames.
			set { setFieldIfDifferent(ref _hl7fieldnum, value, "hl7fieldnum"); }
		}
		public long hl7segmentnum {
			get { return _hl7segmentnum; }
			set { setFieldIfDifferent(ref _hl7segmentnum, value, "hl7segmentnum"); }
		}
		public long seqnum {
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}
		public string hl7fieldid {
			get { return _hl7fieldid; }
			// The setter checks no length, so a value longer than the 50 characters initTableDef
			// gives hl7fieldid is not cut or rejected here.
			set { setFieldIfDifferent(ref _hl7fieldid, value, "hl7fieldid"); }
		}
		public string hl7fieldname {
			get { return _hl7fieldname; }
			// Also unchecked here, although the column is Char(32).
			set { setFieldIfDifferent(ref _hl7fieldname, value, "hl7fieldname"); }
		}
		public long keytypenum {
			get { return _keytypenum; }
			set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
		}
		public string defaultfieldvalue {
			get { return _defaultfieldvalue; }
			// A value longer than the column width set in initTableDef passes through this setter
			// unchanged.
			set { setFieldIfDifferent(ref _defaultfieldvalue, value, "defaultfieldvalue"); }
		}
		public long flags {
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		public long chartfieldnum {
			get { return _chartfieldnum; }
			set { setFieldIfDifferent(ref _chartfieldnum, value, "chartfieldnum"); }
		}
		public long hl7tablenum {
			get { return _hl7tablenum; }
			set { setFieldIfDifferent(ref _hl7tablenum, value, "hl7tablenum"); }
		}
		public long hl7codedentrynum {
			get { return _hl7codedentrynum; }
			set { setFieldIfDifferent(ref _hl7codedentrynum, value, "hl7codedentrynum"); }
		}

		/// <summary>
		/// The value is computed on first read from the class name, which is the same text as the
		/// table name passed to TableDefinition in initTableDef; renaming the class would change
		/// this value but not that one.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(hl7segmentfield).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Each field is passed by ref, so the mapper reads and writes this instance's own fields
		/// directly. The eleven calls follow the same order as Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _hl7fieldnum, Columns.HL7FIELDNUM);
				objectMapper.MapColumn(ref _hl7segmentnum, Columns.HL7SEGMENTNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _hl7fieldid, Columns.HL7FIELDID);
				objectMapper.MapColumn(ref _hl7fieldname, Columns.HL7FIELDNAME);
				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref _defaultfieldvalue, Columns.DEFAULTFIELDVALUE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _chartfieldnum, Columns.CHARTFIELDNUM);
				objectMapper.MapColumn(ref _hl7tablenum, Columns.HL7TABLENUM);
				objectMapper.MapColumn(ref _hl7codedentrynum, Columns.HL7CODEDENTRYNUM);
			});
		}
		/// <summary>
		/// Fills hl7fieldnum from the legacy HL7Field counter only when it is still zero, so an
		/// explicit key set before insert is kept.
		/// </summary>
		public override void SetMaxnumKey (string dataSourceName) {
			// For example, a new row with hl7fieldnum 0 gets a drawn key, while a row whose caller
			// set hl7fieldnum to 500 keeps 500. A second call on the same object draws nothing,
			// because the first call left the key nonzero.
			if (hl7fieldnum == 0) {
				this.hl7fieldnum = KeyGenerator.GenerateLegacyKey (dataSourceName, LegacyKeys.HL7Field);
			}
		}

		public override bool UseNonStandardKeyGeneration {
			get{
				return false;
			}
		}

		/// <summary>
		/// Each column's Property string names its backing field. Only hl7fieldnum is primary, and
		/// no column is marked identity, so the key value has to come from SetMaxnumKey or from the
		/// caller.
		/// </summary>
		internal static TableDefinition initTableDef(){
				ColumnDefinition columndef_hl7fieldnum = new ColumnDefinition("hl7fieldnum", DataType.Int);
				columndef_hl7fieldnum.Property = "_hl7fieldnum";
				columndef_hl7fieldnum.IsPrimary = true;
				columndef_hl7fieldnum.IsIdentity = false;
				// 138 is this column's legacy key counter number; it must agree with
				// LegacyKeys.HL7Field in SetMaxnumKey or keys come from the wrong counter.
				columndef_hl7fieldnum.MaxNumKey = 138;
				// hl7segmentnum is not a key here, but it is the leading column of the
				// hl7segmentfield1 index built below.
				ColumnDefinition columndef_hl7segmentnum = new ColumnDefinition("hl7segmentnum", DataType.Int);
				columndef_hl7segmentnum.Property = "_hl7segmentnum";
				columndef_hl7segmentnum.IsPrimary = false;
				columndef_hl7segmentnum.IsIdentity = false;
				columndef_hl7segmentnum.MaxNumKey = 0;
				// seqnum is the second index column, so within one segment the rows are ordered by
				// this value.
				ColumnDefinition columndef_seqnum = new ColumnDefinition("seqnum", DataType.Int);
				columndef_seqnum.Property = "_seqnum";
				columndef_seqnum.IsPrimary = false;
				columndef_seqnum.IsIdentity = false;
				columndef_seqnum.MaxNumKey = 0;
				// hl7fieldid is much wider than the Char(3) hl7segmentid used in the segment
				// tables.
				ColumnDefinition columndef_hl7fieldid = new ColumnDefinition("hl7fieldid", DataType.Char, 50);
				columndef_hl7fieldid.Property = "_hl7fieldid";
				columndef_hl7fieldid.IsPrimary = false;
				columndef_hl7fieldid.IsIdentity = false;
				columndef_hl7fieldid.MaxNumKey = 0;
				ColumnDefinition columndef_hl7fieldname = new ColumnDefinition("hl7fieldname", DataType.Char, 32);
				columndef_hl7fieldname.Property = "_hl7fieldname";
				columndef_hl7fieldname.IsPrimary = false;
				columndef_hl7fieldname.IsIdentity = false;
				columndef_hl7fieldname.MaxNumKey = 0;
				ColumnDefinition columndef_keytypenum = new ColumnDefinition("keytypenum", DataType.Int);
				columndef_keytypenum.Property = "_keytypenum";
				columndef_keytypenum.IsPrimary = false;
				columndef_keytypenum.IsIdentity = false;
				columndef_keytypenum.MaxNumKey = 0;
				// defaultfieldvalue holds at most 100 characters.
				ColumnDefinition columndef_defaultfieldvalue = new ColumnDefinition("defaultfieldvalue", DataType.Char, 100);
				columndef_defaultfieldvalue.Property = "_defaultfieldvalue";
				columndef_defaultfieldvalue.IsPrimary = false;
				columndef_defaultfieldvalue.IsIdentity = false;
				columndef_defaultfieldvalue.MaxNumKey = 0;
				ColumnDefinition columndef_flags = new ColumnDefinition("flags", DataType.Int);
				columndef_flags.Property = "_flags";
				columndef_flags.IsPrimary = false;
				columndef_flags.IsIdentity = false;
				columndef_flags.MaxNumKey = 0;
				ColumnDefinition columndef_chartfieldnum = new ColumnDefinition("chartfieldnum", DataType.Int);
				columndef_chartfieldnum.Property = "_chartfieldnum";
				columndef_chartfieldnum.IsPrimary = false;
				columndef_chartfieldnum.IsIdentity = false;
				columndef_chartfieldnum.MaxNumKey = 0;
				ColumnDefinition columndef_hl7tablenum = new ColumnDefinition("hl7tablenum", DataType.Int);
				columndef_hl7tablenum.Property = "_hl7tablenum";
				columndef_hl7tablenum.IsPrimary = false;
				columndef_hl7tablenum.IsIdentity = false;
				columndef_hl7tablenum.MaxNumKey = 0;
				ColumnDefinition columndef_hl7codedentrynum = new ColumnDefinition("hl7codedentrynum", DataType.Int);
				columndef_hl7codedentrynum.Property = "_hl7codedentrynum";
				columndef_hl7codedentrynum.IsPrimary = false;
				columndef_hl7codedentrynum.IsIdentity = false;
				columndef_hl7codedentrynum.MaxNumKey = 0;
				// Indexed on (hl7segmentnum, seqnum) so that all fields of one segment are found
				// together in seqnum order; the index declares no uniqueness, so duplicate
				// positions are not rejected here.
				IndexDefinition idef_hl7segmentfield1 = new IndexDefinition("hl7segmentfield1", new ColumnDefinition[] { 
							columndef_hl7segmentnum, 
							columndef_seqnum}, DbSpace.Static);
			    // The array order must match Columns.All below, which lists the same eleven
			    // columns.
			    TableDefinition tdef = new TableDefinition("hl7segmentfield", new ColumnDefinition[] { 
					columndef_hl7fieldnum, 
					columndef_hl7segmentnum, 
					columndef_seqnum, 
					columndef_hl7fieldid, 
					columndef_hl7fieldname, 
					columndef_keytypenum, 
					columndef_defaultfieldvalue, 
					columndef_flags, 
					columndef_chartfieldnum, 
					columndef_hl7tablenum, 
					columndef_hl7codedentrynum }, 
					new IndexDefinition[] { 
					idef_hl7segmentfield1}, DbSpace.Static, typeof(hl7segmentfield), "dranerel");
				// The caller stores this result in _tableDef once; the index and the column
				// objects it holds are not rebuilt per instance.
				return tdef;
			}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// This stays null until TableName is first read, and is then reused.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// String columns start at Default.ONBASE_DEFAULT_STRING rather than null, so an untouched
		/// new row stores that default.
		/// </summary>
		private string _hl7fieldid = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Char(32) column; like the other string fields, it starts at the shared default rather
		/// than null.
		/// </summary>
		private string _hl7fieldname = Default.ONBASE_DEFAULT_STRING;

		private string _defaultfieldvalue = Default.ONBASE_DEFAULT_STRING;
		#region "MetaData"
		/// <summary>
		/// Each column handle is built from _tableDef, so it is valid only after initTableDef has
		/// run during the outer type's static initialisation.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn HL7FIELDNUM = DatabaseColumn.Create<IntegerColumn>("hl7fieldnum", _tableDef);
			public static readonly IntegerColumn HL7SEGMENTNUM = DatabaseColumn.Create<IntegerColumn>("hl7segmentnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly CharColumn HL7FIELDID = DatabaseColumn.Create<CharColumn>("hl7fieldid", _tableDef);
			public static readonly CharColumn HL7FIELDNAME = DatabaseColumn.Create<CharColumn>("hl7fieldname", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly CharColumn DEFAULTFIELDVALUE = DatabaseColumn.Create<CharColumn>("defaultfieldvalue", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn CHARTFIELDNUM = DatabaseColumn.Create<IntegerColumn>("chartfieldnum", _tableDef);
			public static readonly IntegerColumn HL7TABLENUM = DatabaseColumn.Create<IntegerColumn>("hl7tablenum", _tableDef);
			public static readonly IntegerColumn HL7CODEDENTRYNUM = DatabaseColumn.Create<IntegerColumn>("hl7codedentrynum", _tableDef);
			/// <summary>
			/// All gathers the eleven handles above in table order, so code that walks it sees the
			/// columns in the same order as the TableDefinition.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { HL7FIELDNUM, HL7SEGMENTNUM, SEQNUM, HL7FIELDID, HL7FIELDNAME, KEYTYPENUM, DEFAULTFIELDVALUE, FLAGS, CHARTFIELDNUM, HL7TABLENUM, HL7CODEDENTRYNUM });
		}
		/// <summary>
		/// These are compile-time constants, so callers get the text copied in when they are
		/// compiled; changing a value here requires recompiling those callers to take effect.
		/// </summary>
		public static class ColumnNames
		{
			public const string HL7FIELDNUM = "hl7fieldnum";
			public const string HL7SEGMENTNUM = "hl7segmentnum";
			public const string SEQNUM = "seqnum";
			public const string HL7FIELDID = "hl7fieldid";
			public const string HL7FIELDNAME = "hl7fieldname";
			public const string KEYTYPENUM = "keytypenum";
			public const string DEFAULTFIELDVALUE = "defaultfieldvalue";
			public const string FLAGS = "flags";
			public const string CHARTFIELDNUM = "chartfieldnum";
			public const string HL7TABLENUM = "hl7tablenum";
			public const string HL7CODEDENTRYNUM = "hl7codedentrynum";
		}
		#endregion
	}
}//End of namespace
