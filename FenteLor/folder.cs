/*
 * Defines the "folder" table for the Meldanix.Data layer and the data object that holds one row of
 * it. initTableDef builds the table definition once, when the type is first initialized. The
 * Columns and ColumnNames classes and the backing fields all point back to that shared definition
 * by column name. InitializeColumns binds each backing field to its column for the object mapper.
 * Property setters route every change through setFieldIfDifferent with the column's name.
 * SetMaxnumKey fills in the primary key from the legacy counter when it is still 0.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    using FenteLor.Common;
    
    /// <summary>
    /// Sealed data object for one folder row; all instances share one table definition, and per-row
    /// state lives only in the private backing fields.
    /// </summary>
    [Serializable()]
    public sealed class folder : Meldanix.Data.DataObject
    {

        #region Static Declarations
        
        /// <summary>
        /// Typed column handles for query building, each created against _tableDef; the first
        /// access to Columns reads folder._tableDef, which runs folder's type initializer first, so
        /// the definition exists before any handle is built.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn FOLDERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("foldernum", _tableDef);
            public static readonly CharColumn FOLDERNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("foldername", _tableDef);
            public static readonly IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn PARENTFOLDERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("parentfoldernum", _tableDef);
            public static readonly DateTimeColumn FOLDERCREATEDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("foldercreatedate", _tableDef);
            public static readonly DateTimeColumn DATEMODIFIED = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("datemodified", _tableDef);
            public static readonly IntegerColumn FOLDERTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("foldertypenum", _tableDef);
            public static readonly IntegerColumn NUMBERNOTES = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("numbernotes", _tableDef);
            public static readonly IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn EYESONLY = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("eyesonly", _tableDef);
            public static readonly IntegerColumn MANAGEDSTATUS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("managedstatus", _tableDef);
            public static readonly IntegerColumn RESERVEDOC = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("reservedoc", _tableDef);
            public static readonly IntegerColumn RESERVEFOLDER = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("reservefolder", _tableDef);
            public static readonly DateTimeColumn ENDDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("enddate", _tableDef);
            public static readonly DateTimeColumn STARTDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("startdate", _tableDef);
            public static readonly IntegerColumn SEALED = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("sealed", _tableDef);
            /// <summary>
            /// All groups the 17 column handles in the same order as initTableDef, so a new column
            /// must be added to this list as well as to the definition.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(
            FOLDERNUM,
            FOLDERNAME,
            STATUS,
            BATCHNUM,
            PARENTFOLDERNUM,
            FOLDERCREATEDATE,
            DATEMODIFIED,
            FOLDERTYPENUM,
            NUMBERNOTES,
            USERNUM,
            EYESONLY,
            MANAGEDSTATUS,
            RESERVEDOC,
            RESERVEFOLDER,
            ENDDATE,
            STARTDATE,
            SEALED);
        }        
        /// <summary>
        /// Plain string names that match the strings passed to Create and to ColumnDefinition;
        /// being const, they are compiled into calling code, so a renamed column needs callers
        /// rebuilt as well.
        /// </summary>
        public static class ColumnNames
        {
            public const string FOLDERNUM = "foldernum";
            public const string FOLDERNAME = "foldername";
            public const string STATUS = "status";
            public const string BATCHNUM = "batchnum";
            public const string PARENTFOLDERNUM = "parentfoldernum";
            public const string FOLDERCREATEDATE = "foldercreatedate";
            public const string DATEMODIFIED = "datemodified";
            public const string FOLDERTYPENUM = "foldertypenum";
            public const string NUMBERNOTES = "numbernotes";
            public const string USERNUM = "usernum";
            public const string EYESONLY = "eyesonly";
            public const string MANAGEDSTATUS = "managedstatus";
            public const string RESERVEDOC = "reservedoc";
            public const string RESERVEFOLDER = "reservefolder";
            public const string ENDDATE = "enddate";
            public const string STARTDATE = "startdate";
            public const string SEALED = "sealed";
        }		
	/// <summary>
	/// Built once per type initialization by initTableDef, and returned by GetTableDefinition to
	/// every folder instance.
	/// </summary>
	[NonSerialized()]
         
	private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
	
	/// <summary>
	/// Returns the shared static definition rather than building one per object, so every folder
	/// instance reports the same TableDefinition.
	/// </summary>
	protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}
	
	/// <summary>
	/// Primary key backing field; it starts at 0, and SetMaxnumKey treats 0 as "no key yet".
	/// </summary>
	private long _foldernum;
	
	/// <summary>
	/// Starts from the shared default string instead of null; initTableDef sizes this column as
	/// Char with length 150.
	/// </summary>
	private string _foldername = Default.ONBASE_DEFAULT_STRING;
	
	private long _status;
	
	private long _batchnum;
	
	private long _parentfoldernum;
	
	/// <summary>
	/// Date fields start from Default's shared datetime value, not from the DateTime default.
	/// </summary>
	private System.DateTime _foldercreatedate = Default.ONBASE_DEFAULT_DATETIME;
	
	private System.DateTime _datemodified = Default.ONBASE_DEFAULT_DATETIME;
	
	private long _foldertypenum;
	
	private long _numbernotes;
	
	private long _usernum;
	
	private long _eyesonly;
	
	private long _managedstatus;
	
	private long _reservedoc;
	
	private long _reservefolder;
	
	private System.DateTime _enddate = Default.ONBASE_DEFAULT_DATETIME;
	
	private System.DateTime _startdate = Default.ONBASE_DEFAULT_DATETIME;
	
	/// <summary>
	/// Backing field for the column named sealed; the field keeps a leading underscore, so it needs
	/// no @ escape.
	/// </summary>
	private long _sealed;
	
	
        /// <summary>
        /// Leaves every field at its initializer, so a fresh folder has foldernum 0 and gets a
        /// generated key from SetMaxnumKey.
        /// </summary>
        public folder() { }
	
	// columns
       	
	/// <summary>
	/// Provides access to the foldernum column
	/// </summary>
	public long foldernum
	{
		get
                {
                        return _foldernum;
                }
		set
		{ 
                        // Every setter passes the backing field by ref with the column's name as a
                        // string, and that string must match the name used in initTableDef and
                        // ColumnNames.
                        setFieldIfDifferent(ref this._foldernum, value, "foldernum");
		}
	}
	
	
	/// <summary>
	/// Provides access to the foldername column
	/// </summary>
	public string foldername
	{
		get
                {
                        return _foldername;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._foldername, value, "foldername");
		}
	}
	
	
	/// <summary>
	/// Provides access to the status column
	/// </summary>
	public long status
	{
		get
                {
                        return _status;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._status, value, "status");
		}
	}
	
	
	/// <summary>
	/// Provides access to the batchnum column
	/// </summary>
	public long batchnum
	{
		get
                {
                        return _batchnum;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._batchnum, value, "batchnum");
		}
	}
	
	
	/// <summary>
	/// Provides access to the parentfoldernum column
	/// </summary>
	public long parentfoldernum
	{
		get
                {
                        return _parentfoldernum;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._parentfoldernum, value, "parentfoldernum");
		}
	}
	
	
	/// <summary>
	/// Provides access to the foldercreatedate column
	/// </summary>
	public System.DateTime foldercreatedate
	{
		get
                {
                        return _foldercreatedate;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._foldercreatedate, value, "foldercreatedate");
		}
	}
	
	
	/// <summary>
	/// Provides access to the datemodified column
	/// </summary>
	public System.DateTime datemodified
	{
		get
                {
                        return _datemodified;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._datemodified, value, "datemodified");
		}
	}
	
	
	/// <summary>
	/// Provides access to the foldertypenum column
	/// </summary>
	public long foldertypenum
	{
		get
                {
                        return _foldertypenum;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._foldertypenum, value, "foldertypenum");
		}
	}
	
	
	/// <summary>
	/// Provides access to the numbernotes column
	/// </summary>
	public long numbernotes
	{
		get
                {
                        return _numbernotes;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._numbernotes, value, "numbernotes");
		}
	}
	
	
	/// <summary>
	/// Provides access to the usernum column
	/// </summary>
	public long usernum
	{
		get
                {
                        return _usernum;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._usernum, value, "usernum");
		}
	}
	
	
	/// <summary>
	/// Provides access to the eyesonly column
	/// </summary>
	public long eyesonly
	{
		get
                {
                        return _eyesonly;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._eyesonly, value, "eyesonly");
		}
	}
	
	
	/// <summary>
	/// Provides access to the managedstatus column
	/// </summary>
	public long managedstatus
	{
		get
                {
                        return _managedstatus;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._managedstatus, value, "managedstatus");
		}
	}
	
	
	/// <summary>
	/// Provides access to the reservedoc column
	/// </summary>
	public long reservedoc
	{
		get
                {
                        return _reservedoc;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._reservedoc, value, "reservedoc");
		}
	}
	
	
	/// <summary>
	/// Provides access to the reservefolder column
	/// </summary>
	public long reservefolder
	{
		get
                {
                        return _reservefolder;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._reservefolder, value, "reservefolder");
		}
	}
	
	
	/// <summary>
	/// Provides access to the enddate column
	/// </summary>
	public System.DateTime enddate
	{
		get
                {
                        return _enddate;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._enddate, value, "enddate");
		}
	}
	
	
	/// <summary>
	/// Provides access to the startdate column
	/// </summary>
	public System.DateTime startdate
	{
		get
                {
                        return _startdate;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._startdate, value, "startdate");
		}
	}
	
	
	/// <summary>
	/// Provides access to the sealed column
	/// </summary>
	public long @sealed
	{
		// The property is spelled @sealed because sealed is a C# keyword; the column name passed
		// to setFieldIfDifferent stays plain "sealed".
		get
                {
                        return _sealed;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._sealed, value, "sealed");
		}
	}
	
	/// <summary>
	/// TableName is the data object name.  Tables inherit from data objects
	/// through foreign key data types.  Systems should use TableName  when
	/// querying for table data.
	/// </summary>
	public static string TableName
	{
		// Caches the class name on first read, so TableName is "folder", the same text
		// initTableDef passes as the table name; renaming the class would change this value
		// without changing the definition.
		get {
			if (_tableName == null)
			{
				_tableName = typeof(folder).Name;
			}
			return _tableName;
		}
	}
	/// <summary>
	/// Stays null until TableName is first read.
	/// </summary>
	private static string _tableName;
	
	/// <summary>
	/// Registers one delegate that pairs each backing field, by ref, with its typed column, so the
	/// mapper reads and writes this instance's fields directly; long fields go with IntegerColumn,
	/// string with CharColumn and DateTime with DateTimeColumn.
	/// </summary>
	protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
	{
		builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper)
		{
			objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
			objectMapper.MapColumn(ref _foldername, Columns.FOLDERNAME);
			objectMapper.MapColumn(ref _status, Columns.STATUS);
			objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
			objectMapper.MapColumn(ref _parentfoldernum, Columns.PARENTFOLDERNUM);
			objectMapper.MapColumn(ref _foldercreatedate, Columns.FOLDERCREATEDATE);
			objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
			objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
			objectMapper.MapColumn(ref _numbernotes, Columns.NUMBERNOTES);
			objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
			objectMapper.MapColumn(ref _eyesonly, Columns.EYESONLY);
			objectMapper.MapColumn(ref _managedstatus, Columns.MANAGEDSTATUS);
			objectMapper.MapColumn(ref _reservedoc, Columns.RESERVEDOC);
			objectMapper.MapColumn(ref _reservefolder, Columns.RESERVEFOLDER);
			objectMapper.MapColumn(ref _enddate, Columns.ENDDATE);
			objectMapper.MapColumn(ref _startdate, Columns.STARTDATE);
			objectMapper.MapColumn(ref _sealed, Columns.SEALED);
		});
	}
	
	
	/// <summary>
	/// SetMaxnumKey will set the appropriate MaxNum key column based on the key
	/// generation that is used by the data object.  If the MaxNumKey value is 0
	/// then this data object does not use MaxNum for key generation.
	/// </summary>
	/// <param name="dataSourceName">The name of the data source being processed.</param>
	public override void SetMaxnumKey(string dataSourceName)
	{
		// A nonzero foldernum is left untouched, so a loaded row or a caller-chosen key is never
		// overwritten; only the initial 0 triggers generation.
		if (foldernum == 0)
		{
			// Keys come from the legacy counter named by LegacyKeys.Folder within the given data
			// source, which matches MaxNumKey=3 on the primary key column.
			// The value is assigned through the property, so the new key is recorded as a changed
			// column.
			foldernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.Folder);
			return;
		}
	}
	
	/// <summary>
	/// Returns false, so this object does not use non-standard key generation; keys come from
	/// SetMaxnumKey.
	/// </summary>
	public override bool UseNonStandardKeyGeneration
	{
		get { return false; }
	}
	
	/// <summary>
	/// Builds the definition that _tableDef holds, so it runs once, during type initialization.
	/// Each ColumnDefinition names its backing field in Property, and a renamed field needs this
	/// string updated too.
	/// </summary>
	internal static Meldanix.Data.TableDefinition initTableDef()
	{
            // Array order matters: the index definitions below pick columns by position, so
            // inserting or reordering entries here silently changes which columns are indexed.
            ColumnDefinition[] columns = new ColumnDefinition[] {
		new Meldanix.Data.ColumnDefinition("foldernum", Meldanix.Data.DataType.Integer)
			{ Property="_foldernum", IsPrimary=true, IsIdentity=false, MaxNumKey=3 },
		new Meldanix.Data.ColumnDefinition("foldername", Meldanix.Data.DataType.Char, 150)
			{ Property="_foldername", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("status", Meldanix.Data.DataType.Integer)
			{ Property="_status", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("batchnum", Meldanix.Data.DataType.Integer)
			{ Property="_batchnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("parentfoldernum", Meldanix.Data.DataType.Integer)
			{ Property="_parentfoldernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("foldercreatedate", Meldanix.Data.DataType.DateTime)
			{ Property="_foldercreatedate", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("datemodified", Meldanix.Data.DataType.DateTime)
			{ Property="_datemodified", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("foldertypenum", Meldanix.Data.DataType.Integer)
			{ Property="_foldertypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("numbernotes", Meldanix.Data.DataType.Integer)
			{ Property="_numbernotes", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer)
			{ Property="_usernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("eyesonly", Meldanix.Data.DataType.Integer)
			{ Property="_eyesonly", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("managedstatus", Meldanix.Data.DataType.Integer)
			{ Property="_managedstatus", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("reservedoc", Meldanix.Data.DataType.Integer)
			{ Property="_reservedoc", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("reservefolder", Meldanix.Data.DataType.Integer)
			{ Property="_reservefolder", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("enddate", Meldanix.Data.DataType.DateTime)
			{ Property="_enddate", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("startdate", Meldanix.Data.DataType.DateTime)
			{ Property="_startdate", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("sealed", Meldanix.Data.DataType.Integer)
			{ Property="_sealed", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
		};
		// Positions resolve through the columns array: folder1 covers parentfoldernum, status and
		// foldername (indexes 4, 2 and 1), folder2 covers foldername, folder3 is the unique index
		// on foldernum, and folder4 covers foldertypenum (index 7).
		IndexDefinition[] indexes = new IndexDefinition[] {
		new Meldanix.Data.IndexDefinition("folder1", new ColumnDefinition[] { columns[4], columns[2], columns[1] }, Meldanix.Data.DbSpace.Default),
		new Meldanix.Data.IndexDefinition("folder2", new ColumnDefinition[] { columns[1] }, Meldanix.Data.DbSpace.Default),
		new Meldanix.Data.IndexDefinition("folder3", new ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Default)
			{ IsUnique=true },
		new Meldanix.Data.IndexDefinition("folder4", new ColumnDefinition[] { columns[7] }, Meldanix.Data.DbSpace.Default)		};
		// The table is placed in the default DB space and bound to the folder type under the "dranerel"
		// name, which stands as the code gives it.
		return new Meldanix.Data.TableDefinition("folder", columns, indexes, Meldanix.Data.DbSpace.Default, typeof(folder), "dranerel");
	}
        #endregion
        }
}
