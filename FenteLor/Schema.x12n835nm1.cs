/*
 * Maps rows of the x12n835nm1 table to objects, with fourteen columns: three long identifiers
 * (batchnum, st835num, clp835num), a five-character loop id, two long position values and eight
 * fixed-width nm1 character fields. initTableDef builds one shared TableDefinition during type
 * initialization, and the nested Columns class then binds typed column handles to it using the
 * names in ColumnNames. Each instance keeps its values in private fields, and every property write
 * is passed to setFieldIfDifferent together with the column name. InitializeColumns gives the base
 * class a map action that binds each field by reference to its column, and that action,
 * Columns.All and the array in initTableDef all list the columns in one order.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;
namespace FenteLor{
	[Serializable]
	public sealed class x12n835nm1: DataObject{
		/// <summary>
		/// Typed column handles built from the ColumnNames strings and the shared _tableDef.
		/// Columns is a separate type, so its initializer reads x12n835nm1._tableDef first, which
		/// forces the outer type initializer, and with it initTableDef, to finish before any handle
		/// is created.
		/// </summary>
		public static class Columns{
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BATCHNUM, _tableDef);
			public static readonly IntegerColumn ST835NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ST835NUM, _tableDef);
			public static readonly IntegerColumn CLP835NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CLP835NUM, _tableDef);
			public static readonly CharColumn LOOPID = DatabaseColumn.Create<CharColumn>(ColumnNames.LOOPID, _tableDef);
			public static readonly IntegerColumn SEGPOSITION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEGPOSITION, _tableDef);
			public static readonly IntegerColumn SETPOSITION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SETPOSITION, _tableDef);
			public static readonly CharColumn NM101ENTITYTYPE = DatabaseColumn.Create<CharColumn>(ColumnNames.NM101ENTITYTYPE, _tableDef);
			public static readonly CharColumn NM102ENTITYTYPEQ = DatabaseColumn.Create<CharColumn>(ColumnNames.NM102ENTITYTYPEQ, _tableDef);
			public static readonly CharColumn NM103LASTNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.NM103LASTNAME, _tableDef);
			public static readonly CharColumn NM104FIRSTNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.NM104FIRSTNAME, _tableDef);
			public static readonly CharColumn NM105MIDDLENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.NM105MIDDLENAME, _tableDef);
			public static readonly CharColumn NM107SUFFIX = DatabaseColumn.Create<CharColumn>(ColumnNames.NM107SUFFIX, _tableDef);
			public static readonly CharColumn NM108IDCODEQ = DatabaseColumn.Create<CharColumn>(ColumnNames.NM108IDCODEQ, _tableDef);
			public static readonly CharColumn NM109IDCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.NM109IDCODE, _tableDef);
			/// <summary>
			/// Holds the fourteen handles in the same order as the ColumnDefinition array in
			/// initTableDef and the fields in the map action, so a new column has to be added in
			/// all three places to keep them aligned.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{BATCHNUM, ST835NUM, CLP835NUM, LOOPID, SEGPOSITION, SETPOSITION, NM101ENTITYTYPE, NM102ENTITYTYPEQ, NM103LASTNAME, NM104FIRSTNAME, NM105MIDDLENAME, NM107SUFFIX, NM108IDCODEQ, NM109IDCODE});
		}
		/// <summary>
		/// Each constant has the same text as the name given to the matching ColumnDefinition and
		/// the literal passed to setFieldIfDifferent, so renaming a column means editing all three.
		/// </summary>
		public static class ColumnNames{
			public const string BATCHNUM = "batchnum";
			public const string ST835NUM = "st835num";
			public const string CLP835NUM = "clp835num";
			public const string LOOPID = "loopid";
			public const string SEGPOSITION = "segposition";
			public const string SETPOSITION = "setposition";
			public const string NM101ENTITYTYPE = "nm101entitytype";
			public const string NM102ENTITYTYPEQ = "nm102entitytypeq";
			public const string NM103LASTNAME = "nm103lastname";
			public const string NM104FIRSTNAME = "nm104firstname";
			public const string NM105MIDDLENAME = "nm105middlename";
			public const string NM107SUFFIX = "nm107suffix";
			public const string NM108IDCODEQ = "nm108idcodeq";
			public const string NM109IDCODE = "nm109idcode";
		}
		/// <summary>
		/// Returns the single static definition rather than building one per object, so every
		/// instance reports the same table layout.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}
		/// <summary>
		/// Static field initializers run in text order, so this is assigned before _tableName is
		/// set to null, and initTableDef never reads Columns, so the two type initializers do not
		/// wait on each other.
		/// </summary>
		[NonSerialized] static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Integer columns are held in long fields and start at 0 on a new object, while each
		/// string field starts at the shared default string from Default rather than null.
		/// </summary>
		private long _batchnum = 0;
		public long batchnum{
			get { return _batchnum; }
			// Passes the field by reference, the new value and the column name to the base class,
			// which handles the write; the literal must equal ColumnNames.BATCHNUM.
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
		/// <summary>
		/// Declared in initTableDef as a Char column of length 5; this setter neither trims nor
		/// checks the length of what it is given.
		/// </summary>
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
		/// Char length 3 in initTableDef, and the following nm102entitytypeq field is only 1
		/// character long.
		/// </summary>
		private string _nm101entitytype = Default.ONBASE_DEFAULT_STRING;
		public string nm101entitytype{
			get { return _nm101entitytype; }
			set { setFieldIfDifferent(ref _nm101entitytype, value, "nm101entitytype"); }
		}
		private string _nm102entitytypeq = Default.ONBASE_DEFAULT_STRING;
		public string nm102entitytypeq{
			get { return _nm102entitytypeq; }
			set { setFieldIfDifferent(ref _nm102entitytypeq, value, "nm102entitytypeq"); }
		}
		/// <summary>
		/// The name fields are declared with different widths: 60 for the last name, 35 for the
		/// first name, 25 for the middle name and 10 for the suffix.
		/// </summary>
		private string _nm103lastname = Default.ONBASE_DEFAULT_STRING;
		public string nm103lastname{
			get { return _nm103lastname; }
			set { setFieldIfDifferent(ref _nm103lastname, value, "nm103lastname"); }
		}
		private string _nm104firstname = Default.ONBASE_DEFAULT_STRING;
		public string nm104firstname{
			get { return _nm104firstname; }
			set { setFieldIfDifferent(ref _nm104firstname, value, "nm104firstname"); }
		}
		private string _nm105middlename = Default.ONBASE_DEFAULT_STRING;
		public string nm105middlename{
			get { return _nm105middlename; }
			set { setFieldIfDifferent(ref _nm105middlename, value, "nm105middlename"); }
		}
		private string _nm107suffix = Default.ONBASE_DEFAULT_STRING;
		public string nm107suffix{
			get { return _nm107suffix; }
			set { setFieldIfDifferent(ref _nm107suffix, value, "nm107suffix"); }
		}
		private string _nm108idcodeq = Default.ONBASE_DEFAULT_STRING;
		public string nm108idcodeq{
			get { return _nm108idcodeq; }
			set { setFieldIfDifferent(ref _nm108idcodeq, value, "nm108idcodeq"); }
		}
		/// <summary>
		/// The widest column in this table, at Char length 80, paired with the 2-character
		/// qualifier in nm108idcodeq.
		/// </summary>
		private string _nm109idcode = Default.ONBASE_DEFAULT_STRING;
		public string nm109idcode{
			get { return _nm109idcode; }
			set { setFieldIfDifferent(ref _nm109idcode, value, "nm109idcode"); }
		}
		static string _tableName = null;
		/// <summary>
		/// Built on first read from the class name, so it returns "x12n835nm1"; it matches the name
		/// given to TableDefinition only because both use the same text, and renaming the class
		/// would change this value but not the definition.
		/// </summary>
		public static string TableName{
			get{
				if (_tableName == null){
					_tableName = typeof(x12n835nm1).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// Registers a lambda instead of copying values straight away. The lambda captures this
		/// instance and passes each private field by reference with its column handle, in
		/// Columns.All order, so any mapper that runs it works directly on this object's fields.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder){
			builder.SetMapAction((objectMapper)=>{
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _st835num, Columns.ST835NUM);
				objectMapper.MapColumn(ref _clp835num, Columns.CLP835NUM);
				objectMapper.MapColumn(ref _loopid, Columns.LOOPID);
				objectMapper.MapColumn(ref _segposition, Columns.SEGPOSITION);
				objectMapper.MapColumn(ref _setposition, Columns.SETPOSITION);
				objectMapper.MapColumn(ref _nm101entitytype, Columns.NM101ENTITYTYPE);
				objectMapper.MapColumn(ref _nm102entitytypeq, Columns.NM102ENTITYTYPEQ);
				objectMapper.MapColumn(ref _nm103lastname, Columns.NM103LASTNAME);
				objectMapper.MapColumn(ref _nm104firstname, Columns.NM104FIRSTNAME);
				objectMapper.MapColumn(ref _nm105middlename, Columns.NM105MIDDLENAME);
				objectMapper.MapColumn(ref _nm107suffix, Columns.NM107SUFFIX);
				objectMapper.MapColumn(ref _nm108idcodeq, Columns.NM108IDCODEQ);
				objectMapper.MapColumn(ref _nm109idcode, Columns.NM109IDCODE);
			});
		}
		/// <summary>
		/// Intentionally empty, matching initTableDef, where every column has MaxNumKey 0 and no
		/// column is marked primary or identity.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName){
		}
		/// <summary>
		/// Returns false for this table, so together with the empty SetMaxnumKey this class adds no
		/// key setup of its own.
		/// </summary>
		public override bool UseNonStandardKeyGeneration{
			get{ return false; }
		}
		/// <summary>
		/// Creates each column with its data type and, for Char columns, a length, stores the
		/// backing field name in Property, and marks none as primary or identity. Property is a
		/// plain string literal, so nothing checked at compile time ties it to the field, and a
		/// field rename needs this text changed by hand.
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
			ColumnDefinition nm101entitytype = new ColumnDefinition("nm101entitytype",DataType.Char,3);
			nm101entitytype.Property = "_nm101entitytype";
			nm101entitytype.IsPrimary = false;
			nm101entitytype.IsIdentity = false;
			nm101entitytype.MaxNumKey = 0;
			ColumnDefinition nm102entitytypeq = new ColumnDefinition("nm102entitytypeq",DataType.Char,1);
			nm102entitytypeq.Property = "_nm102entitytypeq";
			nm102entitytypeq.IsPrimary = false;
			nm102entitytypeq.IsIdentity = false;
			nm102entitytypeq.MaxNumKey = 0;
			ColumnDefinition nm103lastname = new ColumnDefinition("nm103lastname",DataType.Char,60);
			nm103lastname.Property = "_nm103lastname";
			nm103lastname.IsPrimary = false;
			nm103lastname.IsIdentity = false;
			nm103lastname.MaxNumKey = 0;
			ColumnDefinition nm104firstname = new ColumnDefinition("nm104firstname",DataType.Char,35);
			nm104firstname.Property = "_nm104firstname";
			nm104firstname.IsPrimary = false;
			nm104firstname.IsIdentity = false;
			nm104firstname.MaxNumKey = 0;
			ColumnDefinition nm105middlename = new ColumnDefinition("nm105middlename",DataType.Char,25);
			nm105middlename.Property = "_nm105middlename";
			nm105middlename.IsPrimary = false;
			nm105middlename.IsIdentity = false;
			nm105middlename.MaxNumKey = 0;
			ColumnDefinition nm107suffix = new ColumnDefinition("nm107suffix",DataType.Char,10);
			nm107suffix.Property = "_nm107suffix";
			nm107suffix.IsPrimary = false;
			nm107suffix.IsIdentity = false;
			nm107suffix.MaxNumKey = 0;
			ColumnDefinition nm108idcodeq = new ColumnDefinition("nm108idcodeq",DataType.Char,2);
			nm108idcodeq.Property = "_nm108idcodeq";
			nm108idcodeq.IsPrimary = false;
			nm108idcodeq.IsIdentity = false;
			nm108idcodeq.MaxNumKey = 0;
			ColumnDefinition nm109idcode = new ColumnDefinition("nm109idcode",DataType.Char,80);
			nm109idcode.Property = "_nm109idcode";
			nm109idcode.IsPrimary = false;
			nm109idcode.IsIdentity = false;
			nm109idcode.MaxNumKey = 0;
			// Three single-column indexes named after the table with suffixes 1 to 3; each covers
			// only the column in its own array (x12n835nm11 is on st835num, x12n835nm12 on
			// clp835num, x12n835nm13 on batchnum), whatever its local variable is called.
			IndexDefinition batchnum_qIx = new IndexDefinition("x12n835nm11", new ColumnDefinition[]{st835num}, DbSpace.Default);
			IndexDefinition batchnum_qIx_2 = new IndexDefinition("x12n835nm12", new ColumnDefinition[]{clp835num}, DbSpace.Default);
			IndexDefinition st835num_qIx = new IndexDefinition("x12n835nm13", new ColumnDefinition[]{batchnum}, DbSpace.Default);
			// The column array here must keep the same order as Columns.All and the map action;
			// typeof(x12n835nm1) links the definition back to this class.
			return new TableDefinition("x12n835nm1", new ColumnDefinition[]{batchnum, st835num, clp835num, loopid, segposition, setposition, nm101entitytype, nm102entitytypeq, nm103lastname, nm104firstname, nm105middlename, nm107suffix, nm108idcodeq, nm109idcode}, new IndexDefinition[]{batchnum_qIx, batchnum_qIx_2, st835num_qIx}, DbSpace.Default, typeof(x12n835nm1), "dranerel");
		}
	}
}
