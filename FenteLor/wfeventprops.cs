/*
 * Maps one row of wfeventprops, a named, typed value tied to a wfeventnum, onto a DataObject. It
 * follows the same pattern as wfevent. A static definition is built once, typed columns are
 * created from it, setters go through setFieldIfDifferent, and InitializeColumns binds each field
 * by reference. The primary key is composite, propertyname plus wfeventnum. SetMaxnumKey does
 * nothing, so both key values come from the caller.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
	[Serializable]
	public sealed partial class wfeventprops : DataObject {
		private long _wfeventtypenum;
		/// <summary>
		/// Both text fields start at the shared default string rather than null.
		/// </summary>
		private string _propertyname = Default.ONBASE_DEFAULT_STRING;
		private string _propertyvalue = Default.ONBASE_DEFAULT_STRING;
		private long _propertytype;
		private long _flags;
		private long _wfeventnum;
		private long _elementloc;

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
				setFieldIfDifferent(ref _wfeventtypenum, value, "wfeventtypenum");
			}
		}

		/// <summary>
		/// Half of the composite primary key with wfeventnum; held in a 64-character Char column.
		/// </summary>
		public string propertyname {
			get {
				return _propertyname;
			}
			set {
				setFieldIfDifferent(ref _propertyname, value, "propertyname");
			}
		}

		/// <summary>
		/// Stored in a 255-character Char column, the widest text column of this table.
		/// </summary>
		public string propertyvalue {
			get {
				return _propertyvalue;
			}
			set {
				setFieldIfDifferent(ref _propertyvalue, value, "propertyvalue");
			}
		}

		public long propertytype {
			get {
				return _propertytype;
			}
			set {
				setFieldIfDifferent(ref _propertytype, value, "propertytype");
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
		/// Shares its column name with wfevent's primary key and is the second half of this table's
		/// primary key, so several rows can share one wfeventnum as long as their names differ. For
		/// example, wfeventnum 12 with "Timeout" and wfeventnum 12 with "Retry" are two distinct
		/// keys.
		/// </summary>
		public long wfeventnum {
			get {
				return _wfeventnum;
			}
			set {
				setFieldIfDifferent(ref _wfeventnum, value, "wfeventnum");
			}
		}

		public long elementloc {
			get {
				return _elementloc;
			}
			set {
				setFieldIfDifferent(ref _elementloc, value, "elementloc");
			}
		}

		/// <summary>
		/// Filled on first read from the class name, giving "wfeventprops", the same text passed to
		/// TableDefinition.
		/// </summary>
		private static string _tableName;
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(wfeventprops).Name;
				}

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _wfeventtypenum, Columns.WFEVENTTYPENUM);
				objectMapper.MapColumn(ref _propertyname, Columns.PROPERTYNAME);
				objectMapper.MapColumn(ref _propertyvalue, Columns.PROPERTYVALUE);
				objectMapper.MapColumn(ref _propertytype, Columns.PROPERTYTYPE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _wfeventnum, Columns.WFEVENTNUM);
				objectMapper.MapColumn(ref _elementloc, Columns.ELEMENTLOC);
			});
		}
		/// <summary>
		/// Empty: no column here has a non-zero MaxNumKey and nothing is generated, so wfeventnum
		/// and propertyname stay as the caller set them.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}
		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>
		/// wfeventtypenum comes first in the column list but is not part of the key; the two
		/// IsPrimary columns, propertyname and wfeventnum, make up the key.
		/// </summary>
		internal static TableDefinition initTableDef() {
			ColumnDefinition wfeventtypenum = new ColumnDefinition("wfeventtypenum", DataType.Integer) {
				Property = "_wfeventtypenum", 
				IsPrimary = false, 
				IsIdentity = false, 
				MaxNumKey = 0
			};
			

			ColumnDefinition propertyname = new ColumnDefinition("propertyname", DataType.Char, 64) {
				Property = "_propertyname", 
				IsPrimary = true, 
				IsIdentity = false, 
				MaxNumKey = 0
			};
			

			ColumnDefinition propertyvalue = new ColumnDefinition("propertyvalue", DataType.Char, 255) {
				Property = "_propertyvalue", 
				IsPrimary = false, 
				IsIdentity = false, 
				MaxNumKey = 0
			};
			

			ColumnDefinition propertytype = new ColumnDefinition("propertytype", DataType.Integer) {
				Property = "_propertytype", 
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
			

			ColumnDefinition wfeventnum = new ColumnDefinition("wfeventnum", DataType.Integer) {
				Property = "_wfeventnum", 
				IsPrimary = true, 
				IsIdentity = false, 
				MaxNumKey = 0
			};
			

			ColumnDefinition elementloc = new ColumnDefinition("elementloc", DataType.Integer) {
				Property = "_elementloc", 
				IsPrimary = false, 
				IsIdentity = false, 
				MaxNumKey = 0
			};
			

			ColumnDefinition[] columns = { wfeventtypenum, propertyname, propertyvalue, propertytype, flags, wfeventnum, elementloc };

			// The only index is non-unique and covers wfeventnum alone, serving reads of all the
			// properties of one event.
			IndexDefinition wfeventprops2 = new IndexDefinition("wfeventprops2", new ColumnDefinition[] { wfeventnum }, DbSpace.Index);
			
			
			IndexDefinition[] indexes = { wfeventprops2};

			return new TableDefinition("wfeventprops", columns, indexes, DbSpace.Index, typeof(wfeventprops), "dranerel");
		}

		public wfeventprops()
			: base() {
		}
	}
}
