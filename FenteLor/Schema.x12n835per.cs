/*
 * Maps rows of the x12n835per table to objects, using the same six leading columns as the nm1
 * table (three long identifiers, a loop id and two long positions) followed by eight per fields.
 * Those eight fields are a 2-character contact code, a 60-character name and three qualifier and
 * number pairs, each with a 2-character qualifier and a 255-character number. initTableDef builds
 * the single shared TableDefinition during type initialization, and Columns binds typed handles to
 * it by name. Property setters send writes through setFieldIfDifferent, and InitializeColumns
 * registers a map action that binds each private field by reference to its column in the shared
 * column order.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;
namespace FenteLor{
	[Serializable]
	public sealed class x12n835per: DataObject{
		/// <summary>
		/// A separate static class whose initializer reads x12n835per._tableDef, so the outer type
		/// initializer has already run initTableDef before any of these handles is created from its
		/// ColumnNames string.
		/// </summary>
		public static class Columns{
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BATCHNUM, _tableDef);
			public static readonly IntegerColumn ST835NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ST835NUM, _tableDef);
			public static readonly IntegerColumn CLP835NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CLP835NUM, _tableDef);
			public static readonly CharColumn LOOPID = DatabaseColumn.Create<CharColumn>(ColumnNames.LOOPID, _tableDef);
			public static readonly IntegerColumn SEGPOSITION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEGPOSITION, _tableDef);
			public static readonly IntegerColumn SETPOSITION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SETPOSITION, _tableDef);
			public static readonly CharColumn PER01CONTACTCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.PER01CONTACTCODE, _tableDef);
			public static readonly CharColumn PER02NAME = DatabaseColumn.Create<CharColumn>(ColumnNames.PER02NAME, _tableDef);
			public static readonly CharColumn PER03COMMNUMBERQ = DatabaseColumn.Create<CharColumn>(ColumnNames.PER03COMMNUMBERQ, _tableDef);
			public static readonly CharColumn PER04COMMNUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.PER04COMMNUMBER, _tableDef);
			public static readonly CharColumn PER05COMMNUMBERQ = DatabaseColumn.Create<CharColumn>(ColumnNames.PER05COMMNUMBERQ, _tableDef);
			public static readonly CharColumn PER06COMMNUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.PER06COMMNUMBER, _tableDef);
			public static readonly CharColumn PER07COMMNUMBERQ = DatabaseColumn.Create<CharColumn>(ColumnNames.PER07COMMNUMBERQ, _tableDef);
			public static readonly CharColumn PER08COMMNUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.PER08COMMNUMBER, _tableDef);
			/// <summary>
			/// The order here (six shared columns, then PER01 to PER08) must stay the same as in
			/// initTableDef and the map action, because the three lists are maintained separately.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{BATCHNUM, ST835NUM, CLP835NUM, LOOPID, SEGPOSITION, SETPOSITION, PER01CONTACTCODE, PER02NAME, PER03COMMNUMBERQ, PER04COMMNUMBER, PER05COMMNUMBERQ, PER06COMMNUMBER, PER07COMMNUMBERQ, PER08COMMNUMBER});
		}
		/// <summary>
		/// Column name strings; each one must match both the text given to its ColumnDefinition and
		/// the literal its property setter passes to setFieldIfDifferent.
		/// </summary>
		public static class ColumnNames{
			public const string BATCHNUM = "batchnum";
			public const string ST835NUM = "st835num";
			public const string CLP835NUM = "clp835num";
			public const string LOOPID = "loopid";
			public const string SEGPOSITION = "segposition";
			public const string SETPOSITION = "setposition";
			public const string PER01CONTACTCODE = "per01contactcode";
			public const string PER02NAME = "per02name";
			public const string PER03COMMNUMBERQ = "per03commnumberq";
			public const string PER04COMMNUMBER = "per04commnumber";
			public const string PER05COMMNUMBERQ = "per05commnumberq";
			public const string PER06COMMNUMBER = "per06commnumber";
			public const string PER07COMMNUMBERQ = "per07commnumberq";
			public const string PER08COMMNUMBER = "per08commnumber";
		}
		/// <summary>
		/// Gives the base class the static definition shared by all instances instead of creating a
		/// new one each time.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}
		/// <summary>
		/// Assigned by the type initializer before the later _tableName initializer runs, and
		/// initTableDef does not touch Columns, so initialization never loops between the two
		/// types.
		/// </summary>
		[NonSerialized] static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Numeric columns use long fields that start at 0, and the string fields below start at
		/// the shared default string from Default.
		/// </summary>
		private long _batchnum = 0;
		public long batchnum{
			get { return _batchnum; }
			// The base class receives the field by reference along with the value and the column
			// name; the literal must match ColumnNames.BATCHNUM for the change to be tied to the
			// right column.
			set { setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
		}
		private long _st835num = 0;
		public long st835num{
			get { return _st835num; }
			set { setFieldIfDifferent(ref _st835num, value, "st835num"); }
		}
		private long _clp835num = 0;
		public long clp835num{
			get { return _clp835num; }
			set { setFieldIfDifferent(ref _clp835num, value, "clp835num"); }
		}
		private string _loopid = Default.ONBASE_DEFAULT_STRING;
		public string loopid{
			get { return _loopid; }
			set { setFieldIfDifferent(ref _loopid, value, "loopid"); }
		}
		private long _segposition = 0;
		public long segposition{
			get { return _segposition; }
			set { setFieldIfDifferent(ref _segposition, value, "segposition"); }
		}
		private long _setposition = 0;
		public long setposition{
			get { return _setposition; }
			set { setFieldIfDifferent(ref _setposition, value, "setposition"); }
		}
		/// <summary>
		/// Char length 2 in initTableDef; the setter does not enforce that width.
		/// </summary>
		private string _per01contactcode = Default.ONBASE_DEFAULT_STRING;
		public string per01contactcode{
			get { return _per01contactcode; }
			set { setFieldIfDifferent(ref _per01contactcode, value, "per01contactcode"); }
		}
		private string _per02name = Default.ONBASE_DEFAULT_STRING;
		public string per02name{
			get { return _per02name; }
			set { setFieldIfDifferent(ref _per02name, value, "per02name"); }
		}
		/// <summary>
		/// Qualifier and number fields come in pairs: per03 goes with per04, per05 with per06 and
		/// per07 with per08, each declared as a 2-character qualifier and a 255-character number.
		/// </summary>
		private string _per03commnumberq = Default.ONBASE_DEFAULT_STRING;
		public string per03commnumberq{
			get { return _per03commnumberq; }
			set { setFieldIfDifferent(ref _per03commnumberq, value, "per03commnumberq"); }
		}
		private string _per04commnumber = Default.ONBASE_DEFAULT_STRING;
		public string per04commnumber{
			get { return _per04commnumber; }
			set { setFieldIfDifferent(ref _per04commnumber, value, "per04commnumber"); }
		}
		private string _per05commnumberq = Default.ONBASE_DEFAULT_STRING;
		public string per05commnumberq{
			get { return _per05commnumberq; }
			set { setFieldIfDifferent(ref _per05commnumberq, value, "per05commnumberq"); }
		}
		private string _per06commnumber = Default.ONBASE_DEFAULT_STRING;
		public string per06commnumber{
			get { return _per06commnumber; }
			set { setFieldIfDifferent(ref _per06commnumber, value, "per06commnumber"); }
		}
		private string _per07commnumberq = Default.ONBASE_DEFAULT_STRING;
		public string per07commnumberq{
			get { return _per07commnumberq; }
			set { setFieldIfDifferent(ref _per07commnumberq, value, "per07commnumberq"); }
		}
		/// <summary>
		/// The last member of the third pair, at Char length 255 like the other two number fields.
		/// </summary>
		private string _per08commnumber = Default.ONBASE_DEFAULT_STRING;
		public string per08commnumber{
			get { return _per08commnumber; }
			set { setFieldIfDifferent(ref _per08commnumber, value, "per08commnumber"); }
		}
		static string _tableName = null;
		/// <summary>
		/// Built on first read as typeof(x12n835per).Name, which gives "x12n835per"; it matches the
		/// table name in initTableDef only because the text is the same, so renaming the class
		/// changes this value alone.
		/// </summary>
		public static string TableName{
			get{
				if (_tableName == null){
					_tableName = typeof(x12n835per).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// Stores a lambda on the builder instead of mapping now. The lambda captures this
		/// instance, so each MapColumn call gets a reference to this object's own field, listed in
		/// the same order as Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder){
			builder.SetMapAction((objectMapper)=>{
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _st835num, Columns.ST835NUM);
				objectMapper.MapColumn(ref _clp835num, Columns.CLP835NUM);
				objectMapper.MapColumn(ref _loopid, Columns.LOOPID);
				objectMapper.MapColumn(ref _segposition, Columns.SEGPOSITION);
				objectMapper.MapColumn(ref _setposition, Columns.SETPOSITION);
				objectMapper.MapColumn(ref _per01contactcode, Columns.PER01CONTACTCODE);
				objectMapper.MapColumn(ref _per02name, Columns.PER02NAME);
				objectMapper.MapColumn(ref _per03commnumberq, Columns.PER03COMMNUMBERQ);
				objectMapper.MapColumn(ref _per04commnumber, Columns.PER04COMMNUMBER);
				objectMapper.MapColumn(ref _per05commnumberq, Columns.PER05COMMNUMBERQ);
				objectMapper.MapColumn(ref _per06commnumber, Columns.PER06COMMNUMBER);
				objectMapper.MapColumn(ref _per07commnumberq, Columns.PER07COMMNUMBERQ);
				objectMapper.MapColumn(ref _per08commnumber, Columns.PER08COMMNUMBER);
			});
		}
		/// <summary>
		/// Intentionally empty: initTableDef sets MaxNumKey to 0 on every column and marks none as
		/// primary or identity.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName){
		}
		/// <summary>
		/// Returns false, so this table defines no key generation of its own beyond what the empty
		/// SetMaxnumKey provides.
		/// </summary>
		public override bool UseNonStandardKeyGeneration{
			get{ return false; }
		}
		/// <summary>
		/// Builds every column with its type and, for Char columns, a width, writes the backing
		/// field name into Property as a literal string, and sets IsPrimary and IsIdentity to
		/// false. A renamed field therefore needs its Property text updated by hand.
		/// </summary>
		internal static TableDefinition initTableDef(){
			ColumnDefinition batchnum = new ColumnDefinition("batchnum", DataType.Integer);
			batchnum.Property = "_batchnum";
			batchnum.IsPrimary = false;
			batchnum.IsIdentity = false;
			batchnum.MaxNumKey = 0;
			ColumnDefinition st835num = new ColumnDefinition("st835num", DataType.Integer);
			st835num.Property = "_st835num";
			st835num.IsPrimary = false;
			st835num.IsIdentity = false;
			st835num.MaxNumKey = 0;
			ColumnDefinition clp835num = new ColumnDefinition("clp835num", DataType.Integer);
			clp835num.Property = "_clp835num";
			clp835num.IsPrimary = false;
			clp835num.IsIdentity = false;
			clp835num.MaxNumKey = 0;
			ColumnDefinition loopid = new ColumnDefinition("loopid",DataType.Char,5);
			loopid.Property = "_loopid";
			loopid.IsPrimary = false;
			loopid.IsIdentity = false;
			loopid.MaxNumKey = 0;
			ColumnDefinition segposition = new ColumnDefinition("segposition", DataType.Integer);
			segposition.Property = "_segposition";
			segposition.IsPrimary = false;
			segposition.IsIdentity = false;
			segposition.MaxNumKey = 0;
			ColumnDefinition setposition = new ColumnDefinition("setposition", DataType.Integer);
			setposition.Property = "_setposition";
			setposition.IsPrimary = false;
			setposition.IsIdentity = false;
			setposition.MaxNumKey = 0;
			// The character widths used here are 2 for per01 and the three qualifiers, 60 for
			// per02name and 255 for each of the three number fields.
			ColumnDefinition per01contactcode = new ColumnDefinition("per01contactcode",DataType.Char,2);
			per01contactcode.Property = "_per01contactcode";
			per01contactcode.IsPrimary = false;
			per01contactcode.IsIdentity = false;
			per01contactcode.MaxNumKey = 0;
			ColumnDefinition per02name = new ColumnDefinition("per02name",DataType.Char,60);
			per02name.Property = "_per02name";
			per02name.IsPrimary = false;
			per02name.IsIdentity = false;
			per02name.MaxNumKey = 0;
			ColumnDefinition per03commnumberq = new ColumnDefinition("per03commnumberq",DataType.Char,2);
			per03commnumberq.Property = "_per03commnumberq";
			per03commnumberq.IsPrimary = false;
			per03commnumberq.IsIdentity = false;
			per03commnumberq.MaxNumKey = 0;
			ColumnDefinition per04commnumber = new ColumnDefinition("per04commnumber",DataType.Char,255);
			per04commnumber.Property = "_per04commnumber";
			per04commnumber.IsPrimary = false;
			per04commnumber.IsIdentity = false;
			per04commnumber.MaxNumKey = 0;
			ColumnDefinition per05commnumberq = new ColumnDefinition("per05commnumberq",DataType.Char,2);
			per05commnumberq.Property = "_per05commnumberq";
			per05commnumberq.IsPrimary = false;
			per05commnumberq.IsIdentity = false;
			per05commnumberq.MaxNumKey = 0;
			ColumnDefinition per06commnumber = new ColumnDefinition("per06commnumber",DataType.Char,255);
			per06commnumber.Property = "_per06commnumber";
			per06commnumber.IsPrimary = false;
			per06commnumber.IsIdentity = false;
			per06commnumber.MaxNumKey = 0;
			ColumnDefinition per07commnumberq = new ColumnDefinition("per07commnumberq",DataType.Char,2);
			per07commnumberq.Property = "_per07commnumberq";
			per07commnumberq.IsPrimary = false;
			per07commnumberq.IsIdentity = false;
			per07commnumberq.MaxNumKey = 0;
			ColumnDefinition per08commnumber = new ColumnDefinition("per08commnumber",DataType.Char,255);
			per08commnumber.Property = "_per08commnumber";
			per08commnumber.IsPrimary = false;
			per08commnumber.IsIdentity = false;
			per08commnumber.MaxNumKey = 0;
			// Three single-column indexes, per1 on st835num, per2 on clp835num and per3 on
			// batchnum; the column in each array decides what is indexed, not the local variable
			// name.
			IndexDefinition batchnum_qIx = new IndexDefinition("x12n835per1", new ColumnDefinition[]{st835num}, DbSpace.Default);
			IndexDefinition batchnum_qIx_2 = new IndexDefinition("x12n835per2", new ColumnDefinition[]{clp835num}, DbSpace.Default);
			IndexDefinition st835num_qIx = new IndexDefinition("x12n835per3", new ColumnDefinition[]{batchnum}, DbSpace.Default);
			// Column order here must match Columns.All and the map action, and typeof(x12n835per)
			// ties the definition back to this class.
			return new TableDefinition("x12n835per", new ColumnDefinition[]{batchnum, st835num, clp835num, loopid, segposition, setposition, per01contactcode, per02name, per03commnumberq, per04commnumber, per05commnumberq, per06commnumber, per07commnumberq, per08commnumber}, new IndexDefinition[]{batchnum_qIx, batchnum_qIx_2, st835num_qIx}, DbSpace.Default, typeof(x12n835per), "dranerel");
		}
	}
}
