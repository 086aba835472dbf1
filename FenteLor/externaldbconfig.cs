/*
 * Maps one row of the externaldbconfig table onto a DataObject. Private fields hold the column
 * values, and the public properties read those fields directly while passing each write to
 * setFieldIfDifferent with the matching ColumnNames constant. The static table definition built by
 * initTableDef is returned by GetTableDefinition and also feeds the typed Columns descriptors,
 * which InitializeColumns binds to the same fields by reference. SetMaxnumKey fills the primary
 * key from KeyGenerator only while it is still zero, so callers that need a generated key must
 * call it before relying on externaldbcfgnum.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Serializable covers the instance fields only; the static table definition and the table-name
    /// cache belong to the type and are not written with an instance.
    /// </summary>
    [Serializable]
    public sealed class externaldbconfig : DataObject
    {
		#region Protected methods

		/// <summary>
		/// Returns the single definition created when the type is first initialized, so every
		/// instance reports the same columns, indexes and table name.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
        {
			return _tableDef;
        }

		#endregion


		#region Public properties

		/// <summary>
		/// Primary key. It stays 0 until a caller or SetMaxnumKey assigns it, and SetMaxnumKey
		/// treats 0 as unassigned.
		/// </summary>
		public long externaldbcfgnum
		{
			get { return _externaldbcfgnum; }
			set { setFieldIfDifferent(ref _externaldbcfgnum, value, ColumnNames.EXTERNALDBCFGNUM); }
		}

		public string odbcdatasource
		{
			get	{ return _odbcdatasource; }
			set { setFieldIfDifferent(ref _odbcdatasource, value, ColumnNames.ODBCDATASOURCE);	}
		}

		public string extschema
		{
			get	{ return _extschema; }
			set { setFieldIfDifferent(ref _extschema, value, ColumnNames.EXTSCHEMA);	}
		}

		public string extusername
		{
			get	{ return _extusername; }
			set { setFieldIfDifferent(ref _extusername, value, ColumnNames.EXTUSERNAME);	}
		}

		public string extpassword
		{
			get	{ return _extpassword; }
			set { setFieldIfDifferent(ref _extpassword, value, ColumnNames.EXTPASSWORD);	}
		}

		public long extsystemnum
		{
			get { return _extsystemnum; }
			set { setFieldIfDifferent(ref _extsystemnum, value, ColumnNames.EXTSYSTEMNUM); }
		}

		public string externaldbname
		{
			get	{ return _externaldbname; }
			set { setFieldIfDifferent(ref _externaldbname, value, ColumnNames.EXTERNALDBNAME);	}
		}

		/// <summary>
		/// This is the only non-key column with an index: externaldbconfig2, which initTableDef
		/// builds from columns[7].
		/// </summary>
		public long externaldbcfgtype
		{
			get { return _externaldbcfgtype; }
			set { setFieldIfDifferent(ref _externaldbcfgtype, value, ColumnNames.EXTERNALDBCFGTYPE); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
		}

		public string initvectordata
		{
			get	{ return _initvectordata; }
			set { setFieldIfDifferent(ref _initvectordata, value, ColumnNames.INITVECTORDATA);	}
		}

		public long cryptotype
		{
			get { return _cryptotype; }
			set { setFieldIfDifferent(ref _cryptotype, value, ColumnNames.CRYPTOTYPE); }
		}
		#endregion

		#region Data Object implementation

		/// <summary>
		/// Column name strings shared by the property setters, the Columns descriptors and
		/// initTableDef, so changing one value changes the name used in all three places.
		/// </summary>
		public static class ColumnNames
		{
    		public const string EXTERNALDBCFGNUM = "externaldbcfgnum";
    		public const string ODBCDATASOURCE = "odbcdatasource";
    		public const string EXTSCHEMA = "extschema";
    		public const string EXTUSERNAME = "extusername";
    		public const string EXTPASSWORD = "extpassword";
    		public const string EXTSYSTEMNUM = "extsystemnum";
    		public const string EXTERNALDBNAME = "externaldbname";
    		public const string EXTERNALDBCFGTYPE = "externaldbcfgtype";
    		public const string FLAGS = "flags";
    		public const string INITVECTORDATA = "initvectordata";
    		public const string CRYPTOTYPE = "cryptotype";
		}	

		/// <summary>
		/// Numeric fields start at 0 and string fields start at the shared default string constant,
		/// so a fresh instance has a known value in every column before anything is loaded or set.
		/// </summary>
		private long _externaldbcfgnum;
		private string _odbcdatasource = Common.Default.ONBASE_DEFAULT_STRING;
		private string _extschema = Common.Default.ONBASE_DEFAULT_STRING;
		private string _extusername = Common.Default.ONBASE_DEFAULT_STRING;
		private string _extpassword = Common.Default.ONBASE_DEFAULT_STRING;
		private long _extsystemnum;
		private string _externaldbname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _externaldbcfgtype;
		private long _flags;
		private string _initvectordata = Common.Default.ONBASE_DEFAULT_STRING;
		private long _cryptotype;

		private static string _tableName;
		/// <summary>
		/// Built lazily from the class name, which matches the "externaldbconfig" literal given to
		/// TableDefinition. Renaming the class would change this value but not that literal.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(externaldbconfig).Name;
				}

				return _tableName;
			}
		}

        /// <summary>
        /// Typed descriptors created from _tableDef; reading it here first runs the outer type's
        /// static initializer, so the definition exists before any descriptor is made.
        /// IntegerColumn pairs with DataType.Integer and CharColumn with DataType.VarChar in
        /// initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn EXTERNALDBCFGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTERNALDBCFGNUM, _tableDef);
            public static readonly CharColumn ODBCDATASOURCE = DatabaseColumn.Create<CharColumn>(ColumnNames.ODBCDATASOURCE, _tableDef);
            public static readonly CharColumn EXTSCHEMA = DatabaseColumn.Create<CharColumn>(ColumnNames.EXTSCHEMA, _tableDef);
            public static readonly CharColumn EXTUSERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.EXTUSERNAME, _tableDef);
            public static readonly CharColumn EXTPASSWORD = DatabaseColumn.Create<CharColumn>(ColumnNames.EXTPASSWORD, _tableDef);
            public static readonly IntegerColumn EXTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTSYSTEMNUM, _tableDef);
            public static readonly CharColumn EXTERNALDBNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.EXTERNALDBNAME, _tableDef);
            public static readonly IntegerColumn EXTERNALDBCFGTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTERNALDBCFGTYPE, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>(ColumnNames.INITVECTORDATA, _tableDef);
            public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CRYPTOTYPE, _tableDef);
            /// <summary>
            /// Static initializers run in textual order, so All must stay below the eleven single
            /// columns; placed above them, it would receive null entries.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(EXTERNALDBCFGNUM,
                                                                          ODBCDATASOURCE,
                                                                          EXTSCHEMA,
                                                                          EXTUSERNAME,
                                                                          EXTPASSWORD,
                                                                          EXTSYSTEMNUM,
                                                                          EXTERNALDBNAME,
                                                                          EXTERNALDBCFGTYPE,
                                                                          FLAGS,
                                                                          INITVECTORDATA,
                                                                          CRYPTOTYPE);
        }
		/// <summary>
		/// The map action captures this instance, so each MapColumn call binds one of its own
		/// fields by reference to the descriptor of the same name, in the same order as the column
		/// array in initTableDef.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
            {
				objectMapper.MapColumn(ref _externaldbcfgnum, Columns.EXTERNALDBCFGNUM);
				objectMapper.MapColumn(ref _odbcdatasource, Columns.ODBCDATASOURCE);
				objectMapper.MapColumn(ref _extschema, Columns.EXTSCHEMA);
				objectMapper.MapColumn(ref _extusername, Columns.EXTUSERNAME);
				objectMapper.MapColumn(ref _extpassword, Columns.EXTPASSWORD);
				objectMapper.MapColumn(ref _extsystemnum, Columns.EXTSYSTEMNUM);
				objectMapper.MapColumn(ref _externaldbname, Columns.EXTERNALDBNAME);
				objectMapper.MapColumn(ref _externaldbcfgtype, Columns.EXTERNALDBCFGTYPE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
				objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
			});
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Generates a key only for a zero key. A new object with externaldbcfgnum 0 gets
		/// KeyGenerator's ExternalDBConfigNum value for dataSourceName, while an object already
		/// holding 42 keeps 42. A second call after generation changes nothing.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (externaldbcfgnum == 0)
			{
				externaldbcfgnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExternalDBConfigNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
		    get
		    {
		        return false;
		    }
		}

        /// <summary>
        /// Builds the schema once for _tableDef. The key column is the only one marked IsPrimary
        /// and the only one with a nonzero MaxNumKey, and no column is an identity, so the object
        /// must supply its key value, as SetMaxnumKey does. VarChar lengths run from 40 for
        /// extschema to 255 for extpassword and initvectordata.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Each Property string repeats the name of the private field it describes, so renaming
            // a field means updating the matching string.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition(ColumnNames.EXTERNALDBCFGNUM, DataType.Integer){Property="_externaldbcfgnum", IsPrimary=true, IsIdentity=false, MaxNumKey = 913}
                ,new ColumnDefinition(ColumnNames.ODBCDATASOURCE, DataType.VarChar, 100){Property="_odbcdatasource", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
                ,new ColumnDefinition(ColumnNames.EXTSCHEMA, DataType.VarChar, 40){Property="_extschema", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
                ,new ColumnDefinition(ColumnNames.EXTUSERNAME, DataType.VarChar, 100){Property="_extusername", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
                ,new ColumnDefinition(ColumnNames.EXTPASSWORD, DataType.VarChar, 255){Property="_extpassword", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
                ,new ColumnDefinition(ColumnNames.EXTSYSTEMNUM, DataType.Integer){Property="_extsystemnum", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
                ,new ColumnDefinition(ColumnNames.EXTERNALDBNAME, DataType.VarChar, 60){Property="_externaldbname", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
                ,new ColumnDefinition(ColumnNames.EXTERNALDBCFGTYPE, DataType.Integer){Property="_externaldbcfgtype", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
                ,new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer){Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
                ,new ColumnDefinition(ColumnNames.INITVECTORDATA, DataType.VarChar, 255){Property="_initvectordata", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
                ,new ColumnDefinition(ColumnNames.CRYPTOTYPE, DataType.Integer){Property="_cryptotype", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
            };
            // Indexes pick columns by array position: columns[0] is externaldbcfgnum (unique) and
            // columns[7] is externaldbcfgtype. Inserting or reordering entries above would
            // retarget them.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("externaldbconfig1", new[] {columns[0]}, DbSpace.Data){IsUnique=true},
                new IndexDefinition("externaldbconfig2", new[] {columns[7]}, DbSpace.Data),
            };
            // The table and both indexes go into DbSpace.Data. The table name literal here must
            // agree with TableName.
            return new TableDefinition ("externaldbconfig", columns, indexes, DbSpace.Data, typeof(externaldbconfig), "dranerel");
        }
        #endregion

    }
}
