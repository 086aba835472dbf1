/*
 * Maps a row of the extmedquery table onto four private fields: the key extmedquerynum, extmednum,
 * a name of up to 200 characters and a select string of up to 64000. initTableDef builds one
 * static table definition when the type is first initialized, and both GetTableDefinition and the
 * nested Columns class read that shared definition. Property setters pass each change to the base
 * class helper together with its ColumnNames constant, while InitializeColumns gives the base
 * class mapper direct references to the same fields. SetMaxnumKey fills the key from the legacy
 * key generator only while it is still zero.
 */
#pragma warning disable 108       // globally disable warning CS0108: 'extmedquery._tableDef' hides inherited member 'DataObject._tableDef'. Use the new keyword if hiding was intended.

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
  public sealed class extmedquery : DataObject
  {
    #region -- Private Class Variables --
    
    /// <summary>
    /// Primary key; zero means no key has been assigned yet, which is the case SetMaxnumKey checks
    /// for.
    /// </summary>
    private long _extmedquerynum;
    /// <summary>
    /// Both string fields start from the same shared default constant instead of the language
    /// default for strings.
    /// </summary>
    private string _extmedqueryname = Common.Default.ONBASE_DEFAULT_STRING;
    private long _extmednum;
    private string _selectstring = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Cache behind TableName, unset until the property is first read.
    /// </summary>
    private static string _tableName;
    
    
    #endregion

    #region -- Construction and Finalization --
    
    /// <summary>
    /// Creation an instance of extmedquery.
    /// </summary>
    public extmedquery() : base()
    {
    }
    
    #endregion

    #region -- Public Properties --

/// <summary>
/// Returns the static definition declared in this class, not the inherited field it hides, so every
/// instance shares the one built by initTableDef.
/// </summary>
protected internal override TableDefinition GetTableDefinition()
{
    return _tableDef;
}

    public long extmedquerynum
    {
      get
      {
        return _extmedquerynum;
      }
      set
      {
        // The ColumnNames constant passed here must stay in step with the column name used for
        // this field in initTableDef and Columns.
        setFieldIfDifferent<long>(ref _extmedquerynum, value, ColumnNames.EXTMEDQUERYNUM);
      }
    }

    public string extmedqueryname
    {
      get
      {
        return _extmedqueryname;
      }
      set
      {
        setFieldIfDifferent<string>(ref _extmedqueryname, value, ColumnNames.EXTMEDQUERYNAME);
      }
    }

    public long extmednum
    {
      get
      {
        return _extmednum;
      }
      set
      {
        setFieldIfDifferent<long>(ref _extmednum, value, ColumnNames.EXTMEDNUM);
      }
    }

    public string selectstring
    {
      get
      {
        return _selectstring;
      }
      set
      {
        setFieldIfDifferent<string>(ref _selectstring, value, ColumnNames.SELECTSTRING);
      }
    }

    
    #endregion

    #region -- Public Static Methods and Properties --

    /// <summary>
    /// Caches the class name, "extmedquery", which equals the literal table name in initTableDef
    /// only while the class keeps that name.
    /// </summary>
    public static string TableName => _tableName ?? (_tableName = typeof(extmedquery).Name);

    #endregion

    #region -- Base Class Implementations --
    
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The action captures this instance and hands the mapper a reference to each backing field,
      // so values the mapper writes bypass the property setters.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref this._extmedquerynum, Columns.EXTMEDQUERYNUM);
        objectMapper.MapColumn(ref this._extmedqueryname, Columns.EXTMEDQUERYNAME);
        objectMapper.MapColumn(ref this._extmednum, Columns.EXTMEDNUM);
        objectMapper.MapColumn(ref this._selectstring, Columns.SELECTSTRING);
      });
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
      // Zero marks an unassigned key: a new object with extmedquerynum 0 gets a generated value,
      // while one already holding 25 keeps 25 and the generator is not called.
      if( extmedquerynum == 0 )
      {
        // Assigning through the property rather than the field sends the new key through
        // setFieldIfDifferent like any other change.
        extmedquerynum = KeyGenerator.GenerateLegacyKey(dataSourceName,  LegacyKeys.ExtMedQueryNum );
      }
    }

    public override bool UseNonStandardKeyGeneration => false;
    
    #endregion
    
    #region - Column name constants -
    public static class ColumnNames
  {
    public const string EXTMEDQUERYNUM = "extmedquerynum";
    public const string EXTMEDQUERYNAME = "extmedqueryname";
    public const string EXTMEDNUM = "extmednum";
    public const string SELECTSTRING = "selectstring";
  }
  
  #endregion
    #region - Public Static Columns -
	/// <summary>
	/// These fields read _tableDef, which runs the outer class's static initializer first;
	/// initTableDef must not touch Columns, or Columns would be built while _tableDef is still
	/// null.
	/// </summary>
	public static class Columns
    {
        /// <summary><see cref="DatabaseColumn"/> object for column extmedquerynum.</summary>
        public static readonly IntegerColumn EXTMEDQUERYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTMEDQUERYNUM, _tableDef);

        /// <summary><see cref="DatabaseColumn"/> object for column extmedqueryname.</summary>
        public static readonly CharColumn EXTMEDQUERYNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.EXTMEDQUERYNAME, _tableDef);

        /// <summary><see cref="DatabaseColumn"/> object for column extmednum.</summary>
        public static readonly IntegerColumn EXTMEDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTMEDNUM, _tableDef);

        /// <summary><see cref="DatabaseColumn"/> object for column selectstring.</summary>
        public static readonly VarcharColumn SELECTSTRING = DatabaseColumn.Create<VarcharColumn>(ColumnNames.SELECTSTRING, _tableDef);

        /// <summary>Collection of <see cref="DatabaseColumn"/>s for all columns in extmedquery.</summary>
        public static readonly AllColumns All = DatabaseColumn.Create(EXTMEDQUERYNUM, EXTMEDQUERYNAME, EXTMEDNUM, SELECTSTRING);
    }
    #endregion

    #region -- Private Static Variables --

    /// <summary>
    /// Built once during type initialization and shared by every instance and by Columns.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    #endregion

    internal static TableDefinition initTableDef()
    {
        // Indexes below pick columns by array position, so columns[0] must stay extmedquerynum if
        // this list is reordered.
        var columns = new[]
        {
         new ColumnDefinition("extmedquerynum", DataType.Integer) { Property = "_extmedquerynum", IsPrimary = true, IsIdentity = false, MaxNumKey = 437 }
        ,new ColumnDefinition("extmedqueryname", DataType.Char, 200) { Property = "_extmedqueryname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        ,new ColumnDefinition("extmednum", DataType.Integer) { Property = "_extmednum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        ,new ColumnDefinition("selectstring", DataType.String, 64000) { Property = "_selectstring", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        };

        // A unique index on the primary key column alone.
        var indexes = new[]
        {
         new IndexDefinition("extmedquery1", new[] { columns[0] }, DbSpace.Data) { IsUnique = true }
        };

        // Table name, the mapped type and the owner "dranerel" must match the database; the data and
        // indexes both go in the Data space.
        return new TableDefinition("extmedquery", columns, indexes, DbSpace.Data, typeof(extmedquery), "dranerel");
    }
  
}
}
