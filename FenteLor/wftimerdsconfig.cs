/*
 * Maps rows of the wftimerdsconfig table onto a serializable data object. Static initialization
 * runs initTableDef once to describe ten columns, with a unique index on the numeric key and a
 * plain index on odbcname. The nested Columns class builds its query handles from that shared
 * definition, and properties store values through setFieldIfDifferent. InitializeColumns hands the
 * backing fields by reference to a mapper. SetMaxnumKey asks the key generator for wftimerdsnum
 * only while it is zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
	/// <summary>
	/// Class that represents a row of the 'wftimerdsconfig' database table.
	/// </summary>
	[System.Serializable()]
	public sealed class wftimerdsconfig : DataObject {


		/// <summary>Database columns that can be used in database operations like queries, etc.</summary>
		public static class Columns {
			/// <summary>
			/// Each handle shares its name string with the matching ColumnNames constant and is
			/// built from _tableDef, so using Columns depends on this class's static initializer
			/// having run initTableDef.
			/// </summary>
			public static readonly IntegerColumn WFTIMERDSNUM = DatabaseColumn.Create<IntegerColumn>("wftimerdsnum", _tableDef);
			public static readonly CharColumn ODBCNAME = DatabaseColumn.Create<CharColumn>("odbcname", _tableDef);
			public static readonly CharColumn DOMAIN = DatabaseColumn.Create<CharColumn>("domain", _tableDef);
			public static readonly CharColumn WFMACHINENAME = DatabaseColumn.Create<CharColumn>("wfmachinename", _tableDef);
			public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
			public static readonly IntegerColumn VERSIONNUM = DatabaseColumn.Create<IntegerColumn>("versionnum", _tableDef);
			public static readonly IntegerColumn UPDATEDISPLAYAFTER = DatabaseColumn.Create<IntegerColumn>("updatedisplayafter", _tableDef);
			public static readonly IntegerColumn BPMNINTERVALTYPE = DatabaseColumn.Create<IntegerColumn>("bpmnintervaltype", _tableDef);
			public static readonly IntegerColumn BPMNINTERVAL = DatabaseColumn.Create<IntegerColumn>("bpmninterval", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// All holds the ten handles in the same order as colDefs and the map action, and these
			/// lists have to stay aligned when a column is added or removed.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				/* wftimerdsconfig.wftimerdsnum */ WFTIMERDSNUM,
				/* wftimerdsconfig.odbcname */ ODBCNAME,
				/* wftimerdsconfig.domain */ DOMAIN,
				/* wftimerdsconfig.wfmachinename */ WFMACHINENAME,
				/* wftimerdsconfig.institution */ INSTITUTION,
				/* wftimerdsconfig.versionnum */ VERSIONNUM,
				/* wftimerdsconfig.updatedisplayafter */ UPDATEDISPLAYAFTER,
				/* wftimerdsconfig.bpmnintervaltype */ BPMNINTERVALTYPE,
				/* wftimerdsconfig.bpmninterval */ BPMNINTERVAL,
				/* wftimerdsconfig.flags */ FLAGS
			});
		}
		/// <summary>
		/// Compile-time constants, usable by initTableDef while static initialization is still
		/// running and before any Columns handle exists.
		/// </summary>
		public static class ColumnNames {
			public const string WFTIMERDSNUM = "wftimerdsnum";
			public const string ODBCNAME = "odbcname";
			public const string DOMAIN = "domain";
			public const string WFMACHINENAME = "wfmachinename";
			public const string INSTITUTION = "institution";
			public const string VERSIONNUM = "versionnum";
			public const string UPDATEDISPLAYAFTER = "updatedisplayafter";
			public const string BPMNINTERVALTYPE = "bpmnintervaltype";
			public const string BPMNINTERVAL = "bpmninterval";
			public const string FLAGS = "flags";
		}
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="wftimerdsconfig"/> class.
		/// </summary>
		public wftimerdsconfig() {
      
		}
		#endregion

		/// <summary>
		/// A zero _wftimerdsnum is how SetMaxnumKey recognizes a row that still needs a key. The
		/// string fields start at the shared default value.
		/// </summary>
		private long _wftimerdsnum;
		private string _odbcname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _domain = Common.Default.ONBASE_DEFAULT_STRING;
		private string _wfmachinename = Common.Default.ONBASE_DEFAULT_STRING;
		private long _institution;
		private long _versionnum;
		private long _updatedisplayafter;
		private long _bpmnintervaltype;
		private long _bpmninterval;
		private long _flags;

		/// <summary>
		/// Null until the first read of TableName, which initTableDef performs.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// Represents the table, including all columns, indexes, and constraints.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>Gets the definition that represents the table.</summary>		
		protected internal override TableDefinition GetTableDefinition() {
			// All instances share this one definition.
			return _tableDef;
		}

		#region Fields

		/// <summary>Type int. 
		/// Primary key, Indexed.</summary>
		public long wftimerdsnum {
			get { return _wftimerdsnum; }
			set {
				// As in every property here, the value is passed to setFieldIfDifferent along with
				// the column name string rather than written straight to the field.
				setFieldIfDifferent(ref _wftimerdsnum, value, "wftimerdsnum");
			}
		}

		/// <summary>Type char. Indexed. 
		/// Length: 100.</summary>
		public string odbcname {
			get { return _odbcname; }
			set {
				// Stored in a 100-character column under wftimerdsconfig2, which is not declared
				// unique, so several rows may carry the same value.
				setFieldIfDifferent(ref _odbcname, value, "odbcname");
			}
		}

		/// <summary>Type char. 
		/// Length: 255.</summary>
		public string domain {
			get { return _domain; }
			set {
				setFieldIfDifferent(ref _domain, value, "domain");
			}
		}

		/// <summary>Type char. 
		/// Length: 50.</summary>
		public string wfmachinename {
			get { return _wfmachinename; }
			set {
				// Backed by a char column declared 50 characters wide, narrower than domain's 255.
				setFieldIfDifferent(ref _wfmachinename, value,
				"wfmachinename");
			}
		}

		/// <summary>Type int.</summary>
		public long institution {
			get { return _institution; }
			set {
				setFieldIfDifferent(ref _institution, value, "institution");
			}
		}

		/// <summary>Type int.</summary>
		public long versionnum {
			get { return _versionnum; }
			set {
				setFieldIfDifferent(ref _versionnum, value, "versionnum");
			}
		}

		/// <summary>Type int.</summary>
		public long updatedisplayafter {
			get { return _updatedisplayafter; }
			set {
				setFieldIfDifferent(ref _updatedisplayafter, value,
				"updatedisplayafter");
			}
		}

		/// <summary>Type int.</summary>
		public long bpmnintervaltype {
			get { return _bpmnintervaltype; }
			set {
				setFieldIfDifferent(ref _bpmnintervaltype, value,
				"bpmnintervaltype");
			}
		}

		/// <summary>Type int.</summary>
		public long bpmninterval {
			get { return _bpmninterval; }
			set {
				setFieldIfDifferent(ref _bpmninterval, value, "bpmninterval");
			}
		}

		/// <summary>Type int.</summary>
		public long flags {
			get { return _flags; }
			set {
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		#endregion
		/// <summary>Gets the name of the database table that this class represents.</summary>
		public static string TableName {
			get {
				// Caches the CLR type name, so the table is always named after the class,
				// wftimerdsconfig.
				if (_tableName == null) {
					_tableName = typeof(wftimerdsconfig).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Every backing field is passed by reference with its column handle, letting the
			// mapper read or set values without calling the property setters.
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _wftimerdsnum, Columns.WFTIMERDSNUM);
				objectMapper.MapColumn(ref _odbcname, Columns.ODBCNAME);
				objectMapper.MapColumn(ref _domain, Columns.DOMAIN);
				objectMapper.MapColumn(ref _wfmachinename, Columns.WFMACHINENAME);
				objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
				objectMapper.MapColumn(ref _versionnum, Columns.VERSIONNUM);
				objectMapper.MapColumn(ref _updatedisplayafter, Columns.UPDATEDISPLAYAFTER);
				objectMapper.MapColumn(ref _bpmnintervaltype, Columns.BPMNINTERVALTYPE);
				objectMapper.MapColumn(ref _bpmninterval, Columns.BPMNINTERVAL);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>Generates the primary key for the current wftimerdsconfig
		/// record when it has not been set yet. </summary>
		/// <param name="dataSourceName">The data source name.</param>
		public override void SetMaxnumKey(string dataSourceName) {
			// A new row has wftimerdsnum 0 and gets a generated key. A row assigned a value such
			// as 7 keeps 7, and repeated calls leave an already generated key unchanged.
			if (wftimerdsnum == 0) {
				// The assignment goes through the property, so the new key passes through
				// setFieldIfDifferent like any other edit.
				wftimerdsnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WorkflowTimerDataSourceNum);
			}
		} // End of SetMaxnumKey method

		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>Creates and initializes TableDefinition. Called once (in a static constructor). Adds a primary key index to ColumnNames.WFTIMERDSNUM (legacy name: wftimerdsconfig1), adds an index to ColumnNames.ODBCNAME (legacy name: wftimerdsconfig2).</summary>
		internal static TableDefinition initTableDef() {
			// Only the first entry is marked primary. The lengths 100, 255 and 50 set the char
			// widths of odbcname, domain and wfmachinename, and the index list below refers to
			// array positions 0 and 1, so reordering this array changes which columns are indexed.
			ColumnDefinition[] colDefs = new ColumnDefinition[] {
				new ColumnDefinition(ColumnNames.WFTIMERDSNUM, DataType.Integer) { Property = "_wftimerdsnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 885 },
			new ColumnDefinition(ColumnNames.ODBCNAME, DataType.Char, 100) { Property = "_odbcname"}, 
			new ColumnDefinition(ColumnNames.DOMAIN, DataType.Char, 255) { Property = "_domain"}, 
			new ColumnDefinition(ColumnNames.WFMACHINENAME, DataType.Char, 50) { Property = "_wfmachinename"}, 
			new ColumnDefinition(ColumnNames.INSTITUTION, DataType.Integer) { Property = "_institution"}, 
			new ColumnDefinition(ColumnNames.VERSIONNUM, DataType.Integer) { Property = "_versionnum"}, 
			new ColumnDefinition(ColumnNames.UPDATEDISPLAYAFTER, DataType.Integer) { Property = "_updatedisplayafter"}, 
			new ColumnDefinition(ColumnNames.BPMNINTERVALTYPE, DataType.Integer) { Property = "_bpmnintervaltype"}, 
			new ColumnDefinition(ColumnNames.BPMNINTERVAL, DataType.Integer) { Property = "_bpmninterval"}, 
			new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer) { Property = "_flags"}, 
			};
			// wftimerdsconfig1 is unique on the key column, while wftimerdsconfig2 on odbcname
			// leaves IsUnique unset.
			IndexDefinition[] idx = new IndexDefinition[] {
				new IndexDefinition("wftimerdsconfig1", new ColumnDefinition[] { colDefs[0] }, 
					DbSpace.Data ) { IsUnique = true },
			new IndexDefinition("wftimerdsconfig2", new ColumnDefinition[] { colDefs[1] }, 
					DbSpace.Data ),
			};
			// The TableName read here performs the first fill of _tableName, and the class type
			// links the definition to wftimerdsconfig.
			return new TableDefinition(TableName, colDefs, idx,
				 DbSpace.Data, typeof(wftimerdsconfig), "dranerel");
		}
	}
}
