/*
 * Defines two persisted row classes. Each one pairs private fields with typed column objects and
 * with a table definition built in code. Each class builds its table definition once, in the
 * static initializer initTableDef, and hands it to the DataObject base through GetTableDefinition.
 * The nested Columns class creates its column handles against that same definition.
 * InitializeColumns registers a delegate that binds each backing field by ref to its Columns
 * entry. Property setters send every edit through the base class's setFieldIfDifferent with the
 * column name, and SetMaxnumKey fills a zero primary key from KeyGenerator.
 */
using Meldanix.Data;
using System;
using System.Diagnostics.CodeAnalysis;

namespace FenteLor {
	
	/// <description>All data manipulation for this object is provided application code.
	/// The automatically generated class will provide the basic constructor and inform the schema subsystem
	/// about wich database columns map to the matching C# data types.
	/// </description>
	[Serializable]
	public sealed class entitynotifyuserprefs : DataObject {
		
		/// <summary>
		/// Built once by initTableDef when the type is first used. GetTableDefinition and every
		/// Columns entry read this one object, so all instances share a single definition.
		/// </summary>
		[System.NonSerialized]
		static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		
		#region Object Definition columns.
		/// <summary>
		/// This is the primary key. A value of 0, the starting default, means no key has been
		/// assigned yet, and SetMaxnumKey tests for exactly that. Every backing field is named
		/// again as a string in initTableDef's Property settings, so renaming a field here means
		/// editing that string too.
		/// </summary>
		long _etnotifyprefnum = default(long);
		
		long _etnotificationnum = default(long);
		
		long _usernum = default(long);
		
		/// <summary>
		/// Text fields start at the shared default string rather than null. initTableDef declares
		/// each one with length 255.
		/// </summary>
		string _emailaddress = Common.Default.ONBASE_DEFAULT_STRING;
		
		long _etoptin = default(long);
		
		long _flags = default(long);
		
		string _etnotifytestsource = Common.Default.ONBASE_DEFAULT_STRING;
		
		long _etnotifytestoperator = default(long);
		
		string _etnotifytestvalue = Common.Default.ONBASE_DEFAULT_STRING;
		
		string _etnotifytestfromvalue = Common.Default.ONBASE_DEFAULT_STRING;
		
		long _etnotifyfromtestop = default(long);
		
		long _etitemid = default(long);
		#endregion

		/// <summary>
		/// Cache for TableName. It stays null until the first read fills it.
		/// </summary>
		static string _tableName = default(string);

		/// <summary>
		/// Returns the shared static definition instead of building one, so every call and every
		/// instance gets the same object.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "generated property.")]
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		#region Property Definitions and attribute definitions
		/// <summary>
		/// Each setter passes its backing field by ref together with a literal name equal to the
		/// matching ColumnNames constant. The two strings are not linked by the compiler, so keep
		/// them in step when renaming.
		/// </summary>
		public long etnotifyprefnum {
			get {
				return _etnotifyprefnum;
			}
			set {
				setFieldIfDifferent(ref _etnotifyprefnum, value, "etnotifyprefnum");
			}
		}
		
		public long etnotificationnum {
			get {
				return _etnotificationnum;
			}
			set {
				setFieldIfDifferent(ref _etnotificationnum, value, "etnotificationnum");
			}
		}
		
		public long usernum {
			get {
				return _usernum;
			}
			set {
				setFieldIfDifferent(ref _usernum, value, "usernum");
			}
		}
		
		/// <summary>
		/// This setter takes the value as given. The 255-character length appears only in
		/// initTableDef and is not checked in this property.
		/// </summary>
		public string emailaddress {
			get {
				return _emailaddress;
			}
			set {
				setFieldIfDifferent(ref _emailaddress, value, "emailaddress");
			}
		}
		
		public long etoptin {
			get {
				return _etoptin;
			}
			set {
				setFieldIfDifferent(ref _etoptin, value, "etoptin");
			}
		}
		
