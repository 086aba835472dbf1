/*
 * Maps one row of the hl7v3messageq table onto a serializable DataObject with 22 typed fields.
 * initTableDef builds the schema once into the static _tableDef, and the Columns descriptors and
 * GetTableDefinition both share it. InitializeColumns binds each private backing field by
 * reference to its Columns descriptor, giving the base class a handle on every value. Public
 * properties read the fields directly and write through the inherited setFieldIfDifferent along
 * with the column name. SetMaxnumKey fills the integer primary key from KeyGenerator only while it
 * is still 0, so an object that already holds a key keeps it.
 */
namespace FenteLor {
	using System;	
	using Meldanix.Data;
	
	/// <summary>
	/// Instance fields, including every mapped column value, take part in binary serialization. The
	/// static table definition and the name cache belong to the type, not to any instance, so they
	/// are not part of an instance's serialized state.
	/// </summary>
	[Serializable()]
	public sealed class hl7v3messageq : DataObject {
		
		/// <summary>
		/// Typed column descriptors, one per table column, each created against _tableDef. Reading
		/// _tableDef from this nested class ensures the outer type's static initializer has already
		/// run, so initTableDef has produced the definition these descriptors attach to before the
		/// first one is created.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// The integer descriptors are IntegerColumn while their backing fields are long. The
			/// same pairing holds for all five IntegerColumn entries in this list: the key, the
			/// batch number, the sequence, the last executed id and the status code.
			/// </summary>
			public static readonly IntegerColumn HL7V3MESSAGEQNUM = DatabaseColumn.Create<IntegerColumn>("hl7v3messageqnum", _tableDef);
			public static readonly IntegerColumn HL7V3BATCHQNUM = DatabaseColumn.Create<IntegerColumn>("hl7v3batchqnum", _tableDef);
			/// <summary>
			/// The name string given to each descriptor must match, letter for letter, the column
			/// name passed to ColumnDefinition in initTableDef and the constant in ColumnNames. A
			/// spelling that differs from its neighbours, like this one, is part of that name and
			/// stays as written.
			/// </summary>
			public static readonly CharColumn HLV3MESSAGEIDROOT = DatabaseColumn.Create<CharColumn>("hlv3messageidroot", _tableDef);
			public static readonly CharColumn HLV3MESSAGEIDEXT = DatabaseColumn.Create<CharColumn>("hlv3messageidext", _tableDef);
			public static readonly CharColumn HLV3REFCONTROLID = DatabaseColumn.Create<CharColumn>("hlv3refcontrolid", _tableDef);
			public static readonly CharColumn HL7V3INTERACTIONEXT = DatabaseColumn.Create<CharColumn>("hl7v3interactionext", _tableDef);
			public static readonly CharColumn HL7V3INTERACTIONROOT = DatabaseColumn.Create<CharColumn>("hl7v3interactionroot", _tableDef);
			public static readonly CharColumn HL7V3PROCESSINGCODE = DatabaseColumn.Create<CharColumn>("hl7v3processingcode", _tableDef);
			public static readonly CharColumn HL7V3VERSIONCODE = DatabaseColumn.Create<CharColumn>("hl7v3versioncode", _tableDef);
			public static readonly CharColumn HL7V3ACCACKCODE = DatabaseColumn.Create<CharColumn>("hl7v3accackcode", _tableDef);
			public static readonly CharColumn HL7V3RESPONSEMODECODE = DatabaseColumn.Create<CharColumn>("hl7v3responsemodecode", _tableDef);
			public static readonly CharColumn HL7V3PROCESSINGMODECODE = DatabaseColumn.Create<CharColumn>("hl7v3processingmodecode", _tableDef);
			public static readonly IntegerColumn HL7V3MESSAGESEQUENCE = DatabaseColumn.Create<IntegerColumn>("hl7v3messagesequence", _tableDef);
			public static readonly IntegerColumn HL7V3LASTEXECUTEDIAPID = DatabaseColumn.Create<IntegerColumn>("hl7v3lastexecutediapid", _tableDef);
			public static readonly CharColumn HL7V3CHECKSUM = DatabaseColumn.Create<CharColumn>("hl7v3checksum", _tableDef);
			public static readonly CharColumn HL7V3ADAPTERTYPE = DatabaseColumn.Create<CharColumn>("hl7v3adaptertype", _tableDef);
			public static readonly CharColumn HL7V3ADAPTERURL = DatabaseColumn.Create<CharColumn>("hl7v3adapterurl", _tableDef);
			public static readonly IntegerColumn HL7V3STATUSCODE = DatabaseColumn.Create<IntegerColumn>("hl7v3statuscode", _tableDef);
			public static readonly DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>("createddate", _tableDef);
			public static readonly CharColumn CREATEDAPPNAME = DatabaseColumn.Create<CharColumn>("createdappname", _tableDef);
			public static readonly DateTimeColumn UPDATEDDATE = DatabaseColumn.Create<DateTimeColumn>("updateddate", _tableDef);
			public static readonly CharColumn UPDATEDAPPNAME = DatabaseColumn.Create<CharColumn>("updatedappname", _tableDef);

