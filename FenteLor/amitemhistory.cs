/*
 * Maps one row of the amitemhistory table onto a DataObject with thirteen columns: a primary key,
 * a transaction number, an entity type and item id pair, an event date, start and end value
 * strings, start and end text numbers, a user name, a type name, a field name and a data type.
 * Properties route every write through setFieldIfDifferent with the property name, and
 * InitializeColumns binds each private field by reference to its column object. initTableDef
 * builds the schema once per type; GetTableDefinition returns it and the nested Columns use it.
 * SetMaxnumKey assigns amhistorynum from KeyGenerator only while it is 0.
 */
using Meldanix.Data;
using System;
using System.Xml.Serialization;

namespace FenteLor {
	/// <summary>
	/// The instance fields below take part in runtime serialization; the static schema and the
	/// cached table name do not.
	/// </summary>
	[Serializable()]
	public sealed class amitemhistory : DataObject {

		#region Fields
		/// <summary>
		/// Primary key; 0 marks it as unassigned for SetMaxnumKey.
		/// </summary>
		private long _amhistorynum;
		/// <summary>
		/// Plain integer column with no index of its own in initTableDef.
		/// </summary>
		private long _ettransactionnum;
		/// <summary>
		/// entitytypenum and etitemid together make up the composite amitemhistory3 index.
		/// </summary>
		private long _entitytypenum;
		private long _etitemid;
		/// <summary>
		/// Starts at the shared default date, so a new object's event date is that placeholder
		/// until it is set.
		/// </summary>
		private DateTime _eteventdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// The start and end value strings, like the other text fields, begin at the shared default
		/// string rather than null.
		/// </summary>
		private string _etstartvalue = Common.Default.ONBASE_DEFAULT_STRING;
		private string _etendvalue = Common.Default.ONBASE_DEFAULT_STRING;
		private string _username = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// The start and end text numbers are integer columns separate from the value strings, and
		/// they start at 0.
		/// </summary>
		private long _etstarttextnum;
		private long _etendtextnum;
		/// <summary>
		/// Declared widths differ: ettypename is 60 characters and etfieldname is 23, against 255
		/// for each value string and 75 for username.
		/// </summary>
		private string _ettypename = Common.Default.ONBASE_DEFAULT_STRING;
		private string _etfieldname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _etdatatype;
		#endregion

		#region Auto Fields
		/// <summary>
		/// See ONBASE_AMITEMHISTORY::HISTORYNUM
		/// </summary>
		public long amhistorynum {
			get { return _amhistorynum; }
			// All setters share this shape; the text passed names the property and does not follow
			// a rename automatically.
			set { setFieldIfDifferent(ref this._amhistorynum, value, "amhistorynum"); }
		}
		
		/// <summary>
		/// See ONBASE_AMITEMHISTORY::TRANSACTIONNUM
		/// </summary>
		public long ettransactionnum {
			get { return _ettransactionnum; }
			set { setFieldIfDifferent(ref this._ettransactionnum, value, "ettransactionnum"); }
		}
		
		/// <summary>
		/// See ONBASE_AMITEMHISTORY::ENTITYTYPENUM
		/// </summary>
		public long entitytypenum {
			get { return _entitytypenum; }
			set { setFieldIfDifferent(ref this._entitytypenum, value, "entitytypenum"); }
		}
		
		/// <summary>
		/// See ONBASE_AMITEMHISTORY::ITEMID
		/// </summary>
		public long etitemid {
			get { return _etitemid; }
			set { setFieldIfDifferent(ref this._etitemid, value, "etitemid"); }
		}
		
		/// <summary>
		/// See ONBASE_AMITEMHISTORY::EVENTDATE
		/// </summary>
		public DateTime eteventdate {
			get { return _eteventdate; }
			set { setFieldIfDifferent(ref this._eteventdate, value, "eteventdate"); }
		}
		