		public long flags {
			get {
				return _flags;
			}
			set {
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		
		public string etnotifytestsource {
			get {
				return _etnotifytestsource;
			}
			set {
				setFieldIfDifferent(ref _etnotifytestsource, value, "etnotifytestsource");
			}
		}
		
		public long etnotifytestoperator {
			get {
				return _etnotifytestoperator;
			}
			set {
				setFieldIfDifferent(ref _etnotifytestoperator, value, "etnotifytestoperator");
			}
		}
		
		public string etnotifytestvalue {
			get {
				return _etnotifytestvalue;
			}
			set {
				setFieldIfDifferent(ref _etnotifytestvalue, value, "etnotifytestvalue");
			}
		}
		
		public string etnotifytestfromvalue {
			get {
				return _etnotifytestfromvalue;
			}
			set {
				setFieldIfDifferent(ref _etnotifytestfromvalue, value, "etnotifytestfromvalue");
			}
		}
		
		public long etnotifyfromtestop {
			get {
				return _etnotifyfromtestop;
			}
			set {
				setFieldIfDifferent(ref _etnotifyfromtestop, value, "etnotifyfromtestop");
			}
		}
		
		public long etitemid {
			get {
				return _etitemid;
			}
			set {
				setFieldIfDifferent(ref _etitemid, value, "etitemid");
			}
		}
		#endregion
		
		#region Table, Column and Index definition properties
		/// <summary>
		/// Computes typeof(entitynotifyuserprefs).Name on the first read and caches it, giving
		/// "entitynotifyuserprefs". That is the same text passed as the table name in initTableDef,
		/// but renaming the class would change this value and not that literal.
		/// </summary>
		public static string TableName {
			get {
				if( _tableName == null ) {
					_tableName = typeof(entitynotifyuserprefs).Name;
				}
				return _tableName;
			}
		}
	
		#endregion

		/// <summary>
		/// Registers a delegate rather than mapping anything at once. The delegate captures this
		/// instance, and whenever the base class runs it with a mapper, each backing field is
		/// handed over by ref together with its column handle.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(
				delegate(IDataObjectMapper objectMapper) {
				// There is one MapColumn call per column, in the same order as Columns.All and the
				// initTableDef array. A column left out here would still be in the schema but
				// bound to no field by this delegate.
				objectMapper.MapColumn(ref this._etnotifyprefnum, Columns.ETNOTIFYPREFNUM);
				objectMapper.MapColumn(ref this._etnotificationnum, Columns.ETNOTIFICATIONNUM);
				objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref this._emailaddress, Columns.EMAILADDRESS);
				objectMapper.MapColumn(ref this._etoptin, Columns.ETOPTIN);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
				objectMapper.MapColumn(ref this._etnotifytestsource, Columns.ETNOTIFYTESTSOURCE);
				objectMapper.MapColumn(ref this._etnotifytestoperator, Columns.ETNOTIFYTESTOPERATOR);
				objectMapper.MapColumn(ref this._etnotifytestvalue, Columns.ETNOTIFYTESTVALUE);
				objectMapper.MapColumn(ref this._etnotifytestfromvalue, Columns.ETNOTIFYTESTFROMVALUE);
				objectMapper.MapColumn(ref this._etnotifyfromtestop, Columns.ETNOTIFYFROMTESTOP);
				objectMapper.MapColumn(ref this._etitemid, Columns.ETITEMID);
				
					});
		}

