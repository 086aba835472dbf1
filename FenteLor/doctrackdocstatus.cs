/*
 * Maps one row of the doctrackdocstatus table: a folder and item type pair, a document status,
 * four dates and a set of long-valued period, override and flag settings. When the type is first
 * used, the static initializer runs initTableDef once, and the nested Columns class then builds
 * typed column objects against that shared definition. InitializeColumns installs a map action
 * that moves row values straight into the backing fields, while the public setters go through
 * setFieldIfDifferent and so are tracked as changes. No column is primary, identity or
 * counter-generated, so key values come from whoever fills the object, and the unique index on
 * folder and item type keeps rows distinct.
 */
namespace FenteLor
{
	/// <summary>
	/// Serialization carries the nineteen instance backing fields; the static definition, cached
	/// table name and column objects belong to the type, not to an instance.
	/// </summary>
	[global::System.Serializable]
	public sealed class doctrackdocstatus : global::Meldanix.Data.DataObject
	{
		/// <summary>
		/// The table definition is excluded from serialization and is rebuilt once per type by the
		/// static initializer, so every instance shares one definition.
		/// </summary>
		[global::System.NonSerialized]
		static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Together with itemtypenum this forms the pair that the unique index doctrackdocstatus1
		/// allows only once, and it is the leading column of both indexes.
		/// </summary>
		private long _foldernum;
		public long foldernum {
			get { return _foldernum; }
			// The setter records a change only when the value differs, so assigning the same value
			// does not mark the object dirty.
			set { setFieldIfDifferent(ref _foldernum, value, "foldernum"); }
		}
		/// <summary>
		/// Second half of the unique folder and item type pair; setting it to a value already used
		/// with the same foldernum makes the row a duplicate for that index.
		/// </summary>
		private long _itemtypenum;
		public long itemtypenum {
			get { return _itemtypenum; }
			set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
		}
		/// <summary>
		/// Like every non-date field here, this is a plain long with no range check, so any long
		/// value is accepted and stored.
		/// </summary>
		private long _itemnum;
		public long itemnum {
			get { return _itemnum; }
			set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
		}
		private long _institution;
		public long institution {
			get { return _institution; }
			set { setFieldIfDifferent(ref _institution, value, "institution"); }
		}
		private long _parentfoldertypenum;
		public long parentfoldertypenum {
			get { return _parentfoldertypenum; }
			set { setFieldIfDifferent(ref _parentfoldertypenum, value, "parentfoldertypenum"); }
		}
		/// <summary>
		/// Second column of the non-unique index doctrackdocstatus2, paired there with foldernum.
		/// </summary>
		private long _documentstatus;
		public long documentstatus {
			get { return _documentstatus; }
			set { setFieldIfDifferent(ref _documentstatus, value, "documentstatus"); }
		}
		/// <summary>
		/// Date fields start at the shared default date rather than DateTime.MinValue, so an unset
		/// date matches what the rest of the system treats as empty.
		/// </summary>
		private global::System.DateTime _docduedate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public global::System.DateTime docduedate {
			get { return _docduedate; }
			set { setFieldIfDifferent(ref _docduedate, value, "docduedate"); }
		}
		/// <summary>
		/// Stored as a long rather than a bool; the code places no limit on it, so values other
		/// than 0 and 1 pass through unchanged.
		/// </summary>
		private long _docduedateoverride;
		public long docduedateoverride {
			get { return _docduedateoverride; }
			set { setFieldIfDifferent(ref _docduedateoverride, value, "docduedateoverride"); }
		}
		private global::System.DateTime _docwarningdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public global::System.DateTime docwarningdate {
			get { return _docwarningdate; }
			set { setFieldIfDifferent(ref _docwarningdate, value, "docwarningdate"); }
		}
		private global::System.DateTime _docexpiredate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public global::System.DateTime docexpiredate {
			get { return _docexpiredate; }
			set { setFieldIfDifferent(ref _docexpiredate, value, "docexpiredate"); }
		}
		private long _docexpiredateoverride;
		public long docexpiredateoverride {
			get { return _docexpiredateoverride; }
			set { setFieldIfDifferent(ref _docexpiredateoverride, value, "docexpiredateoverride"); }
		}
		private long _optionaltracking;
		public long optionaltracking {
			get { return _optionaltracking; }
			set { setFieldIfDifferent(ref _optionaltracking, value, "optionaltracking"); }
		}
		private long _flags;
		public long flags {
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		private long _dueperiod;
		public long dueperiod {
			get { return _dueperiod; }
			set { setFieldIfDifferent(ref _dueperiod, value, "dueperiod"); }
		}
		private long _expirationperiod;
		public long expirationperiod {
			get { return _expirationperiod; }
			set { setFieldIfDifferent(ref _expirationperiod, value, "expirationperiod"); }
		}
		private long _warningperiod;
		public long warningperiod {
			get { return _warningperiod; }
			set { setFieldIfDifferent(ref _warningperiod, value, "warningperiod"); }
		}
		private long _expirationcycle;
		public long expirationcycle {
			get { return _expirationcycle; }
			set { setFieldIfDifferent(ref _expirationcycle, value, "expirationcycle"); }
		}
		/// <summary>
		/// This is a separate column from docexpiredate (cols[17] versus cols[9]); each has its own
		/// field, column object and map entry.
		/// </summary>
		private global::System.DateTime _expiredate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public global::System.DateTime expiredate {
			get { return _expiredate; }
			set { setFieldIfDifferent(ref _expiredate, value, "expiredate"); }
		}
		private long _expirationtype;
		public long expirationtype {
			get { return _expirationtype; }
			set { setFieldIfDifferent(ref _expirationtype, value, "expirationtype"); }
		}
		/// <summary>
		/// Returns the one static definition, so every instance, including one rebuilt by
		/// deserialization, reports the same columns and indexes.
		/// </summary>
		protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Shared by all instances and written without a lock; a race can only store the same
		/// string twice.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Yields "doctrackdocstatus", which matches the name passed to TableDefinition at the end
		/// of initTableDef; renaming the class would make the two differ.
		/// </summary>
		public static string TableName
		{
			get
			{
				// The name is computed lazily from the class name and cached. It equals the table
				// name only because the class is named after the table.
				if (_tableName == null)
					_tableName = typeof(doctrackdocstatus).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// A nested static class gets its own static initialization on first access, and reading
		/// _tableDef there forces the outer class to initialize first if it has not already.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// These fields are static readonly and read _tableDef, which is declared earlier in
			/// the outer class, so the table definition already exists when the columns are
			/// created.
			/// </summary>
			public static readonly global::Meldanix.Data.IntegerColumn FOLDERNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("foldernum", _tableDef);
			/// <summary>
			/// The name string in each Create call must match the name given to the matching
			/// ColumnDefinition in initTableDef and the constant in ColumnNames; the three are kept
			/// in step by hand.
			/// </summary>
			public static readonly global::Meldanix.Data.IntegerColumn ITEMTYPENUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn ITEMNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn INSTITUTION = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("institution", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn PARENTFOLDERTYPENUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("parentfoldertypenum", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn DOCUMENTSTATUS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("documentstatus", _tableDef);
			/// <summary>
			/// The four DateTimeColumn entries (DOCDUEDATE, DOCWARNINGDATE, DOCEXPIREDATE,
			/// EXPIREDATE) line up with the DataType.DateTime definitions at cols[6], cols[8],
			/// cols[9] and cols[17]; the rest are IntegerColumn for long fields.
			/// </summary>
			public static readonly global::Meldanix.Data.DateTimeColumn DOCDUEDATE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>("docduedate", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn DOCDUEDATEOVERRIDE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("docduedateoverride", _tableDef);
			public static readonly global::Meldanix.Data.DateTimeColumn DOCWARNINGDATE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>("docwarningdate", _tableDef);
			public static readonly global::Meldanix.Data.DateTimeColumn DOCEXPIREDATE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>("docexpiredate", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn DOCEXPIREDATEOVERRIDE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("docexpiredateoverride", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn OPTIONALTRACKING = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("optionaltracking", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn FLAGS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn DUEPERIOD = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("dueperiod", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn EXPIRATIONPERIOD = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("expirationperiod", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn WARNINGPERIOD = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("warningperiod", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn EXPIRATIONCYCLE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("expirationcycle", _tableDef);
			public static readonly global::Meldanix.Data.DateTimeColumn EXPIREDATE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>("expiredate", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn EXPIRATIONTYPE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("expirationtype", _tableDef);
			/// <summary>
			/// The All list follows the same order as the column definitions and the map action; a
			/// column added elsewhere must be added here too, or queries using All will leave it
			/// out.
			/// </summary>
			public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create((global::System.Collections.Generic.IEnumerable<global::Meldanix.Data.DatabaseColumn>)new global::Meldanix.Data.DatabaseColumn[]{FOLDERNUM, ITEMTYPENUM, ITEMNUM, INSTITUTION, PARENTFOLDERTYPENUM, DOCUMENTSTATUS, DOCDUEDATE, DOCDUEDATEOVERRIDE, DOCWARNINGDATE, DOCEXPIREDATE, DOCEXPIREDATEOVERRIDE, OPTIONALTRACKING, FLAGS, DUEPERIOD, EXPIRATIONPERIOD, WARNINGPERIOD, EXPIRATIONCYCLE, EXPIREDATE, EXPIRATIONTYPE});
		}
		
		/// <summary>
		/// These are const, so the compiler copies the strings into any code that uses them;
		/// changing a value takes effect elsewhere only after that code is recompiled.
		/// </summary>
		public static class ColumnNames
		{
			public const string FOLDERNUM = "foldernum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string ITEMNUM = "itemnum";
			public const string INSTITUTION = "institution";
			public const string PARENTFOLDERTYPENUM = "parentfoldertypenum";
			public const string DOCUMENTSTATUS = "documentstatus";
			public const string DOCDUEDATE = "docduedate";
			public const string DOCDUEDATEOVERRIDE = "docduedateoverride";
			public const string DOCWARNINGDATE = "docwarningdate";
			public const string DOCEXPIREDATE = "docexpiredate";
			public const string DOCEXPIREDATEOVERRIDE = "docexpiredateoverride";
			public const string OPTIONALTRACKING = "optionaltracking";
			public const string FLAGS = "flags";
			public const string DUEPERIOD = "dueperiod";
			public const string EXPIRATIONPERIOD = "expirationperiod";
			public const string WARNINGPERIOD = "warningperiod";
			public const string EXPIRATIONCYCLE = "expirationcycle";
			public const string EXPIREDATE = "expiredate";
			public const string EXPIRATIONTYPE = "expirationtype";
		}
		
		/// <summary>
		/// Only installs the delegate; the mapping inside runs later, each time the mapper invokes
		/// it for this object.
		/// </summary>
		protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// The map action binds each backing field by reference, so loading a row writes the
			// fields directly and skips setFieldIfDifferent and its change tracking.
			builder.SetMapAction(delegate(global::Meldanix.Data.IDataObjectMapper objectMapper)
			{
				// The calls follow cols[0] through cols[18] in order, and each ref must be the
				// field named by that column's Property string, for example _documentstatus for
				// cols[5].
				objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM); 
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM); 
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM); 
				objectMapper.MapColumn(ref _institution, Columns.INSTITUTION); 
				objectMapper.MapColumn(ref _parentfoldertypenum, Columns.PARENTFOLDERTYPENUM); 
				objectMapper.MapColumn(ref _documentstatus, Columns.DOCUMENTSTATUS); 
				// A loaded row overwrites the default date the field initializer set, so the
				// default only survives on objects that are never filled from a row.
				objectMapper.MapColumn(ref _docduedate, Columns.DOCDUEDATE); 
				objectMapper.MapColumn(ref _docduedateoverride, Columns.DOCDUEDATEOVERRIDE); 
				objectMapper.MapColumn(ref _docwarningdate, Columns.DOCWARNINGDATE); 
				objectMapper.MapColumn(ref _docexpiredate, Columns.DOCEXPIREDATE); 
				objectMapper.MapColumn(ref _docexpiredateoverride, Columns.DOCEXPIREDATEOVERRIDE); 
				objectMapper.MapColumn(ref _optionaltracking, Columns.OPTIONALTRACKING); 
				objectMapper.MapColumn(ref _flags, Columns.FLAGS); 
				objectMapper.MapColumn(ref _dueperiod, Columns.DUEPERIOD); 
				objectMapper.MapColumn(ref _expirationperiod, Columns.EXPIRATIONPERIOD); 
				objectMapper.MapColumn(ref _warningperiod, Columns.WARNINGPERIOD); 
				objectMapper.MapColumn(ref _expirationcycle, Columns.EXPIRATIONCYCLE); 
				objectMapper.MapColumn(ref _expiredate, Columns.EXPIREDATE); 
				// The last of nineteen calls; a new column needs its own line here as well as
				// entries in initTableDef, Columns, All and ColumnNames.
				objectMapper.MapColumn(ref _expirationtype, Columns.EXPIRATIONTYPE);
			});
		}
		
		/// <summary>
		/// This method is empty because keys are not drawn from a max-number counter; every
		/// MaxNumKey below is 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		
		/// <summary>
		/// A constant false; since no column is identity or counter-based, every column value,
		/// including the folder and item type pair, stays at its initial value unless the caller
		/// sets it.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; }}
		
		/// <summary>
		/// Runs once, from the static field initializer, and builds nineteen column definitions
		/// plus two index definitions that reference some of them by array position.
		/// </summary>
		internal static global::Meldanix.Data.TableDefinition initTableDef()
		{
			// The array size must match the number of columns defined below. Each index used here
			// has to line up with the cols[n] references in the index definitions that follow.
			global::Meldanix.Data.ColumnDefinition[] cols = new global::Meldanix.Data.ColumnDefinition[19];
			// Each column gets the same four settings: a database name and type, the backing field
			// name, and the primary, identity and counter flags; DataType.Integer is used for all
			// the long fields.
			cols[0] = new global::Meldanix.Data.ColumnDefinition("foldernum", global::Meldanix.Data.DataType.Integer);
			// Property holds the backing field name, not the public property name, so renaming a
			// field means updating this string as well.
			cols[0].Property = "_foldernum";
			// No column is marked primary or identity, so the unique index is the only thing that
			// keeps rows distinct.
			cols[0].IsPrimary = false;
			// With identity off, the database does not assign this value, so it is written as the
			// object holds it.
			cols[0].IsIdentity = false;
			// A MaxNumKey of 0 on every column is what leaves SetMaxnumKey with nothing to do.
			cols[0].MaxNumKey = 0;
			cols[1] = new global::Meldanix.Data.ColumnDefinition("itemtypenum", global::Meldanix.Data.DataType.Integer);
			cols[1].Property = "_itemtypenum";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new global::Meldanix.Data.ColumnDefinition("itemnum", global::Meldanix.Data.DataType.Integer);
			cols[2].Property = "_itemnum";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3] = new global::Meldanix.Data.ColumnDefinition("institution", global::Meldanix.Data.DataType.Integer);
			cols[3].Property = "_institution";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			cols[4] = new global::Meldanix.Data.ColumnDefinition("parentfoldertypenum", global::Meldanix.Data.DataType.Integer);
			cols[4].Property = "_parentfoldertypenum";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			cols[5] = new global::Meldanix.Data.ColumnDefinition("documentstatus", global::Meldanix.Data.DataType.Integer);
			cols[5].Property = "_documentstatus";
			cols[5].IsPrimary = false;
			cols[5].IsIdentity = false;
			cols[5].MaxNumKey = 0;
			// The first DateTime column; its type must agree with the DateTime backing field and
			// the DateTimeColumn created in Columns, or the map action would pair mismatched
			// types.
			cols[6] = new global::Meldanix.Data.ColumnDefinition("docduedate", global::Meldanix.Data.DataType.DateTime);
			cols[6].Property = "_docduedate";
			cols[6].IsPrimary = false;
			cols[6].IsIdentity = false;
			cols[6].MaxNumKey = 0;
			cols[7] = new global::Meldanix.Data.ColumnDefinition("docduedateoverride", global::Meldanix.Data.DataType.Integer);
			cols[7].Property = "_docduedateoverride";
			cols[7].IsPrimary = false;
			cols[7].IsIdentity = false;
			cols[7].MaxNumKey = 0;
			cols[8] = new global::Meldanix.Data.ColumnDefinition("docwarningdate", global::Meldanix.Data.DataType.DateTime);
			cols[8].Property = "_docwarningdate";
			cols[8].IsPrimary = false;
			cols[8].IsIdentity = false;
			cols[8].MaxNumKey = 0;
			cols[9] = new global::Meldanix.Data.ColumnDefinition("docexpiredate", global::Meldanix.Data.DataType.DateTime);
			cols[9].Property = "_docexpiredate";
			cols[9].IsPrimary = false;
			cols[9].IsIdentity = false;
			cols[9].MaxNumKey = 0;
			cols[10] = new global::Meldanix.Data.ColumnDefinition("docexpiredateoverride", global::Meldanix.Data.DataType.Integer);
			cols[10].Property = "_docexpiredateoverride";
			cols[10].IsPrimary = false;
			cols[10].IsIdentity = false;
			cols[10].MaxNumKey = 0;
			cols[11] = new global::Meldanix.Data.ColumnDefinition("optionaltracking", global::Meldanix.Data.DataType.Integer);
			cols[11].Property = "_optionaltracking";
			cols[11].IsPrimary = false;
			cols[11].IsIdentity = false;
			cols[11].MaxNumKey = 0;
			cols[12] = new global::Meldanix.Data.ColumnDefinition("flags", global::Meldanix.Data.DataType.Integer);
			cols[12].Property = "_flags";
			cols[12].IsPrimary = false;
			cols[12].IsIdentity = false;
			cols[12].MaxNumKey = 0;
			cols[13] = new global::Meldanix.Data.ColumnDefinition("dueperiod", global::Meldanix.Data.DataType.Integer);
			cols[13].Property = "_dueperiod";
			cols[13].IsPrimary = false;
			cols[13].IsIdentity = false;
			cols[13].MaxNumKey = 0;
			cols[14] = new global::Meldanix.Data.ColumnDefinition("expirationperiod", global::Meldanix.Data.DataType.Integer);
			cols[14].Property = "_expirationperiod";
			cols[14].IsPrimary = false;
			cols[14].IsIdentity = false;
			cols[14].MaxNumKey = 0;
			cols[15] = new global::Meldanix.Data.ColumnDefinition("warningperiod", global::Meldanix.Data.DataType.Integer);
			cols[15].Property = "_warningperiod";
			cols[15].IsPrimary = false;
			cols[15].IsIdentity = false;
			cols[15].MaxNumKey = 0;
			cols[16] = new global::Meldanix.Data.ColumnDefinition("expirationcycle", global::Meldanix.Data.DataType.Integer);
			cols[16].Property = "_expirationcycle";
			cols[16].IsPrimary = false;
			cols[16].IsIdentity = false;
			cols[16].MaxNumKey = 0;
			cols[17] = new global::Meldanix.Data.ColumnDefinition("expiredate", global::Meldanix.Data.DataType.DateTime);
			cols[17].Property = "_expiredate";
			cols[17].IsPrimary = false;
			cols[17].IsIdentity = false;
			cols[17].MaxNumKey = 0;
			cols[18] = new global::Meldanix.Data.ColumnDefinition("expirationtype", global::Meldanix.Data.DataType.Integer);
			cols[18].Property = "_expirationtype";
			cols[18].IsPrimary = false;
			cols[18].IsIdentity = false;
			cols[18].MaxNumKey = 0;
			// Two entries: index 0 guards uniqueness and index 1 serves lookups; the array length
			// must equal the number of entries assigned.
			global::Meldanix.Data.IndexDefinition[] inds = new global::Meldanix.Data.IndexDefinition[2];
			// This index is unique on folder and item type together, so one row per folder and
			// item type pair is allowed. Inserting a duplicate pair is rejected by the database.
			inds[0] = new global::Meldanix.Data.IndexDefinition("doctrackdocstatus1", new global::Meldanix.Data.ColumnDefinition[]{cols[0], cols[1]}, global::Meldanix.Data.DbSpace.Table);
			// Set after construction; inds[1] gets no such assignment and keeps the constructor's
			// default.
			inds[0].IsUnique = true;
			// This index is not unique. It pairs folder with document status (cols[5]) for lookups
			// by status inside a folder.
			inds[1] = new global::Meldanix.Data.IndexDefinition("doctrackdocstatus2", new global::Meldanix.Data.ColumnDefinition[]{cols[0], cols[5]}, global::Meldanix.Data.DbSpace.Table);
			// The table and its indexes are placed in the table space, under the "dranerel" owner.
			return new global::Meldanix.Data.TableDefinition("doctrackdocstatus", cols, inds, global::Meldanix.Data.DbSpace.Table, typeof(doctrackdocstatus), "dranerel");
		}
		/// <summary>
		/// The body is empty, so a new object holds 0 in every long field and the shared default
		/// date in the four DateTime fields, set by the field initializers.
		/// </summary>
		public doctrackdocstatus(){}
	}
}
