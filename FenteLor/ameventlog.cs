/*
 * Maps one row of the ameventlog table onto a DataObject. Nine private fields hold the column
 * values, and every property setter passes its field by reference, with the property's name, to
 * setFieldIfDifferent instead of assigning it directly. initTableDef builds a static
 * TableDefinition once, when the type initializes; GetTableDefinition returns it, and the nested
 * Columns objects are created against it. InitializeColumns binds each field to its column object.
 * SetMaxnumKey fills the primary key from KeyGenerator only while that key is still 0.
 */
using Meldanix.Data;
using System;
using System.Xml.Serialization;

namespace FenteLor {
	/// <summary>
	/// [Serializable] lets the instance fields below take part in runtime serialization; static
	/// members such as _tableDef and _tableName never do, because static fields are not serialized.
	/// </summary>
	[Serializable()]
	public sealed class ameventlog : DataObject {

		#region Fields
		/// <summary>
		/// Primary key value; 0 means not yet assigned, which is the condition SetMaxnumKey tests
		/// before asking KeyGenerator for a key.
		/// </summary>
		private long _ameventnum;
		private long _entitytypenum;
		private long _etitemid;
		/// <summary>
		/// Starts from the shared default date rather than default(DateTime), so an unset event
		/// date holds the same placeholder as every other field initialized from Common.Default.
		/// </summary>
		private DateTime _eteventdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _eteventtype;
		private long _etsubtype;
		private long _etapptype;
		/// <summary>
		/// String columns start at the shared default string instead of null; the long columns
		/// above keep the language default of 0.
		/// </summary>
		private string _username = Common.Default.ONBASE_DEFAULT_STRING;
		private string _etdescription = Common.Default.ONBASE_DEFAULT_STRING;
		#endregion

		#region Auto Fields
		/// <summary>
		/// See ONBASE_AMEVENTLOG::AMEVENTNUM
		/// </summary>
		public long ameventnum {
			get { return _ameventnum; }
			// Every setter in this region has this form; the name text passed here matches the
			// property name, and renaming the property does not change it.
			set { setFieldIfDifferent(ref this._ameventnum, value, "ameventnum"); }
		}
		
		/// <summary>
		/// See ONBASE_AMEVENTLOG::ENTITYTYPENUM
		/// </summary>
		public long entitytypenum {
			get { return _entitytypenum; }
			set { setFieldIfDifferent(ref this._entitytypenum, value, "entitytypenum"); }
		}
		
		/// <summary>
		/// See ONBASE_AMEVENTLOG::ETITEMID
		/// </summary>
		public long etitemid {
			get { return _etitemid; }
			set { setFieldIfDifferent(ref this._etitemid, value, "etitemid"); }
		}
		
		/// <summary>
		/// See ONBASE_AMEVENTLOG::ETEVENTDATE
		/// </summary>
		public DateTime eteventdate {
			get { return _eteventdate; }
			set { setFieldIfDifferent(ref this._eteventdate, value, "eteventdate"); }
		}
		
		/// <summary>
		/// See ONBASE_AMEVENTLOG::ETEVENTTYPE
		/// </summary>
		public long eteventtype {
			get { return _eteventtype; }
			set { setFieldIfDifferent(ref this._eteventtype, value, "eteventtype"); }
		}
		
		/// <summary>
		/// See ONBASE_AMEVENTLOG::ETSUBTYPE
		/// </summary>
		public long etsubtype {
			get { return _etsubtype; }
			set { setFieldIfDifferent(ref this._etsubtype, value, "etsubtype"); }
		}
		
		/// <summary>
		/// See ONBASE_AMEVENTLOG::ETAPPTYPE
		/// </summary>
		public long etapptype {
			get { return _etapptype; }
			set { setFieldIfDifferent(ref this._etapptype, value, "etapptype"); }
		}
		
		/// <summary>
		/// See ONBASE_AMEVENTLOG::USERNAME
		/// </summary>
		public string username {
			get { return _username; }
			set { setFieldIfDifferent(ref this._username, value, "username"); }
		}
		
		/// <summary>
		/// See ONBASE_AMEVENTLOG::ETDESCRIPTION
		/// </summary>
		public string etdescription {
			get { return _etdescription; }
			set { setFieldIfDifferent(ref this._etdescription, value, "etdescription"); }
		}
		
		#endregion

