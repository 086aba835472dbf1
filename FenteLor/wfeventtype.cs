/*
 * Maps one row of the wfeventtype table to a serializable object. Each public property reads its
 * backing field, and each setter passes the new value and its column name to setFieldIfDifferent.
 * InitializeColumns binds those same fields by reference to the Columns constants. The static
 * table definition is built once when the type is first used and is shared by every instance. A
 * new object's key stays 0 until SetMaxnumKey draws one from the event-type legacy counter.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
	[Serializable]
	public sealed partial class wfeventtype : DataObject {
		/// <summary>
		/// These fields are what MapColumn binds by reference, so values read from a row land here
		/// directly, without passing through the property setters.
		/// </summary>
		private long _wfeventtypenum;
		private long _wfeventsourcenum;
		private long _wfcontenttype;
		/// <summary>
		/// Starts at the shared default string rather than null. A new object that never sets a
		/// name still holds a value for this column.
		/// </summary>
		private string _wfeventtypename = Default.ONBASE_DEFAULT_STRING;
		private long _tasklistnum;
		private long _flags;

		/// <summary>
		/// Built once per type, shared by instances and Columns; not serialized.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		public long wfeventtypenum {
			get {
				return _wfeventtypenum;
			}
			set {
				// The name string passed here must match the property name exactly, as in every
				// setter below.
				setFieldIfDifferent(ref _wfeventtypenum, value, "wfeventtypenum");
			}
		}

		public long wfeventsourcenum {
			get {
				return _wfeventsourcenum;
			}
			set {
				setFieldIfDifferent(ref _wfeventsourcenum, value, "wfeventsourcenum");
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

		public string wfeventtypename {
			get {
				return _wfeventtypename;
			}
			set {
				setFieldIfDifferent(ref _wfeventtypename, value, "wfeventtypename");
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

		public long flags {
			get {
				return _flags;
			}
			set {
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		private static string _tableName;
		public static string TableName {
			get {
				// The result equals the class name, which today matches the "wfeventtype" literal
				// at the end of initTableDef. Renaming the class would change TableName but not
				// that literal.
				if (_tableName == null) {
					_tableName = typeof(wfeventtype).Name;
				}

				return _tableName;
			}
		}

		/// <summary>
		/// Field-to-column bindings; keep in step with the Property strings in initTableDef.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _wfeventtypenum, Columns.WFEVENTTYPENUM);
				objectMapper.MapColumn(ref _wfeventsourcenum, Columns.WFEVENTSOURCENUM);
				objectMapper.MapColumn(ref _wfcontenttype, Columns.WFCONTENTTYPE);
				objectMapper.MapColumn(ref _wfeventtypename, Columns.WFEVENTTYPENAME);
				objectMapper.MapColumn(ref _tasklistnum, Columns.TASKLISTNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		/// <summary>
		/// Assigns a number only while wfeventtypenum is 0, so loaded or preset keys stay
		/// unchanged.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			// A new object holds 0, so the first call draws a counter value, say 15. A second call
			// then sees 15 and leaves it unchanged.
			if (wfeventtypenum == 0L) {
				// Uses the event-type counter, not the event counter used by wfevent.
				wfeventtypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WFEventTypeNum);
			}
		}
		public override bool UseNonStandardKeyGeneration => false;

		internal static TableDefinition initTableDef() {
			// Primary key filled by SetMaxnumKey; MaxNumKey links it to its legacy counter.
			ColumnDefinition wfeventtypenum = new ColumnDefinition("wfeventtypenum", DataType.Integer) {
				Property = "_wfeventtypenum", 
				IsPrimary = true, 
				IsIdentity = false, 
				MaxNumKey = 873
			};
			

			ColumnDefinition wfeventsourcenum = new ColumnDefinition("wfeventsourcenum", DataType.Integer) {
				Property = "_wfeventsourcenum", 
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
			

			// Names are limited to 80 characters in this column.
			ColumnDefinition wfeventtypename = new ColumnDefinition("wfeventtypename", DataType.Char, 80) {
				Property = "_wfeventtypename", 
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
			

			ColumnDefinition flags = new ColumnDefinition("flags", DataType.Integer) {
				Property = "_flags", 
				IsPrimary = false, 
				IsIdentity = false, 
				MaxNumKey = 0
			};
			

			// Column order here follows the field declaration order.
			ColumnDefinition[] columns = { wfeventtypenum, wfeventsourcenum, wfcontenttype, wfeventtypename, tasklistnum, flags };

			// The only index, unique on the key; lookups by source or content type have no index
			// here.
			IndexDefinition wfeventtype1 = new IndexDefinition("wfeventtype1", new ColumnDefinition[] { wfeventtypenum }, DbSpace.Index) {
				IsUnique = true
			};
			

			IndexDefinition[] indexes = { wfeventtype1 };

			// The table and its index are both placed in DbSpace.Index.
			return new TableDefinition("wfeventtype", columns, indexes, DbSpace.Index, typeof(wfeventtype), "dranerel");
		}

		/// <summary>
		/// Fields keep their declared defaults, so wfeventtypenum is 0 until it is set or
		/// SetMaxnumKey runs.
		/// </summary>
		public wfeventtype()
			: base() {
		}
	}
}
