using System;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// This is table definition class
  /// </summary>
  [Serializable()]
  public sealed class foreignsysdoctype : DataObject
  {
    #region Initializations
    /// <summary>
    /// The table definition is built once per type, when the class is first used. It is declared
    /// before the nested Columns class reads it, so that class always sees a built definition.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();

    ///<summary>
    ///Gets the table definition
    ///</summary>
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
      // Every instance shares the same static definition, so nothing here may change it for a
      // single row.
      return _tableDef;
    }
    #endregion Initializations

    #region Class Property Declarations
    private long _hl7processnum;
    /// <summary>
    /// hl7processnum, hl7doccode and itemtypenum together form the primary key. filetypenum is the
    /// only column outside the key.
    /// </summary>
    public long hl7processnum
    {
      get { return this._hl7processnum; }
      // The column name passed here must match the column this field is mapped to in
      // InitializeColumns, or a change is recorded against the wrong column.
      set { setFieldIfDifferent( ref _hl7processnum, value, ColumnNames.HL7PROCESSNUM ); }
    }

    /// <summary>
    /// hl7doccode starts at the shared default rather than null. Because it is part of the key, it
    /// must be set before saving, or rows collide on that default.
    /// </summary>
    private string _hl7doccode = Common.Default.ONBASE_DEFAULT_STRING;
    public string hl7doccode
    {
      get { return this._hl7doccode; }
      set { setFieldIfDifferent( ref _hl7doccode, value, ColumnNames.HL7DOCCODE ); }
    }

    private long _itemtypenum;
    public long itemtypenum
    {
      get { return this._itemtypenum; }
      set { setFieldIfDifferent( ref _itemtypenum, value, ColumnNames.ITEMTYPENUM ); }
    }

    private long _filetypenum;
    public long filetypenum
    {
      get { return this._filetypenum; }
      set { setFieldIfDifferent( ref _filetypenum, value, ColumnNames.FILETYPENUM ); }
    }
    #endregion Class Property Declarations

    #region Data Methods

    /// <summary>
    /// This stays null until first read. Two threads racing here both store the same string, so the
    /// race does no harm.
    /// </summary>
    private static string _tableName;
    /// <summary>
    /// Gets the table name of this class.
    /// </summary>
    public static string TableName
    {
      get
      {
        // This returns the class name, which must stay spelled the same as the table name in
        // initTableDef.
        if( _tableName == null )
          _tableName = typeof( foreignsysdoctype ).Name;
        return _tableName;
      }
    }

    ///<summary>
    ///Overridden the InitializeColumns method
    ///</summary>
    protected override void InitializeColumns( DatabaseColumnBuilder builder )
    {
      // Each field is bound by reference to its column. A field left out here is not read from or
      // written to the table.
      builder.SetMapAction( ( objectMapper => {
          objectMapper.MapColumn( ref _hl7processnum, Columns.HL7PROCESSNUM );
          objectMapper.MapColumn( ref _hl7doccode, Columns.HL7DOCCODE );
          objectMapper.MapColumn( ref _itemtypenum, Columns.ITEMTYPENUM );
          objectMapper.MapColumn( ref _filetypenum, Columns.FILETYPENUM );
        } ) );
    }

    ///<summary>
    ///SetMaxnumKey
    ///</summary>
    public override void SetMaxnumKey( string dataSourceName )
    {
    }

    /// <summary>
    /// UseNonStandardKeyGeneration.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }

    #endregion Data Methods

    #region Table Definition

    /// <summary>
    ///initTableDef.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      // The array size must equal the number of columns defined below, here 4.
      ColumnDefinition[] CDa = new ColumnDefinition[4];
      CDa[0] = new ColumnDefinition( "hl7processnum", DataType.Integer );
      CDa[0].Property = "_hl7processnum";
      CDa[0].IsPrimary = true;
      CDa[0].IsIdentity = false;
      // No key column has a MaxNumKey, which matches SetMaxnumKey generating nothing. The caller
      // must supply all three key values.
      CDa[0].MaxNumKey = 0;

      // The hl7doccode column holds at most 66 characters.
      CDa[1] = new ColumnDefinition( "hl7doccode", DataType.Char, 66 );
      CDa[1].Property = "_hl7doccode";
      CDa[1].IsPrimary = true;
      CDa[1].IsIdentity = false;
      CDa[1].MaxNumKey = 0;

      CDa[2] = new ColumnDefinition( "itemtypenum", DataType.Integer );
      CDa[2].Property = "_itemtypenum";
      CDa[2].IsPrimary = true;
      CDa[2].IsIdentity = false;
      CDa[2].MaxNumKey = 0;

      CDa[3] = new ColumnDefinition( "filetypenum", DataType.Integer );
      CDa[3].Property = "_filetypenum";
      CDa[3].IsPrimary = false;
      CDa[3].IsIdentity = false;
      CDa[3].MaxNumKey = 0;

      IndexDefinition[] IDa = new IndexDefinition[1];
      // The index covers only the first two key columns and is not marked unique. Several item
      // types can share one process and code pair.
      IDa[0] = new IndexDefinition( "foreignsysdoctype1", new ColumnDefinition[] { CDa[0],CDa[1] }, DbSpace.Data );

      // The table name here must match TableName.
      return new TableDefinition( "foreignsysdoctype", CDa, IDa, DbSpace.Data, typeof( foreignsysdoctype ), "dranerel" );
    }
    #endregion Table Definition

    /// <summary>
    /// Helper class used to access the data columns without using strings.
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// Gets the " hl7processnum " column.
      /// </summary>
      public static readonly IntegerColumn HL7PROCESSNUM = DatabaseColumn.Create<IntegerColumn>( "hl7processnum", _tableDef );
      /// <summary>
      /// Gets the " hl7doccode " column.
      /// </summary>
      public static readonly CharColumn HL7DOCCODE = DatabaseColumn.Create<CharColumn>( "hl7doccode", _tableDef );
      /// <summary>
      /// Gets the " itemtypenum " column.
      /// </summary>
      public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( "itemtypenum", _tableDef );
      /// <summary>
      /// Gets the " filetypenum " column.
      /// </summary>
      public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>( "filetypenum", _tableDef );

      /// <summary>
      /// Gets all the columns for the table.
      /// </summary>
      public static readonly AllColumns All =
        DatabaseColumn.Create( new DatabaseColumn[]
                               {
                                  HL7PROCESSNUM,HL7DOCCODE,ITEMTYPENUM,FILETYPENUM,
                               } );
    }

    /// <summary>
    /// Helper class used to access the data columns names without using strings.
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>
      /// The name of the " hl7processnum " column.
      /// </summary>
      public const string HL7PROCESSNUM = "hl7processnum";
      /// <summary>
      /// The name of the " hl7doccode " column.
      /// </summary>
      public const string HL7DOCCODE = "hl7doccode";
      /// <summary>
      /// The name of the " itemtypenum " column.
      /// </summary>
      public const string ITEMTYPENUM = "itemtypenum";
      /// <summary>
      /// The name of the " filetypenum " column.
      /// </summary>
      public const string FILETYPENUM = "filetypenum";

    }
  }
}
