/*
 * Maps a row of the facilityxcodedentry table onto two long fields, facilitynum and
 * facilitycodenum. Neither column is marked primary and SetMaxnumKey is empty, so nothing in this
 * class fills either value. initTableDef builds the static definition once at type initialization;
 * GetTableDefinition and the nested Columns class share it, while the setters and
 * InitializeColumns reach the same two fields.
 */
#pragma warning disable 108       // globally disable warning CS0108: 'facilityxcodedentry._tableDef' hides inherited member 'DataObject._tableDef'. Use the new keyword if hiding was intended.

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
  public sealed class facilityxcodedentry : DataObject
  {
    #region -- Private Class Variables --
    
    private long _facilitynum;
    private long _facilitycodenum;
    private static string _tableName;
    
    
    #endregion

    #region -- Construction and Finalization --
    
    /// <summary>
    /// Creation an instance of facilityxcodedentry.
    /// </summary>
    public facilityxcodedentry() : base()
    {
    }
    
    #endregion

    #region -- Public Properties --

/// <summary>
/// Returns this class's own static definition, which hides the inherited field of the same name.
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
        // Each setter hands the base class helper the field, the new value and the matching
        // ColumnNames constant, which must agree with the name in initTableDef.
        setFieldIfDifferent<long>(ref _facilitynum, value, ColumnNames.FACILITYNUM);
      }
    }

    public long facilitycodenum
    {
      get
      {
        return _facilitycodenum;
      }
      set
      {
        setFieldIfDifferent<long>(ref _facilitycodenum, value, ColumnNames.FACILITYCODENUM);
      }
    }

    
    #endregion

    #region -- Public Static Methods and Properties --

    /// <summary>
    /// Caches the class name, "facilityxcodedentry", which matches the table name literal in
    /// initTableDef.
    /// </summary>
    public static string TableName => _tableName ?? (_tableName = typeof(facilityxcodedentry).Name);

    #endregion

    #region -- Base Class Implementations --
    
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        // Fields are passed by reference, so the mapper's writes go straight to them without using
        // the setters.
        objectMapper.MapColumn(ref this._facilitynum, Columns.FACILITYNUM);
        objectMapper.MapColumn(ref this._facilitycodenum, Columns.FACILITYCODENUM);
      });
    }

    /// <summary>
    /// Empty: no column here has a MaxNumKey, so there is no legacy key to fill.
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
    public const string FACILITYCODENUM = "facilitycodenum";
  }
  
  #endregion
    #region - Public Static Columns -
	/// <summary>
	/// Reading any of these fields runs facilityxcodedentry's static initializer first, so
	/// _tableDef is already built when each column is created.
	/// </summary>
	public static class Columns
    {
        /// <summary><see cref="DatabaseColumn"/> object for column facilitynum.</summary>
        public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FACILITYNUM, _tableDef);

        /// <summary><see cref="DatabaseColumn"/> object for column facilitycodenum.</summary>
        public static readonly IntegerColumn FACILITYCODENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FACILITYCODENUM, _tableDef);

        /// <summary>Collection of <see cref="DatabaseColumn"/>s for all columns in facilityxcodedentry.</summary>
        public static readonly AllColumns All = DatabaseColumn.Create(FACILITYNUM, FACILITYCODENUM);
    }
    #endregion

    #region -- Private Static Variables --

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    #endregion

    internal static TableDefinition initTableDef()
    {
        // Order matters because the index below refers to columns[0], currently facilitynum.
        var columns = new[]
        {
         new ColumnDefinition("facilitynum", DataType.Integer) { Property = "_facilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        ,new ColumnDefinition("facilitycodenum", DataType.Integer) { Property = "_facilitycodenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        };

        // Indexes facilitynum alone and is not marked unique here.
        var indexes = new[]
        {
         new IndexDefinition("facilityxcodedentry1", new[] { columns[0] }, DbSpace.Data)
        };

        return new TableDefinition("facilityxcodedentry", columns, indexes, DbSpace.Data, typeof(facilityxcodedentry), "dranerel");
    }
  
}
}
