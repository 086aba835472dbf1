/*
 * Maps a row of the filetypexihecommunity table onto five long fields: filetypenum, ihemimetype,
 * externalmimetype, ihecommunitynum and flags. No column is primary and SetMaxnumKey is empty, so
 * nothing in this class fills any value. initTableDef builds one static definition when the type
 * is initialized, with a two-column index led by ihecommunitynum; GetTableDefinition and the
 * nested Columns class share that definition, and the setters and InitializeColumns reach the same
 * five fields.
 */
#pragma warning disable 108       // globally disable warning CS0108: 'filetypexihecommunity._tableDef' hides inherited member 'DataObject._tableDef'. Use the new keyword if hiding was intended.

using System;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// DataObject class representing the object in the database.
  /// 
  /// This class should not be modified by customizations that will be 
  /// upgraded.  It may be overwritten by updated code.  Customizations
  /// should be placed in the companion CustomXXXX.cs file.
  /// </summary>
  [Serializable()]
  public sealed class filetypexihecommunity : DataObject
  {
    #region -- Private Class Variables --
    
    private long _filetypenum;
    /// <summary>
    /// ihemimetype and externalmimetype are stored as plain integer columns; this class attaches no
    /// meaning to their values.
    /// </summary>
    private long _ihemimetype;
    private long _externalmimetype;
    /// <summary>
    /// ihecommunitynum is the first column of the index defined in initTableDef.
    /// </summary>
    private long _ihecommunitynum;
    /// <summary>
    /// Held as a long and mapped to an integer column; no bits are read or set in this class.
    /// </summary>
    private long _flags;
    private static string _tableName;
    
    
    #endregion

    #region -- Construction and Finalization --
    
    /// <summary>
    /// Creation an instance of filetypexihecommunity.
    /// </summary>
    public filetypexihecommunity() : base()
    {
    }
    
    #endregion

    #region -- Public Properties --

/// <summary>
/// Returns the static definition declared in this class rather than the inherited field it hides.
/// </summary>
protected internal override TableDefinition GetTableDefinition()
{
    return _tableDef;
}

    public long filetypenum
    {
      get
      {
        return _filetypenum;
      }
      set
      {
        // Every setter passes its ColumnNames constant to the base class helper; that constant
        // must keep matching the column name given in initTableDef.
        setFieldIfDifferent<long>(ref _filetypenum, value, ColumnNames.FILETYPENUM);
      }
    }

    public long ihemimetype
    {
      get
      {
        return _ihemimetype;
      }
      set
      {
        setFieldIfDifferent<long>(ref _ihemimetype, value, ColumnNames.IHEMIMETYPE);
      }
    }

    public long externalmimetype
    {
      get
      {
        return _externalmimetype;
      }
      set
      {
        setFieldIfDifferent<long>(ref _externalmimetype, value, ColumnNames.EXTERNALMIMETYPE);
      }
    }

    public long ihecommunitynum
    {
      get
      {
        return _ihecommunitynum;
      }
      set
      {
        setFieldIfDifferent<long>(ref _ihecommunitynum, value, ColumnNames.IHECOMMUNITYNUM);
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
        setFieldIfDifferent<long>(ref _flags, value, ColumnNames.FLAGS);
      }
    }

    
    #endregion

    #region -- Public Static Methods and Properties --

    /// <summary>
    /// Caches the class name, "filetypexihecommunity", which matches the table name literal in
    /// initTableDef.
    /// </summary>
    public static string TableName => _tableName ?? (_tableName = typeof(filetypexihecommunity).Name);

    #endregion

    #region -- Base Class Implementations --
    
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Binds each field by reference for the captured instance; the mapper's writes land directly
      // in the fields without calling the setters.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref this._filetypenum, Columns.FILETYPENUM);
        objectMapper.MapColumn(ref this._ihemimetype, Columns.IHEMIMETYPE);
        objectMapper.MapColumn(ref this._externalmimetype, Columns.EXTERNALMIMETYPE);
        objectMapper.MapColumn(ref this._ihecommunitynum, Columns.IHECOMMUNITYNUM);
        objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
      });
    }

    /// <summary>
    /// Empty because no column has a MaxNumKey, so there is nothing to generate.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration => false;
    
    #endregion
    
    #region - Column name constants -
    public static class ColumnNames
  {
    public const string FILETYPENUM = "filetypenum";
    public const string IHEMIMETYPE = "ihemimetype";
    public const string EXTERNALMIMETYPE = "externalmimetype";
    public const string IHECOMMUNITYNUM = "ihecommunitynum";
    public const string FLAGS = "flags";
  }
  
  #endregion
    #region - Public Static Columns -
	/// <summary>
	/// Reading a field here runs filetypexihecommunity's static initializer first, so _tableDef is
	/// ready; initTableDef must not use Columns.
	/// </summary>
	public static class Columns
    {
        /// <summary><see cref="DatabaseColumn"/> object for column filetypenum.</summary>
        public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FILETYPENUM, _tableDef);

        /// <summary><see cref="DatabaseColumn"/> object for column ihemimetype.</summary>
        public static readonly IntegerColumn IHEMIMETYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHEMIMETYPE, _tableDef);

        /// <summary><see cref="DatabaseColumn"/> object for column externalmimetype.</summary>
        public static readonly IntegerColumn EXTERNALMIMETYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTERNALMIMETYPE, _tableDef);

        /// <summary><see cref="DatabaseColumn"/> object for column ihecommunitynum.</summary>
        public static readonly IntegerColumn IHECOMMUNITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHECOMMUNITYNUM, _tableDef);

        /// <summary><see cref="DatabaseColumn"/> object for column flags.</summary>
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

        /// <summary>Collection of <see cref="DatabaseColumn"/>s for all columns in filetypexihecommunity.</summary>
        public static readonly AllColumns All = DatabaseColumn.Create(FILETYPENUM, IHEMIMETYPE, EXTERNALMIMETYPE, IHECOMMUNITYNUM, FLAGS);
    }
    #endregion

    #region -- Private Static Variables --

    /// <summary>
    /// Shared type-level definition built once by initTableDef.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    #endregion

    internal static TableDefinition initTableDef()
    {
        // The index below picks columns by position: columns[3] is ihecommunitynum and columns[0]
        // is filetypenum, so reordering this array silently changes the index.
        var columns = new[]
        {
         new ColumnDefinition("filetypenum", DataType.Integer) { Property = "_filetypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        ,new ColumnDefinition("ihemimetype", DataType.Integer) { Property = "_ihemimetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        ,new ColumnDefinition("externalmimetype", DataType.Integer) { Property = "_externalmimetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        ,new ColumnDefinition("ihecommunitynum", DataType.Integer) { Property = "_ihecommunitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        ,new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        };

        // Column order in the index is ihecommunitynum then filetypenum, making the community
        // number the leading column; the index is not marked unique.
        var indexes = new[]
        {
         new IndexDefinition("filetypexihecommunity1", new[] { columns[3], columns[0] }, DbSpace.Data)
        };

        // Data space, with owner "dranerel", matching the other tables here.
        return new TableDefinition("filetypexihecommunity", columns, indexes, DbSpace.Data, typeof(filetypexihecommunity), "dranerel");
    }
  
}
}