			/// <summary>
			/// All lists the 22 descriptors in the same order as columnDefs in initTableDef and as
			/// the MapColumn calls in InitializeColumns. Keep all three lists in step when a column
			/// is added or removed.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {HL7V3MESSAGEQNUM,HL7V3BATCHQNUM,HLV3MESSAGEIDROOT,HLV3MESSAGEIDEXT,HLV3REFCONTROLID,HL7V3INTERACTIONEXT,HL7V3INTERACTIONROOT,HL7V3PROCESSINGCODE,HL7V3VERSIONCODE,HL7V3ACCACKCODE,HL7V3RESPONSEMODECODE,HL7V3PROCESSINGMODECODE,HL7V3MESSAGESEQUENCE,HL7V3LASTEXECUTEDIAPID,HL7V3CHECKSUM,HL7V3ADAPTERTYPE,HL7V3ADAPTERURL,HL7V3STATUSCODE,CREATEDDATE,CREATEDAPPNAME,UPDATEDDATE,UPDATEDAPPNAME});

		}

		/// <summary>
		/// Compile-time copies of the column names, usable where a constant is required, such as
		/// attribute arguments or switch labels. Each value equals the name string given to the
		/// matching Columns descriptor.
		/// </summary>
		public static class ColumnNames
		{
			public const string HL7V3MESSAGEQNUM = "hl7v3messageqnum";
			public const string HL7V3BATCHQNUM = "hl7v3batchqnum";
			public const string HLV3MESSAGEIDROOT = "hlv3messageidroot";
			public const string HLV3MESSAGEIDEXT = "hlv3messageidext";
			public const string HLV3REFCONTROLID = "hlv3refcontrolid";
			public const string HL7V3INTERACTIONEXT = "hl7v3interactionext";
			public const string HL7V3INTERACTIONROOT = "hl7v3interactionroot";
			public const string HL7V3PROCESSINGCODE = "hl7v3processingcode";
			public const string HL7V3VERSIONCODE = "hl7v3versioncode";
			public const string HL7V3ACCACKCODE = "hl7v3accackcode";
			public const string HL7V3RESPONSEMODECODE = "hl7v3responsemodecode";
			public const string HL7V3PROCESSINGMODECODE = "hl7v3processingmodecode";
			public const string HL7V3MESSAGESEQUENCE = "hl7v3messagesequence";
			public const string HL7V3LASTEXECUTEDIAPID = "hl7v3lastexecutediapid";
			public const string HL7V3CHECKSUM = "hl7v3checksum";
			public const string HL7V3ADAPTERTYPE = "hl7v3adaptertype";
			public const string HL7V3ADAPTERURL = "hl7v3adapterurl";
			public const string HL7V3STATUSCODE = "hl7v3statuscode";
			public const string CREATEDDATE = "createddate";
			public const string CREATEDAPPNAME = "createdappname";
			public const string UPDATEDDATE = "updateddate";
			public const string UPDATEDAPPNAME = "updatedappname";
		}
		