		/// <summary>
		/// See ONBASE_AMITEMHISTORY::STARTVALUE
		/// </summary>
		public string etstartvalue {
			get { return _etstartvalue; }
			set { setFieldIfDifferent(ref this._etstartvalue, value, "etstartvalue"); }
		}
		
		/// <summary>
		/// See ONBASE_AMITEMHISTORY::ENDVALUE
		/// </summary>
		public string etendvalue {
			get { return _etendvalue; }
			set { setFieldIfDifferent(ref this._etendvalue, value, "etendvalue"); }
		}
		
		/// <summary>
		/// See ONBASE_AMITEMHISTORY::USERNAME
		/// </summary>
		public string username {
			get { return _username; }
			set { setFieldIfDifferent(ref this._username, value, "username"); }
		}
		
		/// <summary>
		/// See ONBASE_AMITEMHISTORY::STARTTEXTNUM
		/// </summary>
		public long etstarttextnum {
			get { return _etstarttextnum; }
			set { setFieldIfDifferent(ref this._etstarttextnum, value, "etstarttextnum"); }
		}
		
		/// <summary>
		/// See ONBASE_AMITEMHISTORY::ENDTEXTNUM
		/// </summary>
		public long etendtextnum {
			get { return _etendtextnum; }
			set { setFieldIfDifferent(ref this._etendtextnum, value, "etendtextnum"); }
		}
		
		/// <summary>
		/// See ONBASE_AMITEMHISTORY::TYPENAME
		/// </summary>
		public string ettypename {
			get { return _ettypename; }
			set { setFieldIfDifferent(ref this._ettypename, value, "ettypename"); }
		}
		
		/// <summary>
		/// See ONBASE_AMITEMHISTORY::FIELDNAME
		/// </summary>
		public string etfieldname {
			get { return _etfieldname; }
			set { setFieldIfDifferent(ref this._etfieldname, value, "etfieldname"); }
		}
		
		/// <summary>
		/// See ONBASE_AMITEMHISTORY::DATATYPE
		/// </summary>
		public long etdatatype {
			get { return _etdatatype; }
			set { setFieldIfDifferent(ref this._etdatatype, value, "etdatatype"); }
		}
		
		#endregion

		#region Overrides
		/// <summary>
		/// Cache for TableName, filled on first read.
		/// </summary>
		private static string _tableName;
		public static string TableName {
			get {
				if (_tableName == null) {
					// Yields "amitemhistory" from the class name; it agrees with the name given to
					// TableDefinition only because the two strings are spelled alike.
					_tableName = typeof(amitemhistory).Name;
				}
				return _tableName;
			}
		}

		/// <summary>Returns the table definition for AMITEMHISTORY.</summary>
		protected internal override TableDefinition GetTableDefinition() {
			// Returns the same static instance for every object.
			return _tableDef;
		}

