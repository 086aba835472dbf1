/*
 * Maps one row of the dcmlocalendpoint table onto an object holding a numeric key, a name, an
 * address string, a port, a URI string, flags and an appentitynum value. initTableDef builds a
 * static TableDefinition once, describing the seven columns and a unique index on
 * localendpointnum. The nested Columns and ColumnNames classes repeat those names for queries.
 * Setters pass each change with its column name to setFieldIfDifferent, InitializeColumns binds
 * every backing field to its Columns entry, and SetMaxnumKey fills localendpointnum from
 * KeyGenerator while it is still 0.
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

	[System.Serializable()]
	public sealed class dcmlocalendpoint : DataObject
	{
		#region Primary Key Data Member and Property
		/// <summary>
		/// One definition per process, shared by all instances and read by the Columns
		/// initializers.
		/// </summary>
		[System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		#endregion

		/// <summary>
		/// Defines constants for each column in the dcmlocalendpoint table.
		/// </summary>
		public static class Columns
		{
			/// <summary/>
			public static readonly IntegerColumn LOCALENDPOINTNUM = DatabaseColumn.Create<IntegerColumn>("localendpointnum", _tableDef);
			/// <summary/>
			public static readonly CharColumn LOCALENDPOINTNAME = DatabaseColumn.Create<CharColumn>("localendpointname", _tableDef);
			/// <summary/>
			public static readonly CharColumn DCMIPADDRESS = DatabaseColumn.Create<CharColumn>("dcmipaddress", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn DCMPORT = DatabaseColumn.Create<IntegerColumn>("dcmport", _tableDef);
			/// <summary/>
			public static readonly CharColumn DCMURI = DatabaseColumn.Create<CharColumn>("dcmuri", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn APPENTITYNUM = DatabaseColumn.Create<IntegerColumn>("appentitynum", _tableDef);
			/// <summary/>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { LOCALENDPOINTNUM, LOCALENDPOINTNAME, DCMIPADDRESS, DCMPORT, DCMURI, FLAGS, APPENTITYNUM });
		}

		/// <summary>
		/// Defines the database names for the columns of the dcmlocalendpoint table.
		/// </summary>
        public static class ColumnNames
        {
			/// <summary/>
			public const string LOCALENDPOINTNUM = "localendpointnum";
			/// <summary/>
			public const string LOCALENDPOINTNAME = "localendpointname";
			/// <summary/>
			public const string DCMIPADDRESS = "dcmipaddress";
			/// <summary/>
			public const string DCMPORT = "dcmport";
			/// <summary/>
			public const string DCMURI = "dcmuri";
			/// <summary/>
			public const string FLAGS = "flags";
			/// <summary/>
			public const string APPENTITYNUM = "appentitynum";
        }

		/// <summary/>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Every instance returns this same static definition.
			return _tableDef;
		}

		#region Field properties

		/// <summary>
		/// Primary key backing field; 0 means no key has been assigned, which SetMaxnumKey checks.
		/// </summary>
		long _localendpointnum;
		/// <summary/>
		public long localendpointnum
		{
			get
			{
			return this._localendpointnum;
			}
			set
			{ 
			this.setFieldIfDifferent<long>(ref this._localendpointnum, value, "localendpointnum");
			}
		}

		string _localendpointname = Default.ONBASE_DEFAULT_STRING;
		/// <summary/>
		public string localendpointname
		{
			get
			{
			return this._localendpointname;
			}
			set
			{ 
			this.setFieldIfDifferent<string>(ref this._localendpointname, value, "localendpointname");
			}
		}

		/// <summary>
		/// Fixed-length text of 15 characters in the table; this class neither parses nor checks
		/// the value.
		/// </summary>
		string _dcmipaddress = Default.ONBASE_DEFAULT_STRING;
		/// <summary/>
		public string dcmipaddress
		{
			get
			{
			return this._dcmipaddress;
			}
			set
			{ 
			this.setFieldIfDifferent<string>(ref this._dcmipaddress, value, "dcmipaddress");
			}
		}

		/// <summary>
		/// Stored as Int64 with no range check here, so any long value set on the property reaches
		/// the column.
		/// </summary>
		long _dcmport;
		/// <summary/>
		public long dcmport
		{
			get
			{
			return this._dcmport;
			}
			set
			{ 
			this.setFieldIfDifferent<long>(ref this._dcmport, value, "dcmport");
			}
		}

		string _dcmuri = Default.ONBASE_DEFAULT_STRING;
		/// <summary/>
		public string dcmuri
		{
			get
			{
			return this._dcmuri;
			}
			set
			{ 
			this.setFieldIfDifferent<string>(ref this._dcmuri, value, "dcmuri");
			}
		}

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

		/// <summary>
		/// Shares its column name with the key of dcmapplicationentity, but no index or constraint
		/// in this definition links the two tables.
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
			this.setFieldIfDifferent<long>(ref this._appentitynum, value, "appentitynum");
			}
		}

		#endregion

		#region Table name definition
		/// <summary>
		/// Cached result of TableName, null until first read.
		/// </summary>
		private static string _tableName;
		/// <summary/>
		public static string TableName
		{
			get
			{
				// Fills the cache from the class name, equal to the table name passed in
				// initTableDef.
				if(_tableName == null)
				{
					_tableName = (typeof(dcmlocalendpoint)).Name;
				}

				return _tableName;
			}
		}
		#endregion
		#region Constructors
		/// <summary/>
		public dcmlocalendpoint(){}
		#endregion

        /// <summary>
        /// Sets the legacy MAXNUM key for a new <see cref="dcmlocalendpoint"/> object when no key has been set yet.
        /// </summary>
        /// <param name="dataSourceName">The data source name.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced, so an already keyed or loaded object keeps its value. A
            // new object at 0 gets a generated number, one at 7 stays at 7, and repeated calls
            // keep the first generated key.
            if (localendpointnum == 0)
            {
                // Draws the key from KeyGenerator for the given data source under
                // LegacyKeys.LocalEndPointNum, since the column is not an identity column.
                this.localendpointnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LocalEndPointNum);
            }
        }

        /// <summary>
        /// Determines if non-standard key generation like UID, ID should be used.  Returns false.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        #region Table definition
		/// <summary>
		/// Runs during static initialization while _tableDef is still null, so it must not reach
		/// into Columns.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			#region Columns
			// Length 7 must match the columns filled below and Columns.All.
			ColumnDefinition[] columns = new ColumnDefinition[7];

			columns[0] = new ColumnDefinition("localendpointnum", DataType.Int64);
			columns[0].Property = "_localendpointnum";
			// The only primary column; it is not an identity, so SetMaxnumKey supplies its value.
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// Only the key column carries a nonzero MaxNumKey; the rest set 0.
			columns[0].MaxNumKey = 773;

			columns[1] = new ColumnDefinition("localendpointname", DataType.StringFixedLength, 30);
			columns[1].Property = "_localendpointname";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;

			columns[2] = new ColumnDefinition("dcmipaddress", DataType.StringFixedLength, 15);
			columns[2].Property = "_dcmipaddress";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;

			columns[3] = new ColumnDefinition("dcmport", DataType.Int64);
			columns[3].Property = "_dcmport";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;

			// Fixed-length string of 64 characters; localendpointname above is 30.
			columns[4] = new ColumnDefinition("dcmuri", DataType.StringFixedLength, 64);
			columns[4].Property = "_dcmuri";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;

			columns[5] = new ColumnDefinition("flags", DataType.Int64);
			columns[5].Property = "_flags";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;

			columns[6] = new ColumnDefinition("appentitynum", DataType.Int64);
			columns[6].Property = "_appentitynum";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;

			#endregion

			#region Indexes
			// A single unique index over the key column alone, in the same MISC space as the
			// table.
			IndexDefinition[] indexes = new IndexDefinition[ 1];
			indexes[0] = new IndexDefinition("dcmlocalendpoint1", new ColumnDefinition[] { columns[ 0] }, DbSpace.MISC);indexes[ 0].IsUnique = true;
			#endregion

			// Bundles the pieces into the definition returned by GetTableDefinition.
			return new TableDefinition("dcmlocalendpoint", columns, indexes, DbSpace.MISC, typeof(dcmlocalendpoint), "dranerel");
		}
		#endregion

        #region InitializeColumns
        /// <summary>
        /// Initializes the columns with mapping actions.
        /// </summary>
        /// <param name="builder">The database column builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance and binds each backing field by reference to its
            // Columns constant.
            builder.SetMapAction(mapper =>
            {
                mapper.MapColumn(ref this._localendpointnum, Columns.LOCALENDPOINTNUM);
                mapper.MapColumn(ref this._localendpointname, Columns.LOCALENDPOINTNAME);
                mapper.MapColumn(ref this._dcmipaddress, Columns.DCMIPADDRESS);
                mapper.MapColumn(ref this._dcmport, Columns.DCMPORT);
                mapper.MapColumn(ref this._dcmuri, Columns.DCMURI);
                mapper.MapColumn(ref this._flags, Columns.FLAGS);
                // A new column needs a line here as well as its property, ColumnDefinition,
                // Columns and All entry, and ColumnNames constant.
                mapper.MapColumn(ref this._appentitynum, Columns.APPENTITYNUM);
            });
        }
        #endregion
    }
}
