/*
 * Maps a row of the facilityxrejectreason table onto three long fields: facilitynum,
 * mrrejectreasonnum and seqnum. No column is primary and SetMaxnumKey is empty, so nothing in this
 * class assigns any of the three values. initTableDef builds one static definition at type
 * initialization that GetTableDefinition and the nested Columns class share; both the table and
 * its index are placed in DbSpace.Index.
 */
#pragma warning disable 108       // globally disable warning CS0108: 'facilityxrejectreason._tableDef' hides inherited member 'DataObject._tableDef'. Use the new keyword if hiding was intended.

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
  public sealed class facilityxrejectreason : DataObject
  {
    #region -- Private Class Variables --
    
    private long _facilitynum;
    private long _mrrejectreasonnum;
    /// <summary>
    /// Sequence value stored as an ordinary column; nothing in this class assigns or orders it.
    /// </summary>
    private long _seqnum;
    private static string _tableName;
    
    
    #endregion

    #region -- Construction and Finalization --
    
    /// <summary>
    /// Creation an instance of facilityxrejectreason.
    /// </summary>
    public facilityxrejectreason() : base()
    {
    }
    
    #endregion

    #region -- Public Properties --

/// <summary>
/// Returns the static definition declared here, hiding the inherited field, so all instances share
/// one object.
/// </summary>
protected internal override TableDefinition GetTableDefinition()
{
    return _tableDef;
}

    public long facilitynum
    {
      get
      {
        return _facilitynum;
      }
      set
      {
        setFieldIfDifferent<long>(ref _facilitynum, value, ColumnNames.FACILITYNUM);
      }
    }

    public long mrrejectreasonnum
    {
      get
      {
        return _mrrejectreasonnum;
      }
      set
      {
        setFieldIfDifferent<long>(ref _mrrejectreasonnum, value, ColumnNames.MRREJECTREASONNUM);
      }
    }

    public long seqnum
    {
      get
      {
        return _seqnum;
      }
      set
      {
        // Like the other setters, passes the ColumnNames constant, which must match the column
        // name in initTableDef.
        setFieldIfDifferent<long>(ref _seqnum, value, ColumnNames.SEQNUM);
      }
    }

    
    #endregion

    #region -- Public Static Methods and Properties --

    /// <summary>
    /// Caches the class name "facilityxrejectreason", equal to the table name literal in
    /// initTableDef as long as the class is not renamed.
    /// </summary>
    public static string TableName => _tableName ?? (_tableName = typeof(facilityxrejectreason).Name);

    #endregion

    #region -- Base Class Implementations --
    
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The captured instance's fields are bound by reference in column order, so mapped values do
      // not pass through the setters.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref this._facilitynum, Columns.FACILITYNUM);
        objectMapper.MapColumn(ref this._mrrejectreasonnum, Columns.MRREJECTREASONNUM);
        objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
      });
    }

    /// <summary>
    /// Empty, since no column carries a MaxNumKey; every value must be set from outside.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration => false;
    
    #endregion
    
    #region - Column name constants -
    public static class ColumnNames
  {
    public const string FACILITYNUM = "facilitynum";
    public const string MRREJECTREASONNUM = "mrrejectreasonnum";
    public const string SEQNUM = "seqnum";
  }
  
  #endregion
    #region - Public Static Columns -
	/// <summary>
	/// Accessing these fields triggers facilityxrejectreason's static initializer, so _tableDef
	/// exists before each column is created; initTableDef must not reach back into Columns.
	/// </summary>
	public static class Columns
    {
        /// <summary><see cref="DatabaseColumn"/> object for column facilitynum.</summary>
        public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FACILITYNUM, _tableDef);

        /// <summary><see cref="DatabaseColumn"/> object for column mrrejectreasonnum.</summary>
        public static readonly IntegerColumn MRREJECTREASONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MRREJECTREASONNUM, _tableDef);

        /// <summary><see cref="DatabaseColumn"/> object for column seqnum.</summary>
        public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);

        /// <summary>Collection of <see cref="DatabaseColumn"/>s for all columns in facilityxrejectreason.</summary>
        public static readonly AllColumns All = DatabaseColumn.Create(FACILITYNUM, MRREJECTREASONNUM, SEQNUM);
    }
    #endregion

    #region -- Private Static Variables --

    /// <summary>
    /// Built once during type initialization.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    #endregion

    internal static TableDefinition initTableDef()
    {
        // The index below picks columns[0], so facilitynum must stay first.
        var columns = new[]
        {
         new ColumnDefinition("facilitynum", DataType.Integer) { Property = "_facilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        ,new ColumnDefinition("mrrejectreasonnum", DataType.Integer) { Property = "_mrrejectreasonnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        ,new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        };

        // Index on facilitynum alone, not marked unique, stored in the Index space.
        var indexes = new[]
        {
         new IndexDefinition("facilityxrejectreason1", new[] { columns[0] }, DbSpace.Index)
        };

        // Table storage also goes in DbSpace.Index, matching the index.
        return new TableDefinition("facilityxrejectreason", columns, indexes, DbSpace.Index, typeof(facilityxrejectreason), "dranerel");
    }
  
}
}
