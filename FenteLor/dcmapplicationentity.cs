/*
 * Maps one row of the dcmapplicationentity table onto an object. initTableDef builds a static
 * TableDefinition once, describing the eight columns, their types, the primary key and one unique
 * index. The nested Columns and ColumnNames classes repeat the same column names for building
 * queries. Each property setter hands its backing field, the new value and the column name to
 * setFieldIfDifferent, while InitializeColumns registers a map action binding every backing field
 * to its Columns entry. A new object starts with appentitynum 0, and SetMaxnumKey replaces that
 * zero with a generated key. Column names, Property strings and column order must stay in step
 * across all of these members.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;
	using FenteLor;
	using FenteLor.Common;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data.Common;

	/// <summary>
	/// The instance fields declared here are long and string values holding one row's columns; the
	/// table definition is static and belongs to the type rather than to any serialized instance.
	/// </summary>
	[System.Serializable()]
	public sealed class dcmapplicationentity : DataObject
	{
		#region Primary Key Data Member and Property
		/// <summary>
		/// Built once by the type initializer and shared by every instance through
		/// GetTableDefinition; the Columns initializers read it, and touching it from there runs
		/// this outer type's initialization first.
		/// </summary>
		[System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		#endregion

		/// <summary>
		/// Defines constants for each column in the dcmapplicationentity table.
		/// </summary>
		public static class Columns
		{
			/// <summary/>
			public static readonly IntegerColumn APPENTITYNUM = DatabaseColumn.Create<IntegerColumn>("appentitynum", _tableDef);
			/// <summary/>
			public static readonly CharColumn APPENTITYNAME = DatabaseColumn.Create<CharColumn>("appentityname", _tableDef);
			/// <summary/>
			public static readonly CharColumn APPENTITYTITLE = DatabaseColumn.Create<CharColumn>("appentitytitle", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn PDUMAXLENGTH = DatabaseColumn.Create<IntegerColumn>("pdumaxlength", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn MAXSIMASSOCIATION = DatabaseColumn.Create<IntegerColumn>("maxsimassociation", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn MAXREATTEMPTS = DatabaseColumn.Create<IntegerColumn>("maxreattempts", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn DCMTIMEOUTLENGTH = DatabaseColumn.Create<IntegerColumn>("dcmtimeoutlength", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary/>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { APPENTITYNUM, APPENTITYNAME, APPENTITYTITLE, PDUMAXLENGTH, MAXSIMASSOCIATION, MAXREATTEMPTS, DCMTIMEOUTLENGTH, FLAGS });
		}

		/// <summary>
		/// Defines the database names for the columns of the dcmapplicationentity table.
		/// </summary>
        public static class ColumnNames
        {
			/// <summary/>
			public const string APPENTITYNUM = "appentitynum";
			/// <summary/>
			public const string APPENTITYNAME = "appentityname";
			/// <summary/>
			public const string APPENTITYTITLE = "appentitytitle";
			/// <summary/>
			public const string PDUMAXLENGTH = "pdumaxlength";
			/// <summary/>
			public const string MAXSIMASSOCIATION = "maxsimassociation";
			/// <summary/>
			public const string MAXREATTEMPTS = "maxreattempts";
			/// <summary/>
			public const string DCMTIMEOUTLENGTH = "dcmtimeoutlength";
			/// <summary/>
			public const string FLAGS = "flags";
        }

		/// <summary/>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the single static definition, so every instance of this type reports the
			// same table, columns and indexes.
			return _tableDef;
		}

		#region Field properties

		/// <summary>
		/// Backing field for the primary key; it starts at 0, which SetMaxnumKey treats as no key
		/// assigned yet.
		/// </summary>
		long _appentitynum;
		/// <summary/>
		public long appentitynum
		{
			get
			{
			return this._appentitynum;
			}
			set
			{ 
			// The setter does not assign the field directly but passes it by reference with the
			// new value and the column name; that name is the same string used in initTableDef and
			// ColumnNames, so keep all three identical when renaming.
			this.setFieldIfDifferent<long>(ref this._appentitynum, value, "appentitynum");
			}
		}

		/// <summary>
		/// String columns start at the shared default string from Default rather than null, so a
		/// new object carries that value in appentityname and appentitytitle until they are set.
		/// </summary>
		string _appentityname = Default.ONBASE_DEFAULT_STRING;
		/// <summary/>
		public string appentityname
		{
			get
			{
			return this._appentityname;
			}
			set
			{ 
			this.setFieldIfDifferent<string>(ref this._appentityname, value, "appentityname");
			}
		}

		string _appentitytitle = Default.ONBASE_DEFAULT_STRING;
		/// <summary/>
		public string appentitytitle
		{
			get
			{
			return this._appentitytitle;
			}
			set
			{ 
			this.setFieldIfDifferent<string>(ref this._appentitytitle, value, "appentitytitle");
			}
		}

		/// <summary>
		/// Numeric columns other than the key default to 0 and are declared as Int64 in the table
		/// definition.
		/// </summary>
		long _pdumaxlength;
		/// <summary/>
		public long pdumaxlength
		{
			get
			{
			return this._pdumaxlength;
			}
			set
			{ 
			this.setFieldIfDifferent<long>(ref this._pdumaxlength, value, "pdumaxlength");
			}
		}

		long _maxsimassociation;
		/// <summary/>
		public long maxsimassociation
		{
			get
			{
			return this._maxsimassociation;
			}
			set
			{ 
			this.setFieldIfDifferent<long>(ref this._maxsimassociation, value, "maxsimassociation");
			}
		}

		long _maxreattempts;
		/// <summary/>
		public long maxreattempts
		{
			get
			{
			return this._maxreattempts;
			}
			set
			{ 
			this.setFieldIfDifferent<long>(ref this._maxreattempts, value, "maxreattempts");
			}
		}

		long _dcmtimeoutlength;
		/// <summary/>
		public long dcmtimeoutlength
		{
			get
			{
			return this._dcmtimeoutlength;
			}
			set
			{ 
			this.setFieldIfDifferent<long>(ref this._dcmtimeoutlength, value, "dcmtimeoutlength");
			}
		}

		/// <summary>
		/// flags is stored as a plain Int64; this class gives its bits no meaning.
		/// </summary>
		long _flags;
		/// <summary/>
		public long flags
		{
			get
			{
			return this._flags;
			}
			set
			{ 
			this.setFieldIfDifferent<long>(ref this._flags, value, "flags");
			}
		}

		#endregion

		#region Table name definition
		/// <summary>
		/// Cached result of TableName, null until the getter first runs.
		/// </summary>
		private static string _tableName;
		/// <summary/>
		public static string TableName
		{
			get
			{
				// The first call fills the cache from the class name, "dcmapplicationentity", the
				// same string initTableDef passes as the table name; threads racing here both
				// compute that same value.
				if(_tableName == null)
				{
					_tableName = (typeof(dcmapplicationentity)).Name;
				}

				return _tableName;
			}
		}
		#endregion
		#region Constructors
		/// <summary/>
		public dcmapplicationentity(){}
		#endregion

        /// <summary>
        /// Sets the legacy MAXNUM key for a new <see cref="dcmapplicationentity"/> object when no key has been set yet.
        /// </summary>
        /// <param name="dataSourceName">The data source name.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero marks a key that has not been assigned, so an object already holding a key
            // keeps it. For example, a new object with appentitynum 0 gets a generated key, while
            // one holding 12 stays at 12, and a second call never replaces a key generated by the
            // first.
            if (appentitynum == 0)
            {
                // The value comes from KeyGenerator for the given data source under
                // LegacyKeys.AppEntityNum, since the column is not an identity column the database
                // would fill.
                this.appentitynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AppEntityNum);
            }
        }

        /// <summary>
        /// Determines if non-standard key generation like UID, ID should be used.  Returns false.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        #region Table definition
		/// <summary>
		/// Called from the static initializer of _tableDef while that field is still null, so this
		/// method must not touch Columns, whose initializers read _tableDef.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			#region Columns
			// The array length must equal the number of columns filled below; Columns.All lists
			// the same eight columns in the same order.
			ColumnDefinition[] columns = new ColumnDefinition[8];

			columns[0] = new ColumnDefinition("appentitynum", DataType.Int64);
			// Property holds the backing field's identifier, underscore included, and must change
			// together with that field's name.
			columns[0].Property = "_appentitynum";
			// appentitynum is the only column marked primary; with IsIdentity false its value has
			// to be supplied on the object, which SetMaxnumKey does.
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// Only the key column carries a nonzero MaxNumKey; every other column below sets 0.
			columns[0].MaxNumKey = 774;

			// Fixed-length string column of 30 characters; appentitytitle below is 16.
			columns[1] = new ColumnDefinition("appentityname", DataType.StringFixedLength, 30);
			columns[1].Property = "_appentityname";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;

			columns[2] = new ColumnDefinition("appentitytitle", DataType.StringFixedLength, 16);
			columns[2].Property = "_appentitytitle";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;

			columns[3] = new ColumnDefinition("pdumaxlength", DataType.Int64);
			columns[3].Property = "_pdumaxlength";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;

			columns[4] = new ColumnDefinition("maxsimassociation", DataType.Int64);
			columns[4].Property = "_maxsimassociation";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;

			columns[5] = new ColumnDefinition("maxreattempts", DataType.Int64);
			columns[5].Property = "_maxreattempts";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;

			columns[6] = new ColumnDefinition("dcmtimeoutlength", DataType.Int64);
			columns[6].Property = "_dcmtimeoutlength";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;

			columns[7] = new ColumnDefinition("flags", DataType.Int64);
			columns[7].Property = "_flags";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;

			#endregion

			#region Indexes
			// A single index, unique, over the key column alone, placed in the same MISC space as
			// the table.
			IndexDefinition[] indexes = new IndexDefinition[ 1];
			indexes[0] = new IndexDefinition("dcmapplicationentity1", new ColumnDefinition[] { columns[ 0] }, DbSpace.MISC);indexes[ 0].IsUnique = true;
			#endregion

			// Bundles the table name, column array, index array, storage space and mapped type
			// into the definition that GetTableDefinition hands out.
			return new TableDefinition("dcmapplicationentity", columns, indexes, DbSpace.MISC, typeof(dcmapplicationentity), "dranerel");
		}
		#endregion

        #region InitializeColumns
        /// <summary>
        /// Initializes the columns with mapping actions.
        /// </summary>
        /// <param name="builder">The database column builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, so the mapper reads and writes this object's
            // backing fields by reference; each field is paired with the Columns constant built
            // from the same column name.
            builder.SetMapAction(mapper =>
            {
                mapper.MapColumn(ref this._appentitynum, Columns.APPENTITYNUM);
                mapper.MapColumn(ref this._appentityname, Columns.APPENTITYNAME);
                mapper.MapColumn(ref this._appentitytitle, Columns.APPENTITYTITLE);
                mapper.MapColumn(ref this._pdumaxlength, Columns.PDUMAXLENGTH);
                mapper.MapColumn(ref this._maxsimassociation, Columns.MAXSIMASSOCIATION);
                mapper.MapColumn(ref this._maxreattempts, Columns.MAXREATTEMPTS);
                mapper.MapColumn(ref this._dcmtimeoutlength, Columns.DCMTIMEOUTLENGTH);
                // A new column needs a line here as well as a property, a ColumnDefinition, a
                // Columns constant with an All entry, and a ColumnNames constant.
                mapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }
        #endregion
    }
}