		#region members
		#pragma warning disable 649		
		/// <summary>
		/// Integer backing fields start at 0. For _hl7v3messageqnum, SetMaxnumKey reads 0 as the
		/// sign that no key has been assigned yet.
		/// </summary>
		private long _hl7v3messageqnum = 0;
		private long _hl7v3batchqnum = 0;
		/// <summary>
		/// String fields start from the shared default in FenteLor.Common.Default. A newly
		/// constructed object reports that default until a setter runs or the mapper writes the
		/// field.
		/// </summary>
		private string _hlv3messageidroot = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _hlv3messageidext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _hlv3refcontrolid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _hl7v3interactionext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _hl7v3interactionroot = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _hl7v3processingcode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _hl7v3versioncode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _hl7v3accackcode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _hl7v3responsemodecode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _hl7v3processingmodecode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _hl7v3messagesequence = 0;
		private long _hl7v3lastexecutediapid = 0;
		private string _hl7v3checksum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _hl7v3adaptertype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _hl7v3adapterurl = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _hl7v3statuscode = 0;
		/// <summary>
		/// DateTime fields start from the shared default datetime rather than DateTime's own zero
		/// value.
		/// </summary>
		private System.DateTime _createddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _createdappname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private System.DateTime _updateddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _updatedappname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Cache for TableName with no initializer. It stays null until TableName is first read.
		/// </summary>
		private static string _tableName;
		#pragma warning restore 649
		#endregion
		
