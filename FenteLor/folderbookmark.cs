/*
 * Defines the "folderbookmark" table for the Meldanix.Data layer and the data object for one of
 * its rows. Each row carries a foldernum value, position and style numbers, an entry date and note
 * text. The structure follows folder exactly. A static definition is built once by initTableDef
 * and shared through Columns, ColumnNames and GetTableDefinition. InitializeColumns binds the
 * fields to the mapper, and SetMaxnumKey assigns the foldbookmarknum key from the legacy counter
 * only while it is still 0.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    using FenteLor.Common;
    
    /// <summary>
    /// Sealed data object for one bookmark row; every instance shares the same static table
    /// definition and keeps its own values only in the private backing fields.
    /// </summary>
    [Serializable()]
    public sealed class folderbookmark : Meldanix.Data.DataObject
    {

        #region Static Declarations
        
        /// <summary>
        /// Column handles are created against _tableDef; touching Columns reads
        /// folderbookmark._tableDef, which runs the outer type's initializer first, so the
        /// definition is ready.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn FOLDBOOKMARKNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("foldbookmarknum", _tableDef);
            public static readonly IntegerColumn FOLDERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("foldernum", _tableDef);
            public static readonly IntegerColumn NOTECOLOR = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("notecolor", _tableDef);
            public static readonly IntegerColumn ICONNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("iconnum", _tableDef);
            public static readonly IntegerColumn BITMAPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("bitmapnum", _tableDef);
            public static readonly IntegerColumn CREATORUSERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("creatorusernum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn FILETYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
            public static readonly IntegerColumn ITEMPAGENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef);
            public static readonly IntegerColumn NOTEXPOSCOL = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("notexposcol", _tableDef);
            public static readonly IntegerColumn NOTEYPOSROW = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("noteyposrow", _tableDef);
            public static readonly DateTimeColumn ENTRYDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("entrydate", _tableDef);
            public static readonly CharColumn NOTETEXT = Meldanix.Data.DatabaseColumn.Create<CharColumn>("notetext", _tableDef);
            /// <summary>
            /// All lists the 13 handles in definition order; a new column has to be added here as
            /// well as in initTableDef.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(
            FOLDBOOKMARKNUM,
            FOLDERNUM,
            NOTECOLOR,
            ICONNUM,
            BITMAPNUM,
            CREATORUSERNUM,
            ITEMNUM,
            FILETYPENUM,
            ITEMPAGENUM,
            NOTEXPOSCOL,
            NOTEYPOSROW,
            ENTRYDATE,
            NOTETEXT);
        }        
        /// <summary>
        /// Const names matching the strings passed to Create and ColumnDefinition; being const,
        /// they are copied into callers at build time.
        /// </summary>
        public static class ColumnNames
        {
            public const string FOLDBOOKMARKNUM = "foldbookmarknum";
            public const string FOLDERNUM = "foldernum";
            public const string NOTECOLOR = "notecolor";
            public const string ICONNUM = "iconnum";
            public const string BITMAPNUM = "bitmapnum";
            public const string CREATORUSERNUM = "creatorusernum";
            public const string ITEMNUM = "itemnum";
            public const string FILETYPENUM = "filetypenum";
            public const string ITEMPAGENUM = "itempagenum";
            public const string NOTEXPOSCOL = "notexposcol";
            public const string NOTEYPOSROW = "noteyposrow";
            public const string ENTRYDATE = "entrydate";
            public const string NOTETEXT = "notetext";
        }		
	/// <summary>
	/// Filled once by initTableDef when the type is initialized, and shared by all instances
	/// through GetTableDefinition.
	/// </summary>
	[NonSerialized()]
         
	private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
	
	protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}
	
	/// <summary>
	/// Primary key backing field; 0 means no key has been assigned yet, see SetMaxnumKey.
	/// </summary>
	private long _foldbookmarknum;
	
	/// <summary>
	/// Holds a foldernum value under the same column name as folder's primary key; the
	/// folderbookmark2 index is built on it.
	/// </summary>
	private long _foldernum;
	
	private long _notecolor;
	
	private long _iconnum;
	
	private long _bitmapnum;
	
	private long _creatorusernum;
	
	private long _itemnum;
	
	private long _filetypenum;
	
	private long _itempagenum;
	
	/// <summary>
	/// notexposcol and noteyposrow are plain integers; the code gives them no range.
	/// </summary>
	private long _notexposcol;
	
	private long _noteyposrow;
	
	/// <summary>
	/// The date and the text start from Default's shared values rather than the DateTime default or
	/// null.
	/// </summary>
	private System.DateTime _entrydate = Default.ONBASE_DEFAULT_DATETIME;
	
	private string _notetext = Default.ONBASE_DEFAULT_STRING;
	
        /// <summary>
        /// Leaves fields at their initializers, so foldbookmarknum starts at 0 and is generated
        /// later by SetMaxnumKey.
        /// </summary>
        public folderbookmark() { }
	
	// columns
       	
	/// <summary>
	/// Provides access to the foldbookmarknum column
	/// </summary>
	public long foldbookmarknum
	{
		get
                {
                        return _foldbookmarknum;
                }
		set
		{ 
                        // Setters hand the backing field by ref, along with the column name, to
                        // setFieldIfDifferent; that name must match initTableDef and ColumnNames.
                        setFieldIfDifferent(ref this._foldbookmarknum, value, "foldbookmarknum");
		}
	}
	
	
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
                        setFieldIfDifferent(ref this._foldernum, value, "foldernum");
		}
	}
	
	
	/// <summary>
	/// Provides access to the notecolor column
	/// </summary>
	public long notecolor
	{
		get
                {
                        return _notecolor;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._notecolor, value, "notecolor");
		}
	}
	
	
	/// <summary>
	/// Provides access to the iconnum column
	/// </summary>
	public long iconnum
	{
		get
                {
                        return _iconnum;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._iconnum, value, "iconnum");
		}
	}
	
	
	/// <summary>
	/// Provides access to the bitmapnum column
	/// </summary>
	public long bitmapnum
	{
		get
                {
                        return _bitmapnum;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._bitmapnum, value, "bitmapnum");
		}
	}
	
	
	/// <summary>
	/// Provides access to the creatorusernum column
	/// </summary>
	public long creatorusernum
	{
		get
                {
                        return _creatorusernum;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._creatorusernum, value, "creatorusernum");
		}
	}
	
	
	/// <summary>
	/// Provides access to the itemnum column
	/// </summary>
	public long itemnum
	{
		get
                {
                        return _itemnum;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._itemnum, value, "itemnum");
		}
	}
	
	
	/// <summary>
	/// Provides access to the filetypenum column
	/// </summary>
	public long filetypenum
	{
		get
                {
                        return _filetypenum;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._filetypenum, value, "filetypenum");
		}
	}
	
	
	/// <summary>
	/// Provides access to the itempagenum column
	/// </summary>
	public long itempagenum
	{
		get
                {
                        return _itempagenum;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._itempagenum, value, "itempagenum");
		}
	}
	
	
	/// <summary>
	/// Provides access to the notexposcol column
	/// </summary>
	public long notexposcol
	{
		get
                {
                        return _notexposcol;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._notexposcol, value, "notexposcol");
		}
	}
	
	
	/// <summary>
	/// Provides access to the noteyposrow column
	/// </summary>
	public long noteyposrow
	{
		get
                {
                        return _noteyposrow;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._noteyposrow, value, "noteyposrow");
		}
	}
	
	
	/// <summary>
	/// Provides access to the entrydate column
	/// </summary>
	public System.DateTime entrydate
	{
		get
                {
                        return _entrydate;
                }
		set
		{ 
                        setFieldIfDifferent(ref this._entrydate, value, "entrydate");
		}
	}
	
	
	/// <summary>
	/// Provides access to the notetext column
	/// </summary>
	public string notetext
	{
		get
                {
                        return _notetext;
                }
		set
		{ 
                        // initTableDef declares notetext as Char with length 250.
                        setFieldIfDifferent(ref this._notetext, value, "notetext");
		}
	}
	
	/// <summary>
	/// TableName is the data object name.  Tables inherit from data objects
	/// through foreign key data types.  Systems should use TableName  when
	/// querying for table data.
	/// </summary>
	public static string TableName
	{
		// Caches the class name on first read, giving "folderbookmark", which matches the table
		// name in initTableDef; renaming the class changes this value on its own.
		get {
			if (_tableName == null)
			{
				_tableName = typeof(folderbookmark).Name;
			}
			return _tableName;
		}
	}
	private static string _tableName;
	
	/// <summary>
	/// Pairs each backing field, by ref, with its typed column in one delegate, so the mapper moves
	/// values straight into and out of this instance; the field and column types must agree (long
	/// with IntegerColumn, string with CharColumn, DateTime with DateTimeColumn).
	/// </summary>
	protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
	{
		builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper)
		{
			objectMapper.MapColumn(ref _foldbookmarknum, Columns.FOLDBOOKMARKNUM);
			objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
			objectMapper.MapColumn(ref _notecolor, Columns.NOTECOLOR);
			objectMapper.MapColumn(ref _iconnum, Columns.ICONNUM);
			objectMapper.MapColumn(ref _bitmapnum, Columns.BITMAPNUM);
			objectMapper.MapColumn(ref _creatorusernum, Columns.CREATORUSERNUM);
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
			objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
			objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
			objectMapper.MapColumn(ref _notexposcol, Columns.NOTEXPOSCOL);
			objectMapper.MapColumn(ref _noteyposrow, Columns.NOTEYPOSROW);
			objectMapper.MapColumn(ref _entrydate, Columns.ENTRYDATE);
			objectMapper.MapColumn(ref _notetext, Columns.NOTETEXT);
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
		// Only an unassigned key of 0 is replaced from the LegacyKeys.FoldBookMarkNum counter for
		// the given data source; a nonzero key, such as one from a loaded row, is kept.
		if (foldbookmarknum == 0)
		{
			foldbookmarknum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FoldBookMarkNum);
			return;
		}
	}
	
	/// <summary>
	/// Fixed at false; keys come only through SetMaxnumKey.
	/// </summary>
	public override bool UseNonStandardKeyGeneration
	{
		get { return false; }
	}
	
	/// <summary>
	/// Runs once, during type initialization, to build the shared definition. Only foldbookmarknum
	/// is primary and carries a nonzero MaxNumKey; every other column has 0.
	/// </summary>
	internal static Meldanix.Data.TableDefinition initTableDef()
	{
            // Entry order fixes the positions that the index definitions below refer to, so
            // reordering entries here changes which columns those indexes cover.
            ColumnDefinition[] columns = new ColumnDefinition[] {
		new Meldanix.Data.ColumnDefinition("foldbookmarknum", Meldanix.Data.DataType.Integer)
			{ Property="_foldbookmarknum", IsPrimary=true, IsIdentity=false, MaxNumKey=318 },
		new Meldanix.Data.ColumnDefinition("foldernum", Meldanix.Data.DataType.Integer)
			{ Property="_foldernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("notecolor", Meldanix.Data.DataType.Integer)
			{ Property="_notecolor", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("iconnum", Meldanix.Data.DataType.Integer)
			{ Property="_iconnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("bitmapnum", Meldanix.Data.DataType.Integer)
			{ Property="_bitmapnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("creatorusernum", Meldanix.Data.DataType.Integer)
			{ Property="_creatorusernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Integer)
			{ Property="_itemnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("filetypenum", Meldanix.Data.DataType.Integer)
			{ Property="_filetypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("itempagenum", Meldanix.Data.DataType.Integer)
			{ Property="_itempagenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("notexposcol", Meldanix.Data.DataType.Integer)
			{ Property="_notexposcol", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("noteyposrow", Meldanix.Data.DataType.Integer)
			{ Property="_noteyposrow", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("entrydate", Meldanix.Data.DataType.DateTime)
			{ Property="_entrydate", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
		new Meldanix.Data.ColumnDefinition("notetext", Meldanix.Data.DataType.Char, 250)
			{ Property="_notetext", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
		};
		// folderbookmark1 is the unique index on foldbookmarknum (index 0), folderbookmark2 covers
		// foldernum, folderbookmark3 covers itemnum then filetypenum (indexes 6 and 7), and
		// folderbookmark4 covers entrydate (index 11).
		IndexDefinition[] indexes = new IndexDefinition[] {
		new Meldanix.Data.IndexDefinition("folderbookmark1", new ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Default)
			{ IsUnique=true },
		new Meldanix.Data.IndexDefinition("folderbookmark2", new ColumnDefinition[] { columns[1] }, Meldanix.Data.DbSpace.Default),
		new Meldanix.Data.IndexDefinition("folderbookmark3", new ColumnDefinition[] { columns[6], columns[7] }, Meldanix.Data.DbSpace.Default),
		new Meldanix.Data.IndexDefinition("folderbookmark4", new ColumnDefinition[] { columns[11] }, Meldanix.Data.DbSpace.Default)		};
		// Like folder, the table is placed in the default DB space and tied to this type under the
		// same "dranerel" name.
		return new Meldanix.Data.TableDefinition("folderbookmark", columns, indexes, Meldanix.Data.DbSpace.Default, typeof(folderbookmark), "dranerel");
	}
        #endregion
        }
}
