using System;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// This is table definition class
  /// </summary>
  [Serializable()]
  public sealed class foldtypexmultikey : DataObject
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
    private long _foldertypenum;
    /// <summary>
    /// These three properties hold the whole row. Because the table has no primary-key column, a
    /// row is identified only by all of its values together.
    /// </summary>
    public long foldertypenum
    {
      get { return this._foldertypenum; }
      // The column name passed here must match the column this field is mapped to in
      // InitializeColumns, or a change is recorded against the wrong column.
      set { setFieldIfDifferent( ref _foldertypenum, value, ColumnNames.FOLDERTYPENUM ); }
    }

    private long _mulkeysetablenum;
    public long mulkeysetablenum
    {
      get { return this._mulkeysetablenum; }
      set { setFieldIfDifferent( ref _mulkeysetablenum, value, ColumnNames.MULKEYSETABLENUM ); }
    }

    private long _flags;
    public long flags
    {
      get { return this._flags; }
      set { setFieldIfDifferent( ref _flags, value, ColumnNames.FLAGS ); }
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
        // This returns the class name. It equals the table name given in initTableDef only while
        // the two are spelled the same, so renaming the class changes this value.
        if( _tableName == null )
          _tableName = typeof( foldtypexmultikey ).Name;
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
          objectMapper.MapColumn( ref _foldertypenum, Columns.FOLDERTYPENUM );
          objectMapper.MapColumn( ref _mulkeysetablenum, Columns.MULKEYSETABLENUM );
          objectMapper.MapColumn( ref _flags, Columns.FLAGS );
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
      // The Property strings must name the private fields exactly. Renaming a field without
      // updating its string breaks the mapping.
      ColumnDefinition[] CDa = new ColumnDefinition[3];
      CDa[0] = new ColumnDefinition( "foldertypenum", DataType.Integer );
      CDa[0].Property = "_foldertypenum";
      CDa[0].IsPrimary = false;
      CDa[0].IsIdentity = false;
      // No column here has a MaxNumKey, which matches SetMaxnumKey generating nothing. The caller
      // must supply every value.
      CDa[0].MaxNumKey = 0;

      CDa[1] = new ColumnDefinition( "mulkeysetablenum", DataType.Integer );
      CDa[1].Property = "_mulkeysetablenum";
      CDa[1].IsPrimary = false;
      CDa[1].IsIdentity = false;
      CDa[1].MaxNumKey = 0;

      CDa[2] = new ColumnDefinition( "flags", DataType.Integer );
      CDa[2].Property = "_flags";
      CDa[2].IsPrimary = false;
      CDa[2].IsIdentity = false;
      CDa[2].MaxNumKey = 0;

      // The single index is on foldertypenum alone and is not marked unique. The same folder type
      // may therefore appear with many multi-key sets.
      IndexDefinition[] IDa = new IndexDefinition[1];
      IDa[0] = new IndexDefinition( "foldtypexmultikey1", new ColumnDefinition[] { CDa[0] }, DbSpace.Data );

      // The table name here must match TableName and the index name prefix used above.
      return new TableDefinition( "foldtypexmultikey", CDa, IDa, DbSpace.Data, typeof( foldtypexmultikey ), "dranerel" );
    }
    #endregion Table Definition

    /// <summary>
    /// Helper class used to access the data columns without using strings.
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// Gets the " foldertypenum " column.
      /// </summary>
      public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>( "foldertypenum", _tableDef );
      /// <summary>
      /// Gets the " mulkeysetablenum " column.
      /// </summary>
      public static readonly IntegerColumn MULKEYSETABLENUM = DatabaseColumn.Create<IntegerColumn>( "mulkeysetablenum", _tableDef );
      /// <summary>
      /// Gets the " flags " column.
      /// </summary>
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );

      /// <summary>
      /// Gets all the columns for the table.
      /// </summary>
      public static readonly AllColumns All =
        DatabaseColumn.Create( new DatabaseColumn[]
                               {
                                  FOLDERTYPENUM,MULKEYSETABLENUM,FLAGS,
                               } );
    }

    /// <summary>
    /// Helper class used to access the data columns names without using strings.
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>
      /// The name of the " foldertypenum " column.
      /// </summary>
      public const string FOLDERTYPENUM = "foldertypenum";
      /// <summary>
      /// The name of the " mulkeysetablenum " column.
      /// </summary>
      public const string MULKEYSETABLENUM = "mulkeysetablenum";
      /// <summary>
      /// The name of the " flags " column.
      /// </summary>
      public const string FLAGS = "flags";

    }
  }
}