		#region Factory methods		
		/// <summary>
		/// Built once when the type initializes. initTableDef must not read Columns: Columns reads
		/// this field during its own initialization, so an access from inside initTableDef would
		/// see _tableDef still null.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Returns the shared static definition, so every instance reports the same schema object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{		
		   return _tableDef;
		}
		#endregion
		
		#region Public properties		
		/// <summary>
		/// Every property below follows one pattern. The getter returns the backing field, and the
		/// setter passes that field by reference to setFieldIfDifferent together with the column
		/// name instead of assigning it. Write through the property rather than the field whenever
		/// a change should go through that call.
		/// </summary>
		public long hl7v3messageqnum 
		{ 
			get { return _hl7v3messageqnum; } 
			set { setFieldIfDifferent(ref _hl7v3messageqnum, value, "hl7v3messageqnum"); } 
		}		
		public long hl7v3batchqnum 
		{ 
			get { return _hl7v3batchqnum; } 
			set { setFieldIfDifferent(ref _hl7v3batchqnum, value, "hl7v3batchqnum"); } 
		}		
		public string hlv3messageidroot 
		{ 
			get { return _hlv3messageidroot; } 
			set { setFieldIfDifferent(ref _hlv3messageidroot, value, "hlv3messageidroot"); } 
		}		
		public string hlv3messageidext 
		{ 
			get { return _hlv3messageidext; } 
			set { setFieldIfDifferent(ref _hlv3messageidext, value, "hlv3messageidext"); } 
		}		
		public string hlv3refcontrolid 
		{ 
			get { return _hlv3refcontrolid; } 
			set { setFieldIfDifferent(ref _hlv3refcontrolid, value, "hlv3refcontrolid"); } 
		}		
		public string hl7v3interactionext 
		{ 
			get { return _hl7v3interactionext; } 
			set { setFieldIfDifferent(ref _hl7v3interactionext, value, "hl7v3interactionext"); } 
		}		
		public string hl7v3interactionroot 
		{ 
			get { return _hl7v3interactionroot; } 
			set { setFieldIfDifferent(ref _hl7v3interactionroot, value, "hl7v3interactionroot"); } 
		}		
		public string hl7v3processingcode 
		{ 
			get { return _hl7v3processingcode; } 
			set { setFieldIfDifferent(ref _hl7v3processingcode, value, "hl7v3processingcode"); } 
		}		
		public string hl7v3versioncode 
		{ 
			get { return _hl7v3versioncode; } 
			set { setFieldIfDifferent(ref _hl7v3versioncode, value, "hl7v3versioncode"); } 
		}		
		public string hl7v3accackcode 
		{ 
			get { return _hl7v3accackcode; } 
			set { setFieldIfDifferent(ref _hl7v3accackcode, value, "hl7v3accackcode"); } 
		}		
		public string hl7v3responsemodecode 
		{ 
			get { return _hl7v3responsemodecode; } 
			set { setFieldIfDifferent(ref _hl7v3responsemodecode, value, "hl7v3responsemodecode"); } 
		}		
		public string hl7v3processingmodecode 
		{ 
			get { return _hl7v3processingmodecode; } 
			set { setFieldIfDifferent(ref _hl7v3processingmodecode, value, "hl7v3processingmodecode"); } 
		}		
		public long hl7v3messagesequence 
		{ 
			get { return _hl7v3messagesequence; } 
			set { setFieldIfDifferent(ref _hl7v3messagesequence, value, "hl7v3messagesequence"); } 
		}		
		public long hl7v3lastexecutediapid 
		{ 
			get { return _hl7v3lastexecutediapid; } 
			set { setFieldIfDifferent(ref _hl7v3lastexecutediapid, value, "hl7v3lastexecutediapid"); } 
		}		
		public string hl7v3checksum 
		{ 
			get { return _hl7v3checksum; } 
			set { setFieldIfDifferent(ref _hl7v3checksum, value, "hl7v3checksum"); } 
		}		
		public string hl7v3adaptertype 
		{ 
			get { return _hl7v3adaptertype; } 
			set { setFieldIfDifferent(ref _hl7v3adaptertype, value, "hl7v3adaptertype"); } 
		}		
		/// <summary>
		/// The only Char column sized 255 in initTableDef; every other Char column is sized 50.
		/// </summary>
		public string hl7v3adapterurl 
		{ 
			get { return _hl7v3adapterurl; } 
			set { setFieldIfDifferent(ref _hl7v3adapterurl, value, "hl7v3adapterurl"); } 
		}		
		/// <summary>
		/// This column is also the sole key of the non-unique index hl7v3messageq2 declared in
		/// initTableDef.
		/// </summary>
		public long hl7v3statuscode 
		{ 
			get { return _hl7v3statuscode; } 
			set { setFieldIfDifferent(ref _hl7v3statuscode, value, "hl7v3statuscode"); } 
		}		
		public System.DateTime createddate 
		{ 
			get { return _createddate; } 
			set { setFieldIfDifferent(ref _createddate, value, "createddate"); } 
		}		
		public string createdappname 
		{ 
			get { return _createdappname; } 
			set { setFieldIfDifferent(ref _createdappname, value, "createdappname"); } 
		}		
		public System.DateTime updateddate 
		{ 
			get { return _updateddate; } 
			set { setFieldIfDifferent(ref _updateddate, value, "updateddate"); } 
		}		
		public string updatedappname 
		{ 
			get { return _updatedappname; } 
			set { setFieldIfDifferent(ref _updatedappname, value, "updatedappname"); } 
		}
		#endregion
		
		/// <summary>
		/// Leaves every field at its declared default, including a key of 0 that SetMaxnumKey would
		/// replace.
		/// </summary>
		public hl7v3messageq() {
		}
		
		/// <summary>
		/// Returns the CLR type name, "hl7v3messageq", which equals the table name given to
		/// TableDefinition in initTableDef. The two are set independently, so renaming the class
		/// would change this value without changing the definition's name.
		/// </summary>
		public static string TableName
		{
			get {
				// The null test means only the first read performs the typeof lookup; later reads
				// return the cached string.
				if(_tableName == null)
				{
					_tableName = typeof(hl7v3messageq).Name;
				}

				return _tableName;
			}
		}
		
		/// <summary>
		/// Registers a map action with the builder. The lambda captures this instance, so each ref
		/// argument points at this object's own backing field and the mapper can read or write it
		/// in place.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				// Each call pairs a backing field with the descriptor of its own column, following
				// the type pairs long with IntegerColumn, string with CharColumn and DateTime with
				// DateTimeColumn.
				objectMapper.MapColumn(ref _hl7v3messageqnum, Columns.HL7V3MESSAGEQNUM);
				objectMapper.MapColumn(ref _hl7v3batchqnum, Columns.HL7V3BATCHQNUM);
				objectMapper.MapColumn(ref _hlv3messageidroot, Columns.HLV3MESSAGEIDROOT);
				objectMapper.MapColumn(ref _hlv3messageidext, Columns.HLV3MESSAGEIDEXT);
				objectMapper.MapColumn(ref _hlv3refcontrolid, Columns.HLV3REFCONTROLID);
				objectMapper.MapColumn(ref _hl7v3interactionext, Columns.HL7V3INTERACTIONEXT);
				objectMapper.MapColumn(ref _hl7v3interactionroot, Columns.HL7V3INTERACTIONROOT);
				objectMapper.MapColumn(ref _hl7v3processingcode, Columns.HL7V3PROCESSINGCODE);
				objectMapper.MapColumn(ref _hl7v3versioncode, Columns.HL7V3VERSIONCODE);
				objectMapper.MapColumn(ref _hl7v3accackcode, Columns.HL7V3ACCACKCODE);
				objectMapper.MapColumn(ref _hl7v3responsemodecode, Columns.HL7V3RESPONSEMODECODE);
				objectMapper.MapColumn(ref _hl7v3processingmodecode, Columns.HL7V3PROCESSINGMODECODE);
				objectMapper.MapColumn(ref _hl7v3messagesequence, Columns.HL7V3MESSAGESEQUENCE);
				objectMapper.MapColumn(ref _hl7v3lastexecutediapid, Columns.HL7V3LASTEXECUTEDIAPID);
				objectMapper.MapColumn(ref _hl7v3checksum, Columns.HL7V3CHECKSUM);
				objectMapper.MapColumn(ref _hl7v3adaptertype, Columns.HL7V3ADAPTERTYPE);
				objectMapper.MapColumn(ref _hl7v3adapterurl, Columns.HL7V3ADAPTERURL);
				objectMapper.MapColumn(ref _hl7v3statuscode, Columns.HL7V3STATUSCODE);
				objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
				objectMapper.MapColumn(ref _createdappname, Columns.CREATEDAPPNAME);
				objectMapper.MapColumn(ref _updateddate, Columns.UPDATEDDATE);
				objectMapper.MapColumn(ref _updatedappname, Columns.UPDATEDAPPNAME);
			});
		}

		#pragma warning disable 1591
		/// <summary>
		/// Draws a primary key for the given data source when none is set. A new object holds 0, so
		/// it gets the generator's value. An object already holding 42 keeps 42, and no key is
		/// drawn.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only 0 triggers generation. Repeated calls on the same object therefore draw at most
			// one key, because the first call leaves a nonzero value behind.
			if(hl7v3messageqnum == 0)
			{
				// The assignment goes through the property setter, so the new key passes through
				// setFieldIfDifferent like any other change.
				hl7v3messageqnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7v3MessageQNum);
			}
		}

		/// <summary>
		/// Override fixed to false for this type. Keys here come only from the KeyGenerator call in
		/// SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get 
			{
				return false;
			}
		}

		/// <summary>
		/// Builds the schema: 22 columns, two indexes, the table name "hl7v3messageq" and the owner
		/// string "dranerel". Each Property string names the private backing field. Renaming a field
		/// without updating its string breaks the link between the field and its column.
		/// </summary>
		internal static TableDefinition initTableDef() 
		{
			// This is the only column with IsPrimary set and the only one with a nonzero
			// MaxNumKey. The unique index hl7v3messageq1 below covers this same column.
			ColumnDefinition col_hl7v3messageqnum = new ColumnDefinition("hl7v3messageqnum", DataType.Integer) {Property = "_hl7v3messageqnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 629};
			ColumnDefinition col_hl7v3batchqnum = new ColumnDefinition("hl7v3batchqnum", DataType.Integer) {Property = "_hl7v3batchqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			// Char columns take a length as the third constructor argument. Integer and DateTime
			// columns take none.
			ColumnDefinition col_hlv3messageidroot = new ColumnDefinition("hlv3messageidroot", DataType.Char, 50) {Property = "_hlv3messageidroot", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition col_hlv3messageidext = new ColumnDefinition("hlv3messageidext", DataType.Char, 50) {Property = "_hlv3messageidext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition col_hlv3refcontrolid = new ColumnDefinition("hlv3refcontrolid", DataType.Char, 50) {Property = "_hlv3refcontrolid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition col_hl7v3interactionext = new ColumnDefinition("hl7v3interactionext", DataType.Char, 50) {Property = "_hl7v3interactionext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition col_hl7v3interactionroot = new ColumnDefinition("hl7v3interactionroot", DataType.Char, 50) {Property = "_hl7v3interactionroot", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition col_hl7v3processingcode = new ColumnDefinition("hl7v3processingcode", DataType.Char, 50) {Property = "_hl7v3processingcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition col_hl7v3versioncode = new ColumnDefinition("hl7v3versioncode", DataType.Char, 50) {Property = "_hl7v3versioncode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition col_hl7v3accackcode = new ColumnDefinition("hl7v3accackcode", DataType.Char, 50) {Property = "_hl7v3accackcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition col_hl7v3responsemodecode = new ColumnDefinition("hl7v3responsemodecode", DataType.Char, 50) {Property = "_hl7v3responsemodecode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition col_hl7v3processingmodecode = new ColumnDefinition("hl7v3processingmodecode", DataType.Char, 50) {Property = "_hl7v3processingmodecode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition col_hl7v3messagesequence = new ColumnDefinition("hl7v3messagesequence", DataType.Integer) {Property = "_hl7v3messagesequence", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition col_hl7v3lastexecutediapid = new ColumnDefinition("hl7v3lastexecutediapid", DataType.Integer) {Property = "_hl7v3lastexecutediapid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition col_hl7v3checksum = new ColumnDefinition("hl7v3checksum", DataType.Char, 50) {Property = "_hl7v3checksum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition col_hl7v3adaptertype = new ColumnDefinition("hl7v3adaptertype", DataType.Char, 50) {Property = "_hl7v3adaptertype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition col_hl7v3adapterurl = new ColumnDefinition("hl7v3adapterurl", DataType.Char, 255) {Property = "_hl7v3adapterurl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition col_hl7v3statuscode = new ColumnDefinition("hl7v3statuscode", DataType.Integer) {Property = "_hl7v3statuscode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition col_createddate = new ColumnDefinition("createddate", DataType.DateTime) {Property = "_createddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition col_createdappname = new ColumnDefinition("createdappname", DataType.Char, 50) {Property = "_createdappname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition col_updateddate = new ColumnDefinition("updateddate", DataType.DateTime) {Property = "_updateddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition col_updatedappname = new ColumnDefinition("updatedappname", DataType.Char, 50) {Property = "_updatedappname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			// The order here is the same as in Columns.All and the MapColumn calls in
			// InitializeColumns.
			ColumnDefinition[] columnDefs = new ColumnDefinition[]
			{
				col_hl7v3messageqnum,col_hl7v3batchqnum,col_hlv3messageidroot,col_hlv3messageidext,col_hlv3refcontrolid,col_hl7v3interactionext,col_hl7v3interactionroot,col_hl7v3processingcode,col_hl7v3versioncode,col_hl7v3accackcode,col_hl7v3responsemodecode,col_hl7v3processingmodecode,col_hl7v3messagesequence,col_hl7v3lastexecutediapid,col_hl7v3checksum,col_hl7v3adaptertype,col_hl7v3adapterurl,col_hl7v3statuscode,col_createddate,col_createdappname,col_updateddate,col_updatedappname
			};
			// The first index, on the key, is unique. The second, on hl7v3statuscode, is not, so
			// many rows may share one status code.
			IndexDefinition[] indexDefs = new IndexDefinition[]
			{
				new IndexDefinition("hl7v3messageq1", new ColumnDefinition[] {col_hl7v3messageqnum}, DbSpace.Data){IsUnique = true},
				new IndexDefinition("hl7v3messageq2", new ColumnDefinition[] {col_hl7v3statuscode}, DbSpace.Data)
			};
			// The definition records typeof(hl7v3messageq) as its object type, which ties this
			// schema back to this class. The same table and owner strings reach the base class
			// through GetTableDefinition.
			return new TableDefinition("hl7v3messageq", columnDefs, indexDefs, DbSpace.Data, typeof(hl7v3messageq), "dranerel");

		}
		#pragma warning restore 1591
	}
}
