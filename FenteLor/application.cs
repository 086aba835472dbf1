/*
 * Maps one row of the application table to an object. Eight private fields hold the row's values,
 * public properties read them and send every write through setFieldIfDifferent with the column's
 * name, and InitializeColumns binds each field by reference to its matching Columns entry. The
 * static _tableDef is built by initTableDef during type initialization, and every Columns object
 * is created from it. Each column name is spelled out in four places (setter strings, Columns,
 * ColumnNames, initTableDef), and these must stay identical. SetMaxnumKey fills appnum from the
 * legacy key generator only while it is still zero, so a key the caller set is kept.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Description for table application
    /// </summary>
    [Serializable]
    public sealed class application : DataObject
    {


    	/// <summary>
    	/// Primary key. SetMaxnumKey treats zero as "no key yet" and replaces it, so zero is never
    	/// kept as a real key once that method runs.
    	/// </summary>
    	private long _appnum;

    	/// <summary>
    	/// The string fields start at the shared default string constant instead of the language
    	/// default, so every text column of a fresh object holds that constant until it is set.
    	/// </summary>
    	private string _appname = Default.ONBASE_DEFAULT_STRING;

    	private string _apppath = Default.ONBASE_DEFAULT_STRING;

    	private string _uncpath = Default.ONBASE_DEFAULT_STRING;

    	private string _uncbackpath = Default.ONBASE_DEFAULT_STRING;

    	/// <summary>
    	/// Stored in an INT column. No bit meanings are defined or checked in this class.
    	/// </summary>
    	private long _flags;

    	private string _appversion = Default.ONBASE_DEFAULT_STRING;

    	private string _apphash = Default.ONBASE_DEFAULT_STRING;

    	#region Properties

        /// <summary>
        /// Virtual get table definition method for this instance
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static definition, so all objects of this type share
            // one schema object.
            return _tableDef;
        }
        public long appnum
        {
    		get
    		{ 
                return _appnum;
    		}
    		set
    		{
    			// The string passed here must equal the column name used in Columns and
    			// initTableDef. The other setters follow the same pattern with their own names.
    			setFieldIfDifferent(ref _appnum, value, "appnum");
    		}
        }

        public string appname
        {
    		get
    		{ 
                return _appname;
    		}
    		set
    		{
    			setFieldIfDifferent(ref _appname, value, "appname");
    		}
        }

        public string apppath
        {
    		get
    		{ 
                return _apppath;
    		}
    		set
    		{
    			setFieldIfDifferent(ref _apppath, value, "apppath");
    		}
        }

        public string uncpath
        {
    		get
    		{ 
                return _uncpath;
    		}
    		set
    		{
    			setFieldIfDifferent(ref _uncpath, value, "uncpath");
    		}
        }

        public string uncbackpath
        {
    		get
    		{ 
                return _uncbackpath;
    		}
    		set
    		{
    			setFieldIfDifferent(ref _uncbackpath, value, "uncbackpath");
    		}
        }

        public long flags
        {
    		get
    		{ 
                return _flags;
    		}
    		set
    		{
    			setFieldIfDifferent(ref _flags, value, "flags");
    		}
        }

        public string appversion
        {
    		get
    		{ 
                return _appversion;
    		}
    		set
    		{
    			setFieldIfDifferent(ref _appversion, value, "appversion");
    		}
        }

        public string apphash
        {
    		get
    		{ 
                return _apphash;
    		}
    		set
    		{
    			setFieldIfDifferent(ref _apphash, value, "apphash");
    		}
        }

        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    // typeof(application).Name yields the class name, "application", which is
                    // computed on the first call and then served from _tableName.
                    _tableName = typeof(application).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper receives each field by reference, so it can read and write the backing
            // fields directly rather than going through the property setters.
            builder.SetMapAction(objectMapper =>
            {
                // Each field must be paired with the column of the same name. A mismatched pair
                // would load one column's value into another field.
                objectMapper.MapColumn(ref _appnum, Columns.APPNUM);
                objectMapper.MapColumn(ref _appname, Columns.APPNAME);
                objectMapper.MapColumn(ref _apppath, Columns.APPPATH);
                objectMapper.MapColumn(ref _uncpath, Columns.UNCPATH);
                objectMapper.MapColumn(ref _uncbackpath, Columns.UNCBACKPATH);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _appversion, Columns.APPVERSION);
                objectMapper.MapColumn(ref _apphash, Columns.APPHASH);
            });
        }

        #endregion

    	#region Methods

    	/// <summary>
    	/// Set the maxnum key column
    	/// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {

            // Example: a new object with appnum 0 gets a generated key, while an object already
            // holding 57 keeps it. Calling this a second time therefore leaves the key unchanged.
            if (appnum == 0)
            {
                // Assigning through the property rather than the field sends the generated key
                // through setFieldIfDifferent like any other change.
                appnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.Application);
    		}
        }

    	#endregion

    	#region Static Methods

    	/// <summary>
    	/// Returns false if this table uses the old table for keys, true if not.
    	/// </summary>
    	public override bool UseNonStandardKeyGeneration
    	{
    		get
    		{
    			// Constant false. The other three tables in this document return the same.
    			return false;
    		}
    	}

    	#endregion

    	#region Table Declarations

        /// <summary>
        /// Provides access to the static instance of column names.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading any of these fields first runs application's static initialization, because
            /// they read its private _tableDef, so the definition exists before the columns are
            /// created from it.
            /// </summary>
            public static readonly IntegerColumn APPNUM = DatabaseColumn.Create<IntegerColumn>("appnum", _tableDef);
            public static readonly CharColumn APPNAME = DatabaseColumn.Create<CharColumn>("appname", _tableDef);
            public static readonly CharColumn APPPATH = DatabaseColumn.Create<CharColumn>("apppath", _tableDef);
            public static readonly CharColumn UNCPATH = DatabaseColumn.Create<CharColumn>("uncpath", _tableDef);
            public static readonly CharColumn UNCBACKPATH = DatabaseColumn.Create<CharColumn>("uncbackpath", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn APPVERSION = DatabaseColumn.Create<CharColumn>("appversion", _tableDef);
            public static readonly CharColumn APPHASH = DatabaseColumn.Create<CharColumn>("apphash", _tableDef);
            /// <summary>
            /// All groups the eight column objects above. A column added to the table must also be
            /// added here, or All will omit it.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                    APPNUM,
                    APPNAME,
                    APPPATH,
                    UNCPATH,
                    UNCBACKPATH,
                    FLAGS,
                    APPVERSION,
                    APPHASH});
        }

        /// <summary>
        /// Provides access to the static instance of column names.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are const, so their text is copied into calling code at compile time. Renaming
            /// one means rebuilding callers, and the text must match the column names in Columns
            /// and initTableDef.
            /// </summary>
            public const string APPNUM = "appnum";
            public const string APPNAME = "appname";
            public const string APPPATH = "apppath";
            public const string UNCPATH = "uncpath";
            public const string UNCBACKPATH = "uncbackpath";
            public const string FLAGS = "flags";
            public const string APPVERSION = "appversion";
            public const string APPHASH = "apphash";
        }



    	#endregion
    	#region TableDefinition

    	/// <summary>
    	/// Built once during type initialization and shared by GetTableDefinition and every Columns
    	/// object.
    	/// </summary>
    	[NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

    	private static string _tableName;
    	internal static TableDefinition initTableDef()
    	{

    		// Each ColumnDefinition's Property names the private field it backs, so renaming a
    		// field also requires renaming the matching Property string.
    		ColumnDefinition[] tableColumns = new ColumnDefinition[]
			{
				new ColumnDefinition("appnum", Meldanix.Data.DataType.INT)
				{
					// appnum is the only primary key column and the only column with a nonzero
					// MaxNumKey; every other column sets 0.
					Property ="_appnum",
					IsPrimary =true,
					IsIdentity =false,
					MaxNumKey=103
				},
				new ColumnDefinition("appname", Meldanix.Data.DataType.CHAR, 60)
				{
					Property ="_appname",
					IsPrimary =false,
					IsIdentity =false,
					MaxNumKey=0
				},
				new ColumnDefinition("apppath", Meldanix.Data.DataType.CHAR, 255)
				{
					Property ="_apppath",
					IsPrimary =false,
					IsIdentity =false,
					MaxNumKey=0
				},
				new ColumnDefinition("uncpath", Meldanix.Data.DataType.CHAR, 255)
				{
					Property ="_uncpath",
					IsPrimary =false,
					IsIdentity =false,
					MaxNumKey=0
				},
				new ColumnDefinition("uncbackpath", Meldanix.Data.DataType.CHAR, 255)
				{
					Property ="_uncbackpath",
					IsPrimary =false,
					IsIdentity =false,
					MaxNumKey=0
				},
				new ColumnDefinition("flags", Meldanix.Data.DataType.INT)
				{
					Property ="_flags",
					IsPrimary =false,
					IsIdentity =false,
					MaxNumKey=0
				},
				new ColumnDefinition("appversion", Meldanix.Data.DataType.CHAR, 20)
				{
					Property ="_appversion",
					IsPrimary =false,
					IsIdentity =false,
					MaxNumKey=0
				},
				new ColumnDefinition("apphash", Meldanix.Data.DataType.CHAR, 50)
				{
					Property ="_apphash",
					IsPrimary =false,
					IsIdentity =false,
					MaxNumKey=0
				},
			};
    		// The single index, application1, covers tableColumns[2], which is apppath. The index
    		// refers to the column by array position, so reordering tableColumns changes which
    		// column is indexed.
    		IndexDefinition[] tableIndexes = new IndexDefinition[]
			{
				new IndexDefinition("application1", 
					new ColumnDefinition[] {tableColumns[2]}, DbSpace.Default),
			};

			// The table name and the "dranerel" owner string are literals here. They must agree with
			// TableName and with the database.
			return new TableDefinition("application",
				tableColumns, tableIndexes, DbSpace.Default, typeof(application), "dranerel");
    	}

        /// <summary>
        /// Parameterless constructor; all fields keep their initializer values.
        /// </summary>
        public application()
        {
        }

        #endregion
    }
}