		#region Table Column definitions
		/// <summary>
		/// Reading any field of this nested class first runs its static initializer. That
		/// initializer reads _tableDef, which forces the outer type's initializer to finish first,
		/// so the definition already exists when these handles are created.
		/// </summary>
		public static class Columns {
			
			
			/// <summary>
			/// Whether a handle is an IntegerColumn or a CharColumn must agree with the DataType
			/// given to the same name in initTableDef.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ETNOTIFYPREFNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ETNOTIFYPREFNUM, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETNOTIFICATIONNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ETNOTIFICATIONNUM, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn USERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.USERNUM, _tableDef);
			public static readonly Meldanix.Data.CharColumn EMAILADDRESS = DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.EMAILADDRESS, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETOPTIN = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ETOPTIN, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			public static readonly Meldanix.Data.CharColumn ETNOTIFYTESTSOURCE = DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.ETNOTIFYTESTSOURCE, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETNOTIFYTESTOPERATOR = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ETNOTIFYTESTOPERATOR, _tableDef);
			public static readonly Meldanix.Data.CharColumn ETNOTIFYTESTVALUE = DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.ETNOTIFYTESTVALUE, _tableDef);
			public static readonly Meldanix.Data.CharColumn ETNOTIFYTESTFROMVALUE = DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.ETNOTIFYTESTFROMVALUE, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETNOTIFYFROMTESTOP = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ETNOTIFYFROMTESTOP, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETITEMID = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ETITEMID, _tableDef);
			/// <summary>
			/// Static initializers run top to bottom. All must therefore stay below the twelve
			/// fields it lists; placed above them, it would capture null entries.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ETNOTIFYPREFNUM, ETNOTIFICATIONNUM, USERNUM, EMAILADDRESS, ETOPTIN, FLAGS, ETNOTIFYTESTSOURCE, ETNOTIFYTESTOPERATOR, ETNOTIFYTESTVALUE, ETNOTIFYTESTFROMVALUE, ETNOTIFYFROMTESTOP, ETITEMID });
		}
		/// <summary>
		/// The literal column names used by Columns. The setters and initTableDef spell the same
		/// text as separate literals instead of using these constants, so a rename touches all
		/// three places.
		/// </summary>
		public static class ColumnNames
		{
			public const string ETNOTIFYPREFNUM = "etnotifyprefnum";
			public const string ETNOTIFICATIONNUM = "etnotificationnum";
			public const string USERNUM = "usernum";
			public const string EMAILADDRESS = "emailaddress";
			public const string ETOPTIN = "etoptin";
			public const string FLAGS = "flags";
			public const string ETNOTIFYTESTSOURCE = "etnotifytestsource";
			public const string ETNOTIFYTESTOPERATOR = "etnotifytestoperator";
			public const string ETNOTIFYTESTVALUE = "etnotifytestvalue";
			public const string ETNOTIFYTESTFROMVALUE = "etnotifytestfromvalue";
			public const string ETNOTIFYFROMTESTOP = "etnotifyfromtestop";
			public const string ETITEMID = "etitemid";
			}
		#endregion

		/// <summary>
		/// Only a zero key is replaced. A new object whose etnotifyprefnum is still 0 gets a value
		/// from KeyGenerator.GenerateLegacyKey for the given data source and
		/// LegacyKeys.ETNotifyPrefNum. An object already holding, say, 42 keeps it, so repeated
		/// calls do not call the generator again.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			if (this.etnotifyprefnum == 0) {
				// Assigns through the property rather than the field, so the new key goes through
				// setFieldIfDifferent like any other edit.
				etnotifyprefnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ETNotifyPrefNum);
			}
		}

	    /// <summary>
	    /// Always false for this type; no instance state changes it.
	    /// </summary>
	    public override bool UseNonStandardKeyGeneration
	    {
	        get { return false; }
	    }

		#region Table Definition Initializer
		[System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		[System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		internal static Meldanix.Data.TableDefinition initTableDef() { 
			// The array length must equal the number of columns filled in below, which is twelve
			// here. An entry left unassigned would stay null inside the definition.
			Meldanix.Data.ColumnDefinition[] PropColumns = new Meldanix.Data.ColumnDefinition[12];
			// Each entry pairs a database column name with the backing field's name, given as a
			// string in Property. A typo in either string is not caught by the compiler.
			PropColumns[0] = new Meldanix.Data.ColumnDefinition("etnotifyprefnum", Meldanix.Data.DataType.Integer);
			PropColumns[0].Property = "_etnotifyprefnum";
			// Only column 0 is marked primary. No column is an identity column, and the key value
			// is assigned in code by SetMaxnumKey.
			PropColumns[0].IsPrimary = true;
			PropColumns[0].IsIdentity = false;
			// Only the key column carries a nonzero MaxNumKey; every other column sets 0.
			PropColumns[0].MaxNumKey = 631;
			PropColumns[1] = new Meldanix.Data.ColumnDefinition("etnotificationnum", Meldanix.Data.DataType.Integer);
			PropColumns[1].Property = "_etnotificationnum";
			PropColumns[1].IsPrimary = false;
			PropColumns[1].IsIdentity = false;
			PropColumns[1].MaxNumKey = 0;
			PropColumns[2] = new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer);
			PropColumns[2].Property = "_usernum";
			PropColumns[2].IsPrimary = false;
			PropColumns[2].IsIdentity = false;
			PropColumns[2].MaxNumKey = 0;
			// Char columns take an explicit length, 255 for every text column in this table.
			// Integer columns are created without one.
			PropColumns[3] = new Meldanix.Data.ColumnDefinition("emailaddress", Meldanix.Data.DataType.Char, 255);
			PropColumns[3].Property = "_emailaddress";
			PropColumns[3].IsPrimary = false;
			PropColumns[3].IsIdentity = false;
			PropColumns[3].MaxNumKey = 0;
			PropColumns[4] = new Meldanix.Data.ColumnDefinition("etoptin", Meldanix.Data.DataType.Integer);
			PropColumns[4].Property = "_etoptin";
			PropColumns[4].IsPrimary = false;
			PropColumns[4].IsIdentity = false;
			PropColumns[4].MaxNumKey = 0;
			PropColumns[5] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
			PropColumns[5].Property = "_flags";
			PropColumns[5].IsPrimary = false;
			PropColumns[5].IsIdentity = false;
			PropColumns[5].MaxNumKey = 0;
			PropColumns[6] = new Meldanix.Data.ColumnDefinition("etnotifytestsource", Meldanix.Data.DataType.Char, 255);
			PropColumns[6].Property = "_etnotifytestsource";
			PropColumns[6].IsPrimary = false;
			PropColumns[6].IsIdentity = false;
			PropColumns[6].MaxNumKey = 0;
			PropColumns[7] = new Meldanix.Data.ColumnDefinition("etnotifytestoperator", Meldanix.Data.DataType.Integer);
			PropColumns[7].Property = "_etnotifytestoperator";
			PropColumns[7].IsPrimary = false;
			PropColumns[7].IsIdentity = false;
			PropColumns[7].MaxNumKey = 0;
			PropColumns[8] = new Meldanix.Data.ColumnDefinition("etnotifytestvalue", Meldanix.Data.DataType.Char, 255);
			PropColumns[8].Property = "_etnotifytestvalue";
			PropColumns[8].IsPrimary = false;
			PropColumns[8].IsIdentity = false;
			PropColumns[8].MaxNumKey = 0;
			PropColumns[9] = new Meldanix.Data.ColumnDefinition("etnotifytestfromvalue", Meldanix.Data.DataType.Char, 255);
			PropColumns[9].Property = "_etnotifytestfromvalue";
			PropColumns[9].IsPrimary = false;
			PropColumns[9].IsIdentity = false;
			PropColumns[9].MaxNumKey = 0;
			PropColumns[10] = new Meldanix.Data.ColumnDefinition("etnotifyfromtestop", Meldanix.Data.DataType.Integer);
			PropColumns[10].Property = "_etnotifyfromtestop";
			PropColumns[10].IsPrimary = false;
			PropColumns[10].IsIdentity = false;
			PropColumns[10].MaxNumKey = 0;
			PropColumns[11] = new Meldanix.Data.ColumnDefinition("etitemid", Meldanix.Data.DataType.Integer);
			PropColumns[11].Property = "_etitemid";
			PropColumns[11].IsPrimary = false;
			PropColumns[11].IsIdentity = false;
			PropColumns[11].MaxNumKey = 0;
			
			// Two indexes are built. The first covers the key alone and is marked unique. The
			// second covers etnotificationnum and then usernum, and IsUnique is not set on it.
			Meldanix.Data.IndexDefinition[] indexList = new Meldanix.Data.IndexDefinition[2];
			indexList[0] = new Meldanix.Data.IndexDefinition("entitynotifyuserprefs1", new Meldanix.Data.ColumnDefinition[] { PropColumns[0] }, Meldanix.Data.DbSpace.Default);
			indexList[0].IsUnique = true;
			indexList[1] = new Meldanix.Data.IndexDefinition("entitynotifyuserprefs2", new Meldanix.Data.ColumnDefinition[] { PropColumns[1], PropColumns[2] }, Meldanix.Data.DbSpace.Default);
			
			// Combines the table name, the twelve columns, both indexes, DbSpace.Default, the
			// mapped CLR type and a final string argument into the one definition that is cached
			// in _tableDef.
			return new TableDefinition("entitynotifyuserprefs", PropColumns, indexList, Meldanix.Data.DbSpace.Default, typeof(entitynotifyuserprefs), "dranerel");
		}
		#endregion

	    
	}
	/// <description>All data manipulation for this object is provided application code.
	/// The automatically generated class will provide the basic constructor and inform the schema subsystem
	/// about wich database columns map to the matching C# data types.
	/// </description>
	[Serializable]
	public sealed class entityquery : DataObject {
		
		/// <summary>
		/// Follows the same pattern as the class above: one static definition from initTableDef,
		/// shared by all instances and by Columns.
		/// </summary>
		[System.NonSerialized]
		static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		
		#region Object Definition columns.
		/// <summary>
		/// This is the primary key. It starts at 0, which SetMaxnumKey reads as "not yet assigned".
		/// The other fields start at 0 or at the shared default string.
		/// </summary>
		long _entityquerynum = default(long);
		
		long _entitytypenum = default(long);
		
		string _etqueryname = Common.Default.ONBASE_DEFAULT_STRING;
		
		string _etdescription = Common.Default.ONBASE_DEFAULT_STRING;
		
		long _flags = default(long);
		
		long _etvisibility = default(long);
		
		/// <summary>
		/// Stored as plain text of up to 255 characters, as declared in initTableDef. Nothing in
		/// this class loads, resolves or checks the assembly or type name.
		/// </summary>
		string _clrassemblyname = Common.Default.ONBASE_DEFAULT_STRING;
		
		string _queryclrtypename = Common.Default.ONBASE_DEFAULT_STRING;
		
		/// <summary>
		/// These three integer columns are stored independently as given. This class applies no
		/// rule relating etminschemaver to etmaxschemaver.
		/// </summary>
		long _etminschemaver = default(long);
		
		long _etmaxschemaver = default(long);
		
		long _etpatchverdelta = default(long);
		
		/// <summary>
		/// Declared with length 100 in initTableDef, shorter than the 255 used for etdescription.
		/// </summary>
		string _etuiparameters = Common.Default.ONBASE_DEFAULT_STRING;
		
		string _etdisplayname = Common.Default.ONBASE_DEFAULT_STRING;
		#endregion

		static string _tableName = default(string);

		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "generated property.")]
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		#region Property Definitions and attribute definitions
		/// <summary>
		/// Setters mirror the other class: each passes its field by ref with a literal name equal
		/// to its ColumnNames constant.
		/// </summary>
		public long entityquerynum {
			get {
				return _entityquerynum;
			}
			set {
				setFieldIfDifferent(ref _entityquerynum, value, "entityquerynum");
			}
		}
		
		public long entitytypenum {
			get {
				return _entitytypenum;
			}
			set {
				setFieldIfDifferent(ref _entitytypenum, value, "entitytypenum");
			}
		}
		
		public string etqueryname {
			get {
				return _etqueryname;
			}
			set {
				setFieldIfDifferent(ref _etqueryname, value, "etqueryname");
			}
		}
		
		public string etdescription {
			get {
				return _etdescription;
			}
			set {
				setFieldIfDifferent(ref _etdescription, value, "etdescription");
			}
		}
		
		public long flags {
			get {
				return _flags;
			}
			set {
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		
		public long etvisibility {
			get {
				return _etvisibility;
			}
			set {
				setFieldIfDifferent(ref _etvisibility, value, "etvisibility");
			}
		}
		
		public string clrassemblyname {
			get {
				return _clrassemblyname;
			}
			set {
				setFieldIfDifferent(ref _clrassemblyname, value, "clrassemblyname");
			}
		}
		
		public string queryclrtypename {
			get {
				return _queryclrtypename;
			}
			set {
				setFieldIfDifferent(ref _queryclrtypename, value, "queryclrtypename");
			}
		}
		
		public long etminschemaver {
			get {
				return _etminschemaver;
			}
			set {
				setFieldIfDifferent(ref _etminschemaver, value, "etminschemaver");
			}
		}
		
		public long etmaxschemaver {
			get {
				return _etmaxschemaver;
			}
			set {
				setFieldIfDifferent(ref _etmaxschemaver, value, "etmaxschemaver");
			}
		}
		
		public long etpatchverdelta {
			get {
				return _etpatchverdelta;
			}
			set {
				setFieldIfDifferent(ref _etpatchverdelta, value, "etpatchverdelta");
			}
		}
		
		public string etuiparameters {
			get {
				return _etuiparameters;
			}
			set {
				setFieldIfDifferent(ref _etuiparameters, value, "etuiparameters");
			}
		}
		
		public string etdisplayname {
			get {
				return _etdisplayname;
			}
			set {
				setFieldIfDifferent(ref _etdisplayname, value, "etdisplayname");
			}
		}
		#endregion
		
		#region Table, Column and Index definition properties
		/// <summary>
		/// Returns "entityquery" after the first read, which matches the table name literal in
		/// initTableDef.
		/// </summary>
		public static string TableName {
			get {
				if( _tableName == null ) {
					_tableName = typeof(entityquery).Name;
				}
				return _tableName;
			}
		}
	
		#endregion

		/// <summary>
		/// Binds all thirteen fields of this instance by ref, in the same order as Columns.All and
		/// the initTableDef array.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(
				delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref this._entityquerynum, Columns.ENTITYQUERYNUM);
				objectMapper.MapColumn(ref this._entitytypenum, Columns.ENTITYTYPENUM);
				objectMapper.MapColumn(ref this._etqueryname, Columns.ETQUERYNAME);
				objectMapper.MapColumn(ref this._etdescription, Columns.ETDESCRIPTION);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
				objectMapper.MapColumn(ref this._etvisibility, Columns.ETVISIBILITY);
				objectMapper.MapColumn(ref this._clrassemblyname, Columns.CLRASSEMBLYNAME);
				objectMapper.MapColumn(ref this._queryclrtypename, Columns.QUERYCLRTYPENAME);
				objectMapper.MapColumn(ref this._etminschemaver, Columns.ETMINSCHEMAVER);
				objectMapper.MapColumn(ref this._etmaxschemaver, Columns.ETMAXSCHEMAVER);
				objectMapper.MapColumn(ref this._etpatchverdelta, Columns.ETPATCHVERDELTA);
				objectMapper.MapColumn(ref this._etuiparameters, Columns.ETUIPARAMETERS);
				objectMapper.MapColumn(ref this._etdisplayname, Columns.ETDISPLAYNAME);
				
					});
		}

		#region Table Column definitions
		/// <summary>
		/// As in the other class, the first access to these handles forces the outer static
		/// initializer, so _tableDef is built before they are created.
		/// </summary>
		public static class Columns {
			
			
			public static readonly Meldanix.Data.IntegerColumn ENTITYQUERYNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ENTITYQUERYNUM, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ENTITYTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ENTITYTYPENUM, _tableDef);
			public static readonly Meldanix.Data.CharColumn ETQUERYNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.ETQUERYNAME, _tableDef);
			public static readonly Meldanix.Data.CharColumn ETDESCRIPTION = DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.ETDESCRIPTION, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETVISIBILITY = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ETVISIBILITY, _tableDef);
			public static readonly Meldanix.Data.CharColumn CLRASSEMBLYNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.CLRASSEMBLYNAME, _tableDef);
			public static readonly Meldanix.Data.CharColumn QUERYCLRTYPENAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.QUERYCLRTYPENAME, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETMINSCHEMAVER = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ETMINSCHEMAVER, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETMAXSCHEMAVER = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ETMAXSCHEMAVER, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETPATCHVERDELTA = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ETPATCHVERDELTA, _tableDef);
			public static readonly Meldanix.Data.CharColumn ETUIPARAMETERS = DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.ETUIPARAMETERS, _tableDef);
			public static readonly Meldanix.Data.CharColumn ETDISPLAYNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.ETDISPLAYNAME, _tableDef);
			/// <summary>
			/// Must remain after the thirteen fields it lists, because static initializers run in
			/// textual order and an earlier position would capture nulls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ENTITYQUERYNUM, ENTITYTYPENUM, ETQUERYNAME, ETDESCRIPTION, FLAGS, ETVISIBILITY, CLRASSEMBLYNAME, QUERYCLRTYPENAME, ETMINSCHEMAVER, ETMAXSCHEMAVER, ETPATCHVERDELTA, ETUIPARAMETERS, ETDISPLAYNAME });
		}
		/// <summary>
		/// The setters and initTableDef repeat these names as literals, so a renamed column needs
		/// edits here, in the property and in the definition.
		/// </summary>
		public static class ColumnNames
		{
			public const string ENTITYQUERYNUM = "entityquerynum";
			public const string ENTITYTYPENUM = "entitytypenum";
			public const string ETQUERYNAME = "etqueryname";
			public const string ETDESCRIPTION = "etdescription";
			public const string FLAGS = "flags";
			public const string ETVISIBILITY = "etvisibility";
			public const string CLRASSEMBLYNAME = "clrassemblyname";
			public const string QUERYCLRTYPENAME = "queryclrtypename";
			public const string ETMINSCHEMAVER = "etminschemaver";
			public const string ETMAXSCHEMAVER = "etmaxschemaver";
			public const string ETPATCHVERDELTA = "etpatchverdelta";
			public const string ETUIPARAMETERS = "etuiparameters";
			public const string ETDISPLAYNAME = "etdisplayname";
			}
		#endregion

		/// <summary>
		/// Generates a key from LegacyKeys.EntityQueryNum only while entityquerynum is 0. For
		/// example, a new object gets a generated value, while one loaded with 7 keeps 7.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			if (this.entityquerynum == 0) {
				entityquerynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EntityQueryNum);
			}
		}

	    /// <summary>
	    /// Always false for this type; no instance state changes it.
	    /// </summary>
	    public override bool UseNonStandardKeyGeneration
	    {
	        get { return false; }
	    }

		#region Table Definition Initializer
		[System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		[System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		internal static Meldanix.Data.TableDefinition initTableDef() { 
			// Sized for exactly thirteen columns, one per backing field. Adding a column means
			// growing this array and filling the new slot.
			Meldanix.Data.ColumnDefinition[] PropColumns = new Meldanix.Data.ColumnDefinition[13];
			PropColumns[0] = new Meldanix.Data.ColumnDefinition("entityquerynum", Meldanix.Data.DataType.Integer);
			PropColumns[0].Property = "_entityquerynum";
			PropColumns[0].IsPrimary = true;
			PropColumns[0].IsIdentity = false;
			PropColumns[0].MaxNumKey = 549;
			PropColumns[1] = new Meldanix.Data.ColumnDefinition("entitytypenum", Meldanix.Data.DataType.Integer);
			PropColumns[1].Property = "_entitytypenum";
			PropColumns[1].IsPrimary = false;
			PropColumns[1].IsIdentity = false;
			PropColumns[1].MaxNumKey = 0;
			// etqueryname is the only text column with length 200. The description and CLR name
			// columns use 255, and the UI parameters and display name use 100.
			PropColumns[2] = new Meldanix.Data.ColumnDefinition("etqueryname", Meldanix.Data.DataType.Char, 200);
			PropColumns[2].Property = "_etqueryname";
			PropColumns[2].IsPrimary = false;
			PropColumns[2].IsIdentity = false;
			PropColumns[2].MaxNumKey = 0;
			PropColumns[3] = new Meldanix.Data.ColumnDefinition("etdescription", Meldanix.Data.DataType.Char, 255);
			PropColumns[3].Property = "_etdescription";
			PropColumns[3].IsPrimary = false;
			PropColumns[3].IsIdentity = false;
			PropColumns[3].MaxNumKey = 0;
			PropColumns[4] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
			PropColumns[4].Property = "_flags";
			PropColumns[4].IsPrimary = false;
			PropColumns[4].IsIdentity = false;
			PropColumns[4].MaxNumKey = 0;
			PropColumns[5] = new Meldanix.Data.ColumnDefinition("etvisibility", Meldanix.Data.DataType.Integer);
			PropColumns[5].Property = "_etvisibility";
			PropColumns[5].IsPrimary = false;
			PropColumns[5].IsIdentity = false;
			PropColumns[5].MaxNumKey = 0;
			PropColumns[6] = new Meldanix.Data.ColumnDefinition("clrassemblyname", Meldanix.Data.DataType.Char, 255);
			PropColumns[6].Property = "_clrassemblyname";
			PropColumns[6].IsPrimary = false;
			PropColumns[6].IsIdentity = false;
			PropColumns[6].MaxNumKey = 0;
			PropColumns[7] = new Meldanix.Data.ColumnDefinition("queryclrtypename", Meldanix.Data.DataType.Char, 255);
			PropColumns[7].Property = "_queryclrtypename";
			PropColumns[7].IsPrimary = false;
			PropColumns[7].IsIdentity = false;
			PropColumns[7].MaxNumKey = 0;
			PropColumns[8] = new Meldanix.Data.ColumnDefinition("etminschemaver", Meldanix.Data.DataType.Integer);
			PropColumns[8].Property = "_etminschemaver";
			PropColumns[8].IsPrimary = false;
			PropColumns[8].IsIdentity = false;
			PropColumns[8].MaxNumKey = 0;
			PropColumns[9] = new Meldanix.Data.ColumnDefinition("etmaxschemaver", Meldanix.Data.DataType.Integer);
			PropColumns[9].Property = "_etmaxschemaver";
			PropColumns[9].IsPrimary = false;
			PropColumns[9].IsIdentity = false;
			PropColumns[9].MaxNumKey = 0;
			PropColumns[10] = new Meldanix.Data.ColumnDefinition("etpatchverdelta", Meldanix.Data.DataType.Integer);
			PropColumns[10].Property = "_etpatchverdelta";
			PropColumns[10].IsPrimary = false;
			PropColumns[10].IsIdentity = false;
			PropColumns[10].MaxNumKey = 0;
			PropColumns[11] = new Meldanix.Data.ColumnDefinition("etuiparameters", Meldanix.Data.DataType.Char, 100);
			PropColumns[11].Property = "_etuiparameters";
			PropColumns[11].IsPrimary = false;
			PropColumns[11].IsIdentity = false;
			PropColumns[11].MaxNumKey = 0;
			PropColumns[12] = new Meldanix.Data.ColumnDefinition("etdisplayname", Meldanix.Data.DataType.Char, 100);
			PropColumns[12].Property = "_etdisplayname";
			PropColumns[12].IsPrimary = false;
			PropColumns[12].IsIdentity = false;
			PropColumns[12].MaxNumKey = 0;
			
			// Only one index is defined: a unique index on the key. entitytypenum gets no index in
			// this definition.
			Meldanix.Data.IndexDefinition[] indexList = new Meldanix.Data.IndexDefinition[1];
			// Both the index and the table are placed in DbSpace.Configuration, whereas
			// entitynotifyuserprefs uses DbSpace.Default for both.
			indexList[0] = new Meldanix.Data.IndexDefinition("entityquery1", new Meldanix.Data.ColumnDefinition[] { PropColumns[0] }, Meldanix.Data.DbSpace.Configuration);
			indexList[0].IsUnique = true;
			
			// Bundles the name, the thirteen columns, the single index, the storage space, the
			// mapped CLR type and a final string argument into the definition cached in _tableDef.
			return new TableDefinition("entityquery", PropColumns, indexList, Meldanix.Data.DbSpace.Configuration, typeof(entityquery), "dranerel");
		}
		#endregion

	}
}
