/*
 * Maps one row of the lbimsusergroup table: a group number and name, a customer number, a
 * privilege field and four result limits. It follows the same layout as the other table classes:
 * initTableDef builds a shared definition once, Columns binds typed columns to it, and
 * InitializeColumns ties each backing field to its column. Unlike the settings table, usergroupnum
 * is the primary column, and SetMaxnumKey fills it from the legacy key generator while it is still
 * 0. The definition declares two indexes, one on usergroupnum and one on customernum.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Object class for Security Group level accounting
	/// </summary>
	[System.Serializable]
	public sealed class lbimsusergroup : DataObject
	{
        /// <summary>
        /// Must exist before Columns is used, because Columns reads it during its own static
        /// initialization.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Class containing the column definitions for the table.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERGROUPNUM, _tableDef);
            /// <summary>
            /// usergroupname is the only text column here; CharColumn matches the Char, 255
            /// definition in initTableDef.
            /// </summary>
            public static readonly CharColumn USERGROUPNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.USERGROUPNAME, _tableDef);
            public static readonly IntegerColumn CUSTOMERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CUSTOMERNUM, _tableDef);
            public static readonly IntegerColumn USERPRIVILEGE0 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERPRIVILEGE0, _tableDef);
            public static readonly IntegerColumn RESULTSCHUNK = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RESULTSCHUNK, _tableDef);
            public static readonly IntegerColumn DOCRESULTSCHUNK = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DOCRESULTSCHUNK, _tableDef);
            public static readonly IntegerColumn MAXRESULTS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAXRESULTS, _tableDef);
            public static readonly IntegerColumn MAXDOCRESULTS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAXDOCRESULTS, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				USERGROUPNUM,
				USERGROUPNAME,
				CUSTOMERNUM,
				USERPRIVILEGE0,
				RESULTSCHUNK,
				DOCRESULTSCHUNK,
				MAXRESULTS,
				MAXDOCRESULTS
			});
        }

        /// <summary>
        /// Class containing the column names for the table.
        /// </summary>
        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string USERGROUPNAME = "usergroupname";
            public const string CUSTOMERNUM = "customernum";
            public const string USERPRIVILEGE0 = "userprivilege0";
            public const string RESULTSCHUNK = "resultschunk";
            public const string DOCRESULTSCHUNK = "docresultschunk";
            public const string MAXRESULTS = "maxresults";
            public const string MAXDOCRESULTS = "maxdocresults";
        }
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		/// <summary>
		/// A value of 0 means no key has been assigned yet. SetMaxnumKey checks for exactly that
		/// value, so an object holding 0 gets a new number on its next call.
		/// </summary>
		private long _usergroupnum = default;
        public long usergroupnum
        {
            get { return _usergroupnum; }
            set { setFieldIfDifferent(ref _usergroupnum, value, nameof(usergroupnum)); }
        }	//DATABASE:usergroupnum INTEGER
		
		/// <summary>
		/// Starts at the shared string default from Common.Default rather than null.
		/// </summary>
		private string _usergroupname = Common.Default.ONBASE_DEFAULT_STRING;
        public string usergroupname
        {
            get { return _usergroupname; }
            set { setFieldIfDifferent(ref _usergroupname, value, nameof(usergroupname)); }
        }	//DATABASE:usergroupname CHAR 255
		
		private long _customernum = default;
        public long customernum
        {
            get { return _customernum; }
            set { setFieldIfDifferent(ref _customernum, value, nameof(customernum)); }
        }	//DATABASE:customernum INTEGER
		
		private long _userprivilege0 = default;
        public long userprivilege0
        {
            get { return _userprivilege0; }
            set { setFieldIfDifferent(ref _userprivilege0, value, nameof(userprivilege0)); }
        }	//DATABASE:userprivilege0 INTEGER
		
		private long _resultschunk = default;
        public long resultschunk
        {
            get { return _resultschunk; }
            set { setFieldIfDifferent(ref _resultschunk, value, nameof(resultschunk)); }
        }	//DATABASE:resultschunk INTEGER
		
		private long _docresultschunk = default;
        public long docresultschunk
        {
            get { return _docresultschunk; }
            set { setFieldIfDifferent(ref _docresultschunk, value, nameof(docresultschunk)); }
        }	//DATABASE:docresultschunk INTEGER
		
		private long _maxresults = default;
        public long maxresults
        {
            get { return _maxresults; }
            set { setFieldIfDifferent(ref _maxresults, value, nameof(maxresults)); }
        }	//DATABASE:maxresults INTEGER
		
		private long _maxdocresults = default;
        public long maxdocresults
        {
            get { return _maxdocresults; }
            set { setFieldIfDifferent(ref _maxdocresults, value, nameof(maxdocresults)); }
        }	//DATABASE:maxdocresults INTEGER
		
		private static string _tableName;
		/// <summary>
		/// Lazily cached type name, equal to the table name literal used in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(lbimsusergroup).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Maps the eight fields in the same order as the definition array and Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _usergroupname, Columns.USERGROUPNAME);
				objectMapper.MapColumn(ref _customernum, Columns.CUSTOMERNUM);
				objectMapper.MapColumn(ref _userprivilege0, Columns.USERPRIVILEGE0);
				objectMapper.MapColumn(ref _resultschunk, Columns.RESULTSCHUNK);
				objectMapper.MapColumn(ref _docresultschunk, Columns.DOCRESULTSCHUNK);
				objectMapper.MapColumn(ref _maxresults, Columns.MAXRESULTS);
				objectMapper.MapColumn(ref _maxdocresults, Columns.MAXDOCRESULTS);
			});
		}
		
        /// <summary>
        /// Generates a key only while usergroupnum holds 0, the long default. For example, a new
        /// group with usergroupnum 0 gets the value KeyGenerator.GenerateLegacyKey returns for
        /// dataSourceName and LegacyKeys.Group. A group already set to 42 stays 42, so repeat calls
        /// draw no further key as long as the generated value was not 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (usergroupnum == default)
            {
                // Assigns through the property, so the new key goes through setFieldIfDifferent
                // like any other write.
                usergroupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.Group);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;

		/// <summary>
		/// Only column 0, usergroupnum, is primary, and it carries MaxNumKey 4; every other column
		/// is non-primary with MaxNumKey 0. As in the other classes, each Property string must
		/// match a backing field name.
		/// </summary>
		internal static TableDefinition initTableDef() {
			ColumnDefinition []column = new ColumnDefinition[8];
			column[0] = new ColumnDefinition("usergroupnum", DataType.Integer);
			column[0].Property = "_usergroupnum";
			column[0].IsPrimary = true;
			column[0].IsIdentity = false;
			column[0].MaxNumKey = 4;
			column[1] = new ColumnDefinition("usergroupname", DataType.Char, 255);
			column[1].Property = "_usergroupname";
			column[1].IsPrimary = false;
			column[1].IsIdentity = false;
			column[1].MaxNumKey = 0;
			column[2] = new ColumnDefinition("customernum", DataType.Integer);
			column[2].Property = "_customernum";
			column[2].IsPrimary = false;
			column[2].IsIdentity = false;
			column[2].MaxNumKey = 0;
			column[3] = new ColumnDefinition("userprivilege0", DataType.Integer);
			column[3].Property = "_userprivilege0";
			column[3].IsPrimary = false;
			column[3].IsIdentity = false;
			column[3].MaxNumKey = 0;
			column[4] = new ColumnDefinition("resultschunk", DataType.Integer);
			column[4].Property = "_resultschunk";
			column[4].IsPrimary = false;
			column[4].IsIdentity = false;
			column[4].MaxNumKey = 0;
			column[5] = new ColumnDefinition("docresultschunk", DataType.Integer);
			column[5].Property = "_docresultschunk";
			column[5].IsPrimary = false;
			column[5].IsIdentity = false;
			column[5].MaxNumKey = 0;
			column[6] = new ColumnDefinition("maxresults", DataType.Integer);
			column[6].Property = "_maxresults";
			column[6].IsPrimary = false;
			column[6].IsIdentity = false;
			column[6].MaxNumKey = 0;
			column[7] = new ColumnDefinition("maxdocresults", DataType.Integer);
			column[7].Property = "_maxdocresults";
			column[7].IsPrimary = false;
			column[7].IsIdentity = false;
			column[7].MaxNumKey = 0;

			// Two single-column indexes: lbimsusergroup1 on usergroupnum (column 0) and
			// lbimsusergroup2 on customernum (column 2). The columns are picked by array position,
			// so reordering the array above changes which column each index covers.
			IndexDefinition[] index = new IndexDefinition[2];
			index[0] = new IndexDefinition("lbimsusergroup1", new ColumnDefinition[] {column[0]}, DbSpace.Data4K);
			index[1] = new IndexDefinition("lbimsusergroup2", new ColumnDefinition[] {column[2]}, DbSpace.Data4K);
			return new TableDefinition("lbimsusergroup", column, index, DbSpace.Data4K, typeof(lbimsusergroup), "dranerel");
		}

		/// <summary>
		/// Parameterless constructor; usergroupnum stays 0 until it is set or generated.
		/// </summary>
		public lbimsusergroup() : base() {}
	}
}