		/// <summary>
		/// Initializes the given builder to define a row uniquely identified by the amhistorynum column.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// The delegate closes over this instance, and ref parameters let the mapper read and
			// write the fields directly, including the private key that SetMaxnumKey tests.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				// Thirteen mappings in the same order as initTableDef and Columns.All; adding a
				// column means adding a field, a property, a mapping, a Columns entry, a
				// ColumnNames constant and a ColumnDefinition.
				objectMapper.MapColumn(ref _amhistorynum, Columns.AMHISTORYNUM);
				objectMapper.MapColumn(ref _ettransactionnum, Columns.ETTRANSACTIONNUM);
				objectMapper.MapColumn(ref _entitytypenum, Columns.ENTITYTYPENUM);
				objectMapper.MapColumn(ref _etitemid, Columns.ETITEMID);
				objectMapper.MapColumn(ref _eteventdate, Columns.ETEVENTDATE);
				// The start and end values map as text columns; etstarttextnum and etendtextnum
				// below map as integers.
				objectMapper.MapColumn(ref _etstartvalue, Columns.ETSTARTVALUE);
				objectMapper.MapColumn(ref _etendvalue, Columns.ETENDVALUE);
				objectMapper.MapColumn(ref _username, Columns.USERNAME);
				objectMapper.MapColumn(ref _etstarttextnum, Columns.ETSTARTTEXTNUM);
				objectMapper.MapColumn(ref _etendtextnum, Columns.ETENDTEXTNUM);
				objectMapper.MapColumn(ref _ettypename, Columns.ETTYPENAME);
				objectMapper.MapColumn(ref _etfieldname, Columns.ETFIELDNAME);
				objectMapper.MapColumn(ref _etdatatype, Columns.ETDATATYPE);
			});
		}

		///<summary>Sets the primary key property to the legacy max key. Does nothing if the primary key already has a value.</summary>
		public override void SetMaxnumKey(string dataSourceName) {
			// Only 0 triggers generation: an object built with amhistorynum 0 receives a key from
			// KeyGenerator for the given data source, whereas one set to 1200 stays 1200.
			if (amhistorynum == 0) {
				// Passes LegacyKeys.AMHistoryNum, a different legacy key from the AMEventNum that
				// ameventlog uses, and assigns through the property rather than the field.
				amhistorynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMHistoryNum);
			}
		}

		/// <summary>no support for enclosing ComputePartition</summary>
		public override bool UseNonStandardKeyGeneration {
			// Fixed at false for every instance.
			get { return false; }
		}
		#endregion

		#region Class Columns
		/// <summary/>
		public static class Columns {
			/// <summary/>
			public static readonly IntegerColumn AMHISTORYNUM = DatabaseColumn.Create<IntegerColumn>("amhistorynum", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn ETTRANSACTIONNUM = DatabaseColumn.Create<IntegerColumn>("ettransactionnum", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn ENTITYTYPENUM = DatabaseColumn.Create<IntegerColumn>("entitytypenum", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn ETITEMID = DatabaseColumn.Create<IntegerColumn>("etitemid", _tableDef);
			/// <summary/>
			public static readonly DateTimeColumn ETEVENTDATE = DatabaseColumn.Create<DateTimeColumn>("eteventdate", _tableDef);
			/// <summary/>
			public static readonly CharColumn ETSTARTVALUE = DatabaseColumn.Create<CharColumn>("etstartvalue", _tableDef);
			/// <summary/>
			public static readonly CharColumn ETENDVALUE = DatabaseColumn.Create<CharColumn>("etendvalue", _tableDef);
			/// <summary/>
			public static readonly CharColumn USERNAME = DatabaseColumn.Create<CharColumn>("username", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn ETSTARTTEXTNUM = DatabaseColumn.Create<IntegerColumn>("etstarttextnum", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn ETENDTEXTNUM = DatabaseColumn.Create<IntegerColumn>("etendtextnum", _tableDef);
			/// <summary/>
			public static readonly CharColumn ETTYPENAME = DatabaseColumn.Create<CharColumn>("ettypename", _tableDef);
			/// <summary/>
			public static readonly CharColumn ETFIELDNAME = DatabaseColumn.Create<CharColumn>("etfieldname", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn ETDATATYPE = DatabaseColumn.Create<IntegerColumn>("etdatatype", _tableDef);

			/// <summary>A collection of all columns applicable to this class</summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AMHISTORYNUM, ETTRANSACTIONNUM, ENTITYTYPENUM, ETITEMID, ETEVENTDATE, 
				ETSTARTVALUE, ETENDVALUE, USERNAME, ETSTARTTEXTNUM, ETENDTEXTNUM, 
				ETTYPENAME, ETFIELDNAME, ETDATATYPE });
		}
		#endregion
		#region Column Names
		/// <summary/>
		public static class ColumnNames {
			/// <summary/>
			public const string AMHISTORYNUM = "amhistorynum";
			/// <summary/>
			public const string ETTRANSACTIONNUM = "ettransactionnum";
			/// <summary/>
			public const string ENTITYTYPENUM = "entitytypenum";
			/// <summary/>
			public const string ETITEMID = "etitemid";
			/// <summary/>
			public const string ETEVENTDATE = "eteventdate";
			/// <summary/>
			public const string ETSTARTVALUE = "etstartvalue";
			/// <summary/>
			public const string ETENDVALUE = "etendvalue";
			/// <summary/>
			public const string USERNAME = "username";
			/// <summary/>
			public const string ETSTARTTEXTNUM = "etstarttextnum";
			/// <summary/>
			public const string ETENDTEXTNUM = "etendtextnum";
			/// <summary/>
			public const string ETTYPENAME = "ettypename";
			/// <summary/>
			public const string ETFIELDNAME = "etfieldname";
			/// <summary/>
			public const string ETDATATYPE = "etdatatype";
		}
		#endregion

		#region Class Initialization
		/// <summary>
		/// Set during type initialization, before any static member is reached, so Columns, which
		/// passes _tableDef to each DatabaseColumn.Create call, never sees it unset.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>Constructor.</summary>
		public amitemhistory() {
		}
		
		/// <summary>
		/// Assembles thirteen column definitions, three indexes and the table; each column object
		/// is created before any index refers to it.
		/// </summary>
		internal static TableDefinition initTableDef() {
			ColumnDefinition pAMHISTORYNUM = new ColumnDefinition("amhistorynum", DataType.INTEGER);
			// Property holds the backing field's name as text, so it has to be edited by hand if
			// the field is renamed.
			pAMHISTORYNUM.Property = "_amhistorynum";
			// This is the single primary column and the only one with a nonzero MaxNumKey.
			pAMHISTORYNUM.IsPrimary = true;
			pAMHISTORYNUM.IsIdentity = false;
			pAMHISTORYNUM.MaxNumKey = 724;
			ColumnDefinition pETTRANSACTIONNUM = new ColumnDefinition("ettransactionnum", DataType.INTEGER);
			pETTRANSACTIONNUM.Property = "_ettransactionnum";
			pETTRANSACTIONNUM.IsPrimary = false;
			pETTRANSACTIONNUM.IsIdentity = false;
			pETTRANSACTIONNUM.MaxNumKey = 0;
			ColumnDefinition pENTITYTYPENUM = new ColumnDefinition("entitytypenum", DataType.INTEGER);
			pENTITYTYPENUM.Property = "_entitytypenum";
			pENTITYTYPENUM.IsPrimary = false;
			pENTITYTYPENUM.IsIdentity = false;
			pENTITYTYPENUM.MaxNumKey = 0;
			ColumnDefinition pETITEMID = new ColumnDefinition("etitemid", DataType.INTEGER);
			pETITEMID.Property = "_etitemid";
			pETITEMID.IsPrimary = false;
			pETITEMID.IsIdentity = false;
			pETITEMID.MaxNumKey = 0;
			ColumnDefinition pETEVENTDATE = new ColumnDefinition("eteventdate", DataType.DATETIME);
			pETEVENTDATE.Property = "_eteventdate";
			pETEVENTDATE.IsPrimary = false;
			pETEVENTDATE.IsIdentity = false;
			pETEVENTDATE.MaxNumKey = 0;
			// The start and end values are both declared 255 characters wide.
			ColumnDefinition pETSTARTVALUE = new ColumnDefinition("etstartvalue", DataType.CHAR, 255);
			pETSTARTVALUE.Property = "_etstartvalue";
			pETSTARTVALUE.IsPrimary = false;
			pETSTARTVALUE.IsIdentity = false;
			pETSTARTVALUE.MaxNumKey = 0;
			ColumnDefinition pETENDVALUE = new ColumnDefinition("etendvalue", DataType.CHAR, 255);
			pETENDVALUE.Property = "_etendvalue";
			pETENDVALUE.IsPrimary = false;
			pETENDVALUE.IsIdentity = false;
			pETENDVALUE.MaxNumKey = 0;
			ColumnDefinition pUSERNAME = new ColumnDefinition("username", DataType.CHAR, 75);
			pUSERNAME.Property = "_username";
			pUSERNAME.IsPrimary = false;
			pUSERNAME.IsIdentity = false;
			pUSERNAME.MaxNumKey = 0;
			// The text numbers are INTEGER columns and take no width argument.
			ColumnDefinition pETSTARTTEXTNUM = new ColumnDefinition("etstarttextnum", DataType.INTEGER);
			pETSTARTTEXTNUM.Property = "_etstarttextnum";
			pETSTARTTEXTNUM.IsPrimary = false;
			pETSTARTTEXTNUM.IsIdentity = false;
			pETSTARTTEXTNUM.MaxNumKey = 0;
			ColumnDefinition pETENDTEXTNUM = new ColumnDefinition("etendtextnum", DataType.INTEGER);
			pETENDTEXTNUM.Property = "_etendtextnum";
			pETENDTEXTNUM.IsPrimary = false;
			pETENDTEXTNUM.IsIdentity = false;
			pETENDTEXTNUM.MaxNumKey = 0;
			// The type name is 60 characters wide; the field name below is declared 23 wide.
			ColumnDefinition pETTYPENAME = new ColumnDefinition("ettypename", DataType.CHAR, 60);
			pETTYPENAME.Property = "_ettypename";
			pETTYPENAME.IsPrimary = false;
			pETTYPENAME.IsIdentity = false;
			pETTYPENAME.MaxNumKey = 0;
			ColumnDefinition pETFIELDNAME = new ColumnDefinition("etfieldname", DataType.CHAR, 23);
			pETFIELDNAME.Property = "_etfieldname";
			pETFIELDNAME.IsPrimary = false;
			pETFIELDNAME.IsIdentity = false;
			pETFIELDNAME.MaxNumKey = 0;
			ColumnDefinition pETDATATYPE = new ColumnDefinition("etdatatype", DataType.INTEGER);
			pETDATATYPE.Property = "_etdatatype";
			pETDATATYPE.IsPrimary = false;
			pETDATATYPE.IsIdentity = false;
			pETDATATYPE.MaxNumKey = 0;
			// Unique index on the primary key; it is the only index that sets IsUnique.
			IndexDefinition i1 = new IndexDefinition("amitemhistory1", new ColumnDefinition[] { pAMHISTORYNUM }, DbSpace.AuditingIndex);
			i1.IsUnique = true;
			// Index on the event date alone, the same layout as in ameventlog.
			IndexDefinition i2 = new IndexDefinition("amitemhistory2", new ColumnDefinition[] { pETEVENTDATE }, DbSpace.AuditingIndex);
			// Composite index with entitytypenum leading, so it fits searches on the type alone or
			// on the type plus the item.
			IndexDefinition i3 = new IndexDefinition("amitemhistory3", new ColumnDefinition[] { pENTITYTYPENUM, pETITEMID }, DbSpace.AuditingIndex);
			// Lists all thirteen columns in Columns.All order and puts the table and its indexes
			// on DbSpace.AuditingIndex.
			return new TableDefinition("amitemhistory", new ColumnDefinition[] {
				pAMHISTORYNUM, pETTRANSACTIONNUM, pENTITYTYPENUM, pETITEMID, pETEVENTDATE, 
				pETSTARTVALUE, pETENDVALUE, pUSERNAME, pETSTARTTEXTNUM, pETENDTEXTNUM, 
				pETTYPENAME, pETFIELDNAME, pETDATATYPE, }, 
				 new IndexDefinition[] { 
					 i1, i2, i3, }, 
				 DbSpace.AuditingIndex, typeof(amitemhistory), "dranerel");
		}
		#endregion
	}
}
