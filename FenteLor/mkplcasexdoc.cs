using System;
using System.Linq;
using Meldanix.Data;

namespace FenteLor {
	/// <summary>
	/// FenteLor.mkplcasexdoc class stores information about a single element (row) of the mkplcasexdoc table.
	/// Inherits from DataObject
	/// </summary>
	[Serializable()]
	public sealed class mkplcasexdoc : DataObject {
		private long _mkplcasenum;
		private long _itemnum;
		private long _linktype;
		private long _extrainfo;

		/// <summary>
		/// This field is excluded from serialization, so a deserialized row still uses the shared
		/// static definition built by initTableDef.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Provides a list of strongly typed column names for the mkplcasexdoc table. These values
		/// are the default column names for FenteLor.mkplcasexdoc instances.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// These column objects read _tableDef. Touching Columns first runs the outer static
			/// initializer, so _tableDef is already built when they are created.
			/// </summary>
			public readonly static IntegerColumn MKPLCASENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MKPLCASENUM, _tableDef);
			public readonly static IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
			public readonly static IntegerColumn LINKTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LINKTYPE, _tableDef);
			public readonly static IntegerColumn EXTRAINFO = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTRAINFO, _tableDef);
			/// <summary>
			/// All must list every column above, in the same order as the column array in
			/// initTableDef.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				MKPLCASENUM,
				ITEMNUM,
				LINKTYPE,
				EXTRAINFO
			});
		}

		
		/// <summary>
		/// Provides a list of strongly typed column names for the mkplcasexdoc table.
		/// </summary>
		public static class ColumnNames {
			/// <summary>
			/// These names must match the names passed to ColumnDefinition in initTableDef. A
			/// mismatch would point a column object at a column the table does not define.
			/// </summary>
			public const string MKPLCASENUM = "mkplcasenum";
			public const string ITEMNUM = "itemnum";
			public const string LINKTYPE = "linktype";
			public const string EXTRAINFO = "extrainfo";
		}

		/// <summary>
		/// Gets the underlying TableDefinition for mkplcasexdoc class objects.
		/// </summary>
		/// <returns>TableDefinition for this mkplcasexdoc instance</returns>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		//these map to columns in database since the names are identical
		/// <summary>
		/// Gets/sets the mkplcasenum for this mkplcasexdoc instance.
		/// </summary>
		public long mkplcasenum {
			get {
				return _mkplcasenum;
			}
			set {
				// The string must be the property name as written. A typo would record the change
				// under a name that no property has.
				setFieldIfDifferent(ref _mkplcasenum, value, "mkplcasenum");
			}
		}

		/// <summary>
		/// Gets/sets the itemnum for this mkplcasexdoc instance.
		/// </summary>
		public long itemnum {
			get {
				return _itemnum;
			}
			set {
				setFieldIfDifferent(ref _itemnum, value, "itemnum");
			}
		}

		/// <summary>
		/// Gets/sets the linktype for this mkplcasexdoc instance.
		/// </summary>
		public long linktype {
			get {
				return _linktype;
			}
			set {
				setFieldIfDifferent(ref _linktype, value, "linktype");
			}
		}

		/// <summary>
		/// Gets/sets the extrainfo for this mkplcasexdoc instance.
		/// </summary>
		public long extrainfo {
			get {
				return _extrainfo;
			}
			set {
				setFieldIfDifferent(ref _extrainfo, value, "extrainfo");
			}
		}

		/// <summary>
		/// The cached name is the type name, so it equals the table name given in initTableDef only
		/// while the class keeps that name. If two threads fill the cache at once, both store the
		/// same value.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Gets the table name in the database for TableDefinitions of type 'mkplcasexdoc'
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(mkplcasexdoc).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Initializes the column fields (i.e., maps the class property to databse colum names)
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// The map action links each private field to its column by reference, so loading a row
			// writes the fields directly and skips the setters.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _mkplcasenum, Columns.MKPLCASENUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _linktype, Columns.LINKTYPE);
				objectMapper.MapColumn(ref _extrainfo, Columns.EXTRAINFO);
			});
		}

		/// <summary>
		/// Only executes on {@link #save()} if
		/// - The object is new
		/// - SetMaxnumKey was not already called
		/// - The table is not configured to use non-standard key generation.
		/// This is not called for {@link Meldanix.Data.DataObject} instances by default.
		/// </summary>
		/// <param name="dataSourceName">Data source name of the object being saved</param>
		public override void SetMaxnumKey(string dataSourceName) {
		}

		/// <summary>
		/// Returns true if the table is configured to use a non-standard key generation mechanism.
		/// In these tables, the key column's corresponding properties are marked with MaxNumKey 0.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }
		/// <summary>
		/// No column is primary and every MaxNumKey is 0. Each row is identified only by its case
		/// and item pair, which is why SetMaxnumKey does nothing here.
		/// </summary>
		internal static TableDefinition initTableDef() {
			ColumnDefinition mkplcasenum = new ColumnDefinition("mkplcasenum", DataType.Integer);
			mkplcasenum.Property = "_mkplcasenum";
			mkplcasenum.IsPrimary = false;
			mkplcasenum.IsIdentity = false;
			mkplcasenum.MaxNumKey = 0;
			ColumnDefinition itemnum = new ColumnDefinition("itemnum", DataType.Integer);
			itemnum.Property = "_itemnum";
			itemnum.IsPrimary = false;
			itemnum.IsIdentity = false;
			itemnum.MaxNumKey = 0;
			ColumnDefinition linktype = new ColumnDefinition("linktype", DataType.Integer);
			linktype.Property = "_linktype";
			linktype.IsPrimary = false;
			linktype.IsIdentity = false;
			linktype.MaxNumKey = 0;
			ColumnDefinition extrainfo = new ColumnDefinition("extrainfo", DataType.Integer);
			extrainfo.Property = "_extrainfo";
			extrainfo.IsPrimary = false;
			extrainfo.IsIdentity = false;
			extrainfo.MaxNumKey = 0;
			// The pair (mkplcasenum, itemnum) is unique. Saving a second row for the same case and
			// item violates this index, so one case and item pair holds exactly one linktype and
			// extrainfo.
			IndexDefinition mkplcasexdoc1 = new IndexDefinition("mkplcasexdoc1", new ColumnDefinition[] { mkplcasenum,itemnum }, DbSpace.Default);
			mkplcasexdoc1.IsUnique = true;
			// Columns are listed in the same order as Columns.All. The table and its index both go
			// in the default storage area.
			return new TableDefinition("mkplcasexdoc", new ColumnDefinition[] {mkplcasenum,itemnum,linktype,extrainfo}, new IndexDefinition[] {mkplcasexdoc1}, DbSpace.Default, typeof(FenteLor.mkplcasexdoc), "dranerel");
		}
		public mkplcasexdoc() {
		}
	}
}
