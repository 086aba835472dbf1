/*
 * Maps one row of the wfevent table onto a DataObject with ten fields. The static initTableDef
 * builds the column, index and table description once, when the type initializes, and
 * GetTableDefinition hands that shared instance to the base class. The nested Columns class builds
 * its typed columns from the same definition. Every property setter routes its change through
 * setFieldIfDifferent with the column name. InitializeColumns binds each field by reference to its
 * typed column, and SetMaxnumKey fills in the primary key when none was set.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
	[Serializable]
	public sealed partial class wfevent : DataObject {
		/// <summary>
		/// Backing fields start at 0, or at the shared default string for the name, so a new object
		/// has wfeventnum 0 until a caller or SetMaxnumKey assigns one.
		/// </summary>
		private long _wfeventnum;
		private long _wfeventsource;
		private long _wfeventcategory;
		private long _wfcontenttype;
		private string _wfeventname = Default.ONBASE_DEFAULT_STRING;
		private long _tasklistnum;
		private long _scopetype;
		private long _scope;
		private long _seqnum;
		private long _flags;

		/// <summary>
		/// Built by initTableDef during static initialization, so the nested Columns class finds it
		/// already set as soon as it reads this field.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		/// <summary>
		/// Each setter below passes its field by reference together with its column name; these
		/// strings match the column names given in initTableDef.
		/// </summary>
		public long wfeventnum {
			get {
				return _wfeventnum;
			}
			set {
				setFieldIfDifferent(ref _wfeventnum, value, "wfeventnum");
			}
		}

		public long wfeventsource {
			get {
				return _wfeventsource;
			}
			set {
				setFieldIfDifferent(ref _wfeventsource, value, "wfeventsource");
			}
		}

		public long wfeventcategory {
			get {
				return _wfeventcategory;
			}
			set {
				setFieldIfDifferent(ref _wfeventcategory, value, "wfeventcategory");
			}
		}

		public long wfcontenttype {
			get {
				return _wfcontenttype;
			}
			set {
				setFieldIfDifferent(ref _wfcontenttype, value, "wfcontenttype");
			}
		}

		/// <summary>
		/// Stored in the 80-character Char column defined for wfeventname in initTableDef.
		/// </summary>
		public string wfeventname {
			get {
				return _wfeventname;
			}
			set {
				setFieldIfDifferent(ref _wfeventname, value, "wfeventname");
			}
		}

		public long tasklistnum {
			get {
				return _tasklistnum;
			}
			set {
				setFieldIfDifferent(ref _tasklistnum, value, "tasklistnum");
			}
		}

		public long scopetype {
			get {
				return _scopetype;
			}
			set {
				setFieldIfDifferent(ref _scopetype, value, "scopetype");
			}
		}

		public long scope {
			get {
				return _scope;
			}
			set {
				setFieldIfDifferent(ref _scope, value, "scope");
			}
		}

		public long seqnum {
			get {
				return _seqnum;
			}
			set {
				setFieldIfDifferent(ref _seqnum, value, "seqnum");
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

		/// <summary>
		/// Filled on first read from the class name, so it yields "wfevent", the same text passed
		/// to TableDefinition below; renaming the class would change this value but not the table
		/// definition.
		/// </summary>
		private static string _tableName;
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(wfevent).Name;
				}

				return _tableName;
			}
		}

		/// <summary>
		/// Hands the builder a lambda rather than mapping here; the lambda binds each backing field
		/// by reference to its typed column from Columns, in the same order as the columns array in
		/// initTableDef.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _wfeventnum, Columns.WFEVENTNUM);
				objectMapper.MapColumn(ref _wfeventsource, Columns.WFEVENTSOURCE);
				objectMapper.MapColumn(ref _wfeventcategory, Columns.WFEVENTCATEGORY);
				objectMapper.MapColumn(ref _wfcontenttype, Columns.WFCONTENTTYPE);
				objectMapper.MapColumn(ref _wfeventname, Columns.WFEVENTNAME);
				objectMapper.MapColumn(ref _tasklistnum, Columns.TASKLISTNUM);
				objectMapper.MapColumn(ref _scopetype, Columns.SCOPETYPE);
				objectMapper.MapColumn(ref _scope, Columns.SCOPE);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		/// <summary>
		/// Generates a key only while wfeventnum is still 0: a new object gets one from
		/// KeyGenerator for the given data source, while an object whose key is already, say, 57
		/// keeps it, so a second call does not replace the key. The assignment goes through the
		/// property setter, like any other change.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			if (wfeventnum == 0L) {
				wfeventnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WorkflowEventNum);
			}
		}
		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>
		/// Describes each column with its storage name, backing field name, data type and key
		/// settings; wfeventnum is the only primary-key column and the only one with a non-zero
		/// MaxNumKey.
		/// </summary>
		internal static TableDefinition initTableDef() {
			ColumnDefinition wfeventnum = new ColumnDefinition("wfeventnum", DataType.Integer) {
				Property = "_wfeventnum", 
				IsPrimary = true, 
				IsIdentity = false, 
				MaxNumKey = 884
			};
			

			ColumnDefinition wfeventsource = new ColumnDefinition("wfeventsource", DataType.Integer) {
				Property = "_wfeventsource", 
				IsPrimary = false, 
				IsIdentity = false, 
				MaxNumKey = 0
			};
			

			ColumnDefinition wfeventcategory = new ColumnDefinition("wfeventcategory", DataType.Integer) {
				Property = "_wfeventcategory", 
				IsPrimary = false, 
				IsIdentity = false, 
				MaxNumKey = 0
			};
			

			ColumnDefinition wfcontenttype = new ColumnDefinition("wfcontenttype", DataType.Integer) {
				Property = "_wfcontenttype", 
				IsPrimary = false, 
				IsIdentity = false, 
				MaxNumKey = 0
			};
			

			ColumnDefinition wfeventname = new ColumnDefinition("wfeventname", DataType.Char, 80) {
				Property = "_wfeventname", 
				IsPrimary = false, 
				IsIdentity = false, 
				MaxNumKey = 0
			};
			

			ColumnDefinition tasklistnum = new ColumnDefinition("tasklistnum", DataType.Integer) {
				Property = "_tasklistnum", 
				IsPrimary = false, 
				IsIdentity = false, 
				MaxNumKey = 0
			};
			

			ColumnDefinition scopetype = new ColumnDefinition("scopetype", DataType.Integer) {
				Property = "_scopetype", 
				IsPrimary = false, 
				IsIdentity = false, 
				MaxNumKey = 0
			};
			

			ColumnDefinition scope = new ColumnDefinition("scope", DataType.Integer) {
				Property = "_scope", 
				IsPrimary = false, 
				IsIdentity = false, 
				MaxNumKey = 0
			};
			

			ColumnDefinition seqnum = new ColumnDefinition("seqnum", DataType.Integer) {
				Property = "_seqnum", 
				IsPrimary = false, 
				IsIdentity = false, 
				MaxNumKey = 0
			};
			

			ColumnDefinition flags = new ColumnDefinition("flags", DataType.Integer) {
				Property = "_flags", 
				IsPrimary = false, 
				IsIdentity = false, 
				MaxNumKey = 0
			};
			

			// This order fixes the column order of the table definition and matches the mapping
			// order in InitializeColumns and the All list in Columns.
			ColumnDefinition[] columns = { wfeventnum, wfeventsource, wfeventcategory, wfcontenttype, wfeventname, tasklistnum, scopetype, scope, seqnum, flags };

			// The unique index on the key alone keeps wfeventnum values distinct; wfevent2 is a
			// non-unique index over source and category together, serving queries that filter on
			// wfeventsource or on both columns.
			IndexDefinition wfevent1 = new IndexDefinition("wfevent1", new ColumnDefinition[] { wfeventnum }, DbSpace.Index) {
				IsUnique = true
			};
			

			IndexDefinition wfevent2 = new IndexDefinition("wfevent2", new ColumnDefinition[] { wfeventsource, wfeventcategory }, DbSpace.Index);
			
			
			IndexDefinition[] indexes = { wfevent1, wfevent2};

			// The table lives in the index space under the "dranerel" owner.
			return new TableDefinition("wfevent", columns, indexes, DbSpace.Index, typeof(wfevent), "dranerel");
		}

		public wfevent()
			: base() {
		}
	}
}
