using System;
using System.Linq;
using Meldanix.Data;

namespace FenteLor {
	/// <summary>
	/// FenteLor.mkplcasexnote class stores information about a single element (row) of the mkplcasexnote table.
	/// Inherits from DataObject
	/// </summary>
	[Serializable()]
	public sealed class mkplcasexnote : DataObject {
		private long _mkplcasenum;
		private long _mkplnotenum;

		/// <summary>
		/// This field is excluded from serialization, so a deserialized row still uses the shared
		/// static definition.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Provides a list of strongly typed column names for the mkplcasexnote table. These values
		/// are the default column names for FenteLor.mkplcasexnote instances.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Touching Columns first runs the outer static initializer, so _tableDef exists before
			/// these column objects read it.
			/// </summary>
			public readonly static IntegerColumn MKPLCASENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MKPLCASENUM, _tableDef);
			public readonly static IntegerColumn MKPLNOTENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MKPLNOTENUM, _tableDef);
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				MKPLCASENUM,
				MKPLNOTENUM
			});
		}

		
		/// <summary>
		/// Provides a list of strongly typed column names for the mkplcasexnote table.
		/// </summary>
		public static class ColumnNames {
			/// <summary>
			/// These names must match the names passed to ColumnDefinition in initTableDef.
			/// </summary>
			public const string MKPLCASENUM = "mkplcasenum";
			public const string MKPLNOTENUM = "mkplnotenum";
		}

		/// <summary>
		/// Gets the underlying TableDefinition for mkplcasexnote class objects.
		/// </summary>
		/// <returns>TableDefinition for this mkplcasexnote instance</returns>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		//these map to columns in database since the names are identical
		/// <summary>
		/// Gets/sets the mkplcasenum for this mkplcasexnote instance.
		/// </summary>
		public long mkplcasenum {
			get {
				return _mkplcasenum;
			}
			set {
				setFieldIfDifferent(ref _mkplcasenum, value, "mkplcasenum");
			}
		}

		/// <summary>
		/// Gets/sets the mkplnotenum for this mkplcasexnote instance.
		/// </summary>
		public long mkplnotenum {
			get {
				return _mkplnotenum;
			}
			set {
				setFieldIfDifferent(ref _mkplnotenum, value, "mkplnotenum");
			}
		}

		/// <summary>
		/// The cached name is the type name and must stay equal to the table name in initTableDef.
		/// A race between threads only stores the same value twice.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Gets the table name in the database for TableDefinitions of type 'mkplcasexnote'
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(mkplcasexnote).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Initializes the column fields (i.e., maps the class property to databse colum names)
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Fields are bound by reference, so loading a row writes them without going through
			// the setters.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _mkplcasenum, Columns.MKPLCASENUM);
				objectMapper.MapColumn(ref _mkplnotenum, Columns.MKPLNOTENUM);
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
		/// There is no primary or generated key. A row is the pair of case number and note number
		/// alone, so SetMaxnumKey has nothing to assign.
		/// </summary>
		internal static TableDefinition initTableDef() {
			ColumnDefinition mkplcasenum = new ColumnDefinition("mkplcasenum", DataType.Integer);
			mkplcasenum.Property = "_mkplcasenum";
			mkplcasenum.IsPrimary = false;
			mkplcasenum.IsIdentity = false;
			mkplcasenum.MaxNumKey = 0;
			ColumnDefinition mkplnotenum = new ColumnDefinition("mkplnotenum", DataType.Integer);
			mkplnotenum.Property = "_mkplnotenum";
			mkplnotenum.IsPrimary = false;
			mkplnotenum.IsIdentity = false;
			mkplnotenum.MaxNumKey = 0;
			// Both columns form a unique index. Linking the same note to the same case twice fails
			// on this index, while one note may link to many cases and one case to many notes.
			IndexDefinition mkplcasexnote1 = new IndexDefinition("mkplcasexnote1", new ColumnDefinition[] { mkplcasenum,mkplnotenum }, DbSpace.Default);
			mkplcasexnote1.IsUnique = true;
			return new TableDefinition("mkplcasexnote", new ColumnDefinition[] {mkplcasenum,mkplnotenum}, new IndexDefinition[] {mkplcasexnote1}, DbSpace.Default, typeof(FenteLor.mkplcasexnote), "dranerel");
		}
		public mkplcasexnote() {
		}
	}
}
