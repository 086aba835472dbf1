using System;
using System.Linq;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
	/// <summary>
	/// FenteLor.mkplconfiguration class stores information about a single element (row) of the mkplconfiguration table.
	/// Inherits from DataObject
	/// </summary>
	[Serializable()]
	public sealed class mkplconfiguration : DataObject {
		private long _mkplconfignum;

		/// <summary>
		/// This field is excluded from serialization, so deserialized rows keep using the shared
		/// static definition.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Provides a list of strongly typed column names for the mkplconfiguration table. These values
		/// are the default column names for FenteLor.mkplconfiguration instances.
		/// </summary>
		public static class Columns {
			public readonly static IntegerColumn MKPLCONFIGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MKPLCONFIGNUM, _tableDef);
			/// <summary>
			/// The type column is fixed-width char and the value column is varchar, so each uses
			/// its own column class.
			/// </summary>
			public readonly static CharColumn MKPLCONFIGTYPE = DatabaseColumn.Create<CharColumn>(ColumnNames.MKPLCONFIGTYPE, _tableDef);
			public readonly static VarcharColumn MKPLCONFIGVALUE = DatabaseColumn.Create<VarcharColumn>(ColumnNames.MKPLCONFIGVALUE, _tableDef);
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				MKPLCONFIGNUM,
				MKPLCONFIGTYPE,
				MKPLCONFIGVALUE
			});
		}

		
		/// <summary>
		/// Provides a list of strongly typed column names for the mkplconfiguration table.
		/// </summary>
		public static class ColumnNames {
			/// <summary>
			/// These names must match the ColumnDefinition names in initTableDef.
			/// </summary>
			public const string MKPLCONFIGNUM = "mkplconfignum";
			public const string MKPLCONFIGTYPE = "mkplconfigtype";
			public const string MKPLCONFIGVALUE = "mkplconfigvalue";
		}

		/// <summary>
		/// Gets the underlying TableDefinition for mkplconfiguration class objects.
		/// </summary>
		/// <returns>TableDefinition for this mkplconfiguration instance</returns>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		//these map to columns in database since the names are identical
		/// <summary>
		/// Gets/sets the mkplconfignum for this mkplconfiguration instance.
		/// </summary>
		public long mkplconfignum {
			get {
				return _mkplconfignum;
			}
			set {
				setFieldIfDifferent(ref _mkplconfignum, value, "mkplconfignum");
			}
		}

		/// <summary>
		/// Gets/sets the mkplconfigtype for this mkplconfiguration instance.
		/// </summary>
		public string mkplconfigtype {
			get {
				return _mkplconfigtype;
			}
			set {
				// A null string can be assigned here. The non-null start value comes only from the
				// field initializer.
				setFieldIfDifferent(ref _mkplconfigtype, value, "mkplconfigtype");
			}
		}

		/// <summary>
		/// Gets/sets the mkplconfigvalue for this mkplconfiguration instance.
		/// </summary>
		public string mkplconfigvalue {
			get {
				return _mkplconfigvalue;
			}
			set {
				setFieldIfDifferent(ref _mkplconfigvalue, value, "mkplconfigvalue");
			}
		}

		private static string _tableName;
		/// <summary>
		/// Gets the table name in the database for TableDefinitions of type 'mkplconfiguration'
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					// This relies on the class name matching the table name "mkplconfiguration" in
					// initTableDef.
					_tableName = typeof(mkplconfiguration).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Initializes the column fields (i.e., maps the class property to databse colum names)
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Fields are bound by reference, so loading a row writes the string fields directly
			// and replaces their initial default.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _mkplconfignum, Columns.MKPLCONFIGNUM);
				objectMapper.MapColumn(ref _mkplconfigtype, Columns.MKPLCONFIGTYPE);
				objectMapper.MapColumn(ref _mkplconfigvalue, Columns.MKPLCONFIGVALUE);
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
			// A key of 0 means no key has been assigned yet. A key the caller set beforehand is
			// kept, and only a new row without one draws a generated number.
			if ( this.mkplconfignum == 0 ) {
				// The generator is asked for the counter named by
				// LegacyKeys.MarketPlaceConfigurationNum in the data source being saved to, so
				// keys are numbered per data source.
				this.mkplconfignum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MarketPlaceConfigurationNum);
			}
		}

		/// <summary>
		/// Returns true if the table is configured to use a non-standard key generation mechanism.
		/// In these tables, the key column's corresponding properties are marked with MaxNumKey 0.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }
		internal static TableDefinition initTableDef() {
			ColumnDefinition mkplconfignum = new ColumnDefinition("mkplconfignum", DataType.Integer);
			mkplconfignum.Property = "_mkplconfignum";
			// This is the only primary column. Its nonzero MaxNumKey marks it as the generated key
			// that SetMaxnumKey fills.
			mkplconfignum.IsPrimary = true;
			mkplconfignum.IsIdentity = false;
			mkplconfignum.MaxNumKey = 1176;
			ColumnDefinition mkplconfigtype = new ColumnDefinition("mkplconfigtype", DataType.Char, (long)100);
			mkplconfigtype.Property = "_mkplconfigtype";
			mkplconfigtype.IsPrimary = false;
			mkplconfigtype.IsIdentity = false;
			mkplconfigtype.MaxNumKey = 0;
			// The value column allows up to 64000 characters, much wider than the 100-character
			// type column.
			ColumnDefinition mkplconfigvalue = new ColumnDefinition("mkplconfigvalue", DataType.String, (long)64000);
			mkplconfigvalue.Property = "_mkplconfigvalue";
			mkplconfigvalue.IsPrimary = false;
			mkplconfigvalue.IsIdentity = false;
			mkplconfigvalue.MaxNumKey = 0;
			// Both the index and the table go in the BigText storage area because of the wide
			// value column. Setting them separately could split the table from its index.
			DbSpace dbSpace = DbSpace.BigText;
			IndexDefinition mkplconfiguration1 = new IndexDefinition("mkplconfiguration1", new ColumnDefinition[] { mkplconfignum }, dbSpace);
			mkplconfiguration1.IsUnique = true;

			return new TableDefinition("mkplconfiguration", new ColumnDefinition[] {mkplconfignum,mkplconfigtype,mkplconfigvalue}, new IndexDefinition[] {mkplconfiguration1}, dbSpace, typeof(FenteLor.mkplconfiguration), "dranerel");
		}
		public mkplconfiguration() {
		}
		/// <summary>
		/// These are instance field initializers, so their position after the constructor does not
		/// matter. Every new object starts with the default string rather than null.
		/// </summary>
		private string _mkplconfigtype = Default.ONBASE_DEFAULT_STRING;
		private string _mkplconfigvalue = Default.ONBASE_DEFAULT_STRING;
	}
}