		#region Overrides
		/// <summary>
		/// Cache for TableName, filled on its first read.
		/// </summary>
		private static string _tableName;
		public static string TableName {
			get {
				if (_tableName == null) {
					// Derived from the class name, giving "ameventlog"; this equals the literal
					// passed to TableDefinition in initTableDef only because both are spelled the
					// same, so renaming the class would change TableName but not the definition.
					_tableName = typeof(ameventlog).Name;
				}
				return _tableName;
			}
		}

		/// <summary>Returns the table definition for AMEVENTLOG.</summary>
		protected internal override TableDefinition GetTableDefinition() {
			// Every instance returns the same static definition, built once in the type
			// initializer.
			return _tableDef;
		}

		/// <summary>
		/// Initializes the given builder to define a row uniquely identified by the ameventnum column.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// The delegate captures this instance, and passing each field by ref lets the mapper
			// read or assign the field itself rather than a copy.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				// Mappings follow the order of the fields, Columns.All and initTableDef; a new
				// column needs a field, a property, a mapping, a Columns entry, a ColumnNames
				// constant and a ColumnDefinition.
				objectMapper.MapColumn(ref _ameventnum, Columns.AMEVENTNUM);
				objectMapper.MapColumn(ref _entitytypenum, Columns.ENTITYTYPENUM);
				objectMapper.MapColumn(ref _etitemid, Columns.ETITEMID);
				objectMapper.MapColumn(ref _eteventdate, Columns.ETEVENTDATE);
				objectMapper.MapColumn(ref _eteventtype, Columns.ETEVENTTYPE);
				objectMapper.MapColumn(ref _etsubtype, Columns.ETSUBTYPE);
				objectMapper.MapColumn(ref _etapptype, Columns.ETAPPTYPE);
				objectMapper.MapColumn(ref _username, Columns.USERNAME);
				objectMapper.MapColumn(ref _etdescription, Columns.ETDESCRIPTION);
			});
		}

		///<summary>Sets the primary key property to the legacy max key. Does nothing if the primary key already has a value.</summary>
		public override void SetMaxnumKey(string dataSourceName) {
			// Zero is the only value treated as unset: a fresh object with ameventnum 0 gets a
			// generated key for dataSourceName, while one already holding 55, or any negative
			// number, keeps that value.
			if (ameventnum == 0) {
				// The key is requested under LegacyKeys.AMEventNum and assigned through the
				// property setter, not straight to the field.
				ameventnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMEventNum);
			}
		}

		/// <summary>no support for enclosing ComputePartition</summary>
		public override bool UseNonStandardKeyGeneration {
			// Constant for the type; no instance state affects it.
			get { return false; }
		}
		#endregion

		#region Class Columns
		/// <summary/>
		public static class Columns {
			/// <summary/>
			public static readonly IntegerColumn AMEVENTNUM = DatabaseColumn.Create<IntegerColumn>("ameventnum", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn ENTITYTYPENUM = DatabaseColumn.Create<IntegerColumn>("entitytypenum", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn ETITEMID = DatabaseColumn.Create<IntegerColumn>("etitemid", _tableDef);
			/// <summary/>
			public static readonly DateTimeColumn ETEVENTDATE = DatabaseColumn.Create<DateTimeColumn>("eteventdate", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn ETEVENTTYPE = DatabaseColumn.Create<IntegerColumn>("eteventtype", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn ETSUBTYPE = DatabaseColumn.Create<IntegerColumn>("etsubtype", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn ETAPPTYPE = DatabaseColumn.Create<IntegerColumn>("etapptype", _tableDef);
			/// <summary/>
			public static readonly CharColumn USERNAME = DatabaseColumn.Create<CharColumn>("username", _tableDef);
			/// <summary/>
			public static readonly CharColumn ETDESCRIPTION = DatabaseColumn.Create<CharColumn>("etdescription", _tableDef);

			/// <summary>A collection of all columns applicable to this class</summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AMEVENTNUM, ENTITYTYPENUM, ETITEMID, ETEVENTDATE, ETEVENTTYPE, ETSUBTYPE, ETAPPTYPE, USERNAME, ETDESCRIPTION });
		}
		#endregion
		#region Column Names
		/// <summary/>
		public static class ColumnNames {
			/// <summary/>
			public const string AMEVENTNUM = "ameventnum";
			/// <summary/>
			public const string ENTITYTYPENUM = "entitytypenum";
			/// <summary/>
			public const string ETITEMID = "etitemid";
			/// <summary/>
			public const string ETEVENTDATE = "eteventdate";
			/// <summary/>
			public const string ETEVENTTYPE = "eteventtype";
			/// <summary/>
			public const string ETSUBTYPE = "etsubtype";
			/// <summary/>
			public const string ETAPPTYPE = "etapptype";
			/// <summary/>
			public const string USERNAME = "username";
			/// <summary/>
			public const string ETDESCRIPTION = "etdescription";
		}
		#endregion

		#region Class Initialization
		/// <summary>
		/// Static initializers run before any static member is used, so _tableDef is set before
		/// GetTableDefinition or the nested Columns fields, which pass it to DatabaseColumn.Create,
		/// can read it.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>Constructor.</summary>
		public ameventlog() {
		}
		
		/// <summary>
		/// Builds the column definitions first, then the indexes over them, then the table; indexes
		/// take the ColumnDefinition objects themselves, so each column must exist before any index
		/// that lists it.
		/// </summary>
		internal static TableDefinition initTableDef() {
			ColumnDefinition pAMEVENTNUM = new ColumnDefinition("ameventnum", DataType.INTEGER);
			// Property names the backing field as text; renaming the field does not update this
			// string.
			pAMEVENTNUM.Property = "_ameventnum";
			// Only this column is primary, and it alone carries a nonzero MaxNumKey; every other
			// column sets 0.
			pAMEVENTNUM.IsPrimary = true;
			pAMEVENTNUM.IsIdentity = false;
			pAMEVENTNUM.MaxNumKey = 723;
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
			ColumnDefinition pETEVENTTYPE = new ColumnDefinition("eteventtype", DataType.INTEGER);
			pETEVENTTYPE.Property = "_eteventtype";
			pETEVENTTYPE.IsPrimary = false;
			pETEVENTTYPE.IsIdentity = false;
			pETEVENTTYPE.MaxNumKey = 0;
			ColumnDefinition pETSUBTYPE = new ColumnDefinition("etsubtype", DataType.INTEGER);
			pETSUBTYPE.Property = "_etsubtype";
			pETSUBTYPE.IsPrimary = false;
			pETSUBTYPE.IsIdentity = false;
			pETSUBTYPE.MaxNumKey = 0;
			ColumnDefinition pETAPPTYPE = new ColumnDefinition("etapptype", DataType.INTEGER);
			pETAPPTYPE.Property = "_etapptype";
			pETAPPTYPE.IsPrimary = false;
			pETAPPTYPE.IsIdentity = false;
			pETAPPTYPE.MaxNumKey = 0;
			// Text columns take a width as a third argument, 75 here and 255 for etdescription;
			// integer and date columns take none.
			ColumnDefinition pUSERNAME = new ColumnDefinition("username", DataType.CHAR, 75);
			pUSERNAME.Property = "_username";
			pUSERNAME.IsPrimary = false;
			pUSERNAME.IsIdentity = false;
			pUSERNAME.MaxNumKey = 0;
			ColumnDefinition pETDESCRIPTION = new ColumnDefinition("etdescription", DataType.CHAR, 255);
			pETDESCRIPTION.Property = "_etdescription";
			pETDESCRIPTION.IsPrimary = false;
			pETDESCRIPTION.IsIdentity = false;
			pETDESCRIPTION.MaxNumKey = 0;
			// Index 1 covers the primary key and is the only index that sets IsUnique; like the
			// table, it goes on DbSpace.AuditingIndex.
			IndexDefinition i1 = new IndexDefinition("ameventlog1", new ColumnDefinition[] { pAMEVENTNUM }, DbSpace.AuditingIndex);
			i1.IsUnique = true;
			// Index 2 covers the event date alone.
			IndexDefinition i2 = new IndexDefinition("ameventlog2", new ColumnDefinition[] { pETEVENTDATE }, DbSpace.AuditingIndex);
			// Index 3 lists entitytypenum before etitemid, so it serves lookups by type alone or
			// by type plus item, but not by item alone.
			IndexDefinition i3 = new IndexDefinition("ameventlog3", new ColumnDefinition[] { pENTITYTYPENUM, pETITEMID }, DbSpace.AuditingIndex);
			// The column array lists the same nine columns, in the same order, as Columns.All.
			return new TableDefinition("ameventlog", new ColumnDefinition[] {
				pAMEVENTNUM, pENTITYTYPENUM, pETITEMID, pETEVENTDATE, pETEVENTTYPE, 
				pETSUBTYPE, pETAPPTYPE, pUSERNAME, pETDESCRIPTION, }, 
				 new IndexDefinition[] { 
					 i1, i2, i3, }, 
				 DbSpace.AuditingIndex, typeof(ameventlog), "dranerel");
		}
		#endregion
	}
}
