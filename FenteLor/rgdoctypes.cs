/*
 * Maps one row of the rgdoctypes table, keyed by the pair readinggroupnum and itemtypenum, with
 * primaryagnum and secondaryagnum as non-key values. A static definition from initTableDef backs
 * the Columns descriptors, and InitializeColumns binds the four long fields to them by reference.
 * Setters pass changes through setFieldIfDifferent with the ColumnNames constants. No key is
 * generated.
 */
using System;
using System.Linq;
using Meldanix.Data;


namespace FenteLor {
  [Serializable()]
  public sealed class rgdoctypes : DataObject {

    public static class Columns
    {
      /// <summary>
      /// The same column name appears in rgdelinqnotif, where it is indexed by rgdelinqnotif2.
      /// </summary>
      public static readonly IntegerColumn READINGGROUPNUM = DatabaseColumn.Create<IntegerColumn>( "readinggroupnum", _tableDef );
      public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( "itemtypenum", _tableDef );
      public static readonly IntegerColumn PRIMARYAGNUM = DatabaseColumn.Create<IntegerColumn>( "primaryagnum", _tableDef );
      public static readonly IntegerColumn SECONDARYAGNUM = DatabaseColumn.Create<IntegerColumn>( "secondaryagnum", _tableDef );
      public static readonly AllColumns All = DatabaseColumn.Create( READINGGROUPNUM, ITEMTYPENUM, PRIMARYAGNUM, SECONDARYAGNUM );
    }

    public static class ColumnNames
    {
            /// <summary>
            /// These constants must stay identical to the names in Columns and initTableDef.
            /// </summary>
            public const string READINGGROUPNUM = "readinggroupnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string PRIMARYAGNUM = "primaryagnum";
            public const string SECONDARYAGNUM = "secondaryagnum";
    }

    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// All four fields start at 0, so a new object has both key parts at 0 until the caller sets
    /// them.
    /// </summary>
    private long _readinggroupnum, _itemtypenum, _primaryagnum, _secondaryagnum;
    private static string _tableName;

    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    public long readinggroupnum
    {
      get{ return _readinggroupnum;}

      set
      {
        // Hands the field and its column name to the base class instead of assigning it here.
        this.setFieldIfDifferent<long>(ref _readinggroupnum, value, ColumnNames.READINGGROUPNUM);
      }
    }
    public long itemtypenum
    {
      get{ return _itemtypenum;}

      set
      {
        this.setFieldIfDifferent<long>(ref _itemtypenum, value, ColumnNames.ITEMTYPENUM);
      }
    }
    public long primaryagnum
    {
      get{ return _primaryagnum;}

      set
      {
        this.setFieldIfDifferent<long>(ref _primaryagnum, value, ColumnNames.PRIMARYAGNUM);
      }
    }
    public long secondaryagnum
    {
      get{ return _secondaryagnum;}

      set
      {
        this.setFieldIfDifferent<long>(ref _secondaryagnum, value, ColumnNames.SECONDARYAGNUM);
      }
    }

    public static string TableName
    {
        get
        {
          if( _tableName == null )
          {
            // Yields "rgdoctypes", the same text used as the table name in initTableDef.
            _tableName = typeof(rgdoctypes).Name;
          }
          return _tableName;
        }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Binding by reference lets the mapper fill the fields without calling the setters.
      builder.SetMapAction(objectMapper => {
        objectMapper.MapColumn( ref _readinggroupnum, Columns.READINGGROUPNUM );
        objectMapper.MapColumn( ref _itemtypenum, Columns.ITEMTYPENUM );
        objectMapper.MapColumn( ref _primaryagnum, Columns.PRIMARYAGNUM );
        objectMapper.MapColumn( ref _secondaryagnum, Columns.SECONDARYAGNUM );
      } );
    }

    /// <summary>
    /// Empty, so no key is generated, consistent with every MaxNumKey being 0 in initTableDef.
    /// </summary>
    public override void SetMaxnumKey( string dataSourceName )
    {
    }
    public override bool UseNonStandardKeyGeneration
    {
        get
        {
          return false;
        }
    }
    public rgdoctypes()
    {
    }
    internal static TableDefinition initTableDef()
    {
      //use this to initialize the table def. This way we can use it both to initialize the static object and to serialize the object when it's called from .net framework
  
      ColumnDefinition[] columns = new ColumnDefinition[4];
      columns[0] = new ColumnDefinition("readinggroupnum",DataType.Integer); 
      columns[0].Property = "_readinggroupnum";
      // readinggroupnum and itemtypenum are the two IsPrimary columns, so each pair of values such
      // as 3 and 17 identifies one row.
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;
      columns[1] = new ColumnDefinition("itemtypenum",DataType.Integer); 
      columns[1].Property = "_itemtypenum";
      columns[1].IsPrimary = true;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("primaryagnum",DataType.Integer); 
      columns[2].Property = "_primaryagnum";
      // primaryagnum and secondaryagnum are plain values outside the key and outside any index.
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3] = new ColumnDefinition("secondaryagnum",DataType.Integer); 
      columns[3].Property = "_secondaryagnum";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;

      IndexDefinition[] indexes = new IndexDefinition[1];
      // The index covers both key columns, and IsUnique is not set on it.
      indexes[0] = new IndexDefinition("rgdoctypes1", new ColumnDefinition[]{columns[0],columns[1]}, DbSpace.HSIQUEUE);

      // Placed in DbSpace.HSIQUEUE, the same space as rgdelinqnotif.
      return new TableDefinition("rgdoctypes", columns, indexes, DbSpace.HSIQUEUE, typeof(rgdoctypes), "dranerel");
    }

  }

}
