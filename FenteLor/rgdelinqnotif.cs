/*
 * Maps one row of the rgdelinqnotif table onto an object with six columns, keyed by rgnotifnum. A
 * static table definition, built once by initTableDef, supplies the column types, indexes and
 * storage space. The nested Columns descriptors are created against that definition, and
 * InitializeColumns binds each private field to its descriptor by reference. Property setters pass
 * every change through setFieldIfDifferent together with the matching ColumnNames constant.
 * SetMaxnumKey fills rgnotifnum from KeyGenerator, but only while it is still zero.
 */
using System;
using System.Linq;
using Meldanix.Data;


namespace FenteLor {
  [Serializable()]
  public sealed class rgdelinqnotif : DataObject {

    /// <summary>
    /// Typed column descriptors built from _tableDef; reading any of them first runs this class's
    /// static initializer, so the table definition exists before the descriptors are created.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn RGNOTIFNUM = DatabaseColumn.Create<IntegerColumn>( "rgnotifnum", _tableDef );
      public static readonly IntegerColumn READINGGROUPNUM = DatabaseColumn.Create<IntegerColumn>( "readinggroupnum", _tableDef );
      public static readonly IntegerColumn DAYSDELINQUENT = DatabaseColumn.Create<IntegerColumn>( "daysdelinquent", _tableDef );
      public static readonly CharColumn ADDITIONALTEXT = DatabaseColumn.Create<CharColumn>( "additionaltext", _tableDef );
      public static readonly IntegerColumn VBSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>( "vbscriptnum", _tableDef );
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
      /// <summary>
      /// Groups all six descriptors in the same order that the map action in InitializeColumns
      /// binds the fields.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create( RGNOTIFNUM, READINGGROUPNUM, DAYSDELINQUENT, ADDITIONALTEXT, VBSCRIPTNUM, FLAGS );
    }

    /// <summary>
    /// These names are handed to setFieldIfDifferent by the setters; each must stay identical to
    /// the name written separately for the same column in Columns and in initTableDef.
    /// </summary>
    public static class ColumnNames
    {
            public const string RGNOTIFNUM = "rgnotifnum";
            public const string READINGGROUPNUM = "readinggroupnum";
            public const string DAYSDELINQUENT = "daysdelinquent";
            public const string ADDITIONALTEXT = "additionaltext";
            public const string VBSCRIPTNUM = "vbscriptnum";
            public const string FLAGS = "flags";
    }

    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Numeric fields start at 0; for _rgnotifnum, 0 is the value SetMaxnumKey treats as having no
    /// key yet.
    /// </summary>
    private long _rgnotifnum, _readinggroupnum, _daysdelinquent, _vbscriptnum, _flags;
    /// <summary>
    /// Starts at the shared Common.Default string constant rather than at the C# default for a
    /// string field.
    /// </summary>
    private string _additionaltext = Common.Default.ONBASE_DEFAULT_STRING;
    private static string _tableName;

    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    public long rgnotifnum
    {
      get{ return _rgnotifnum;}

      set
      {
        // Passes the field by reference along with its column name, so the base class receives
        // both the field and the column it belongs to; the setter makes no assignment of its own.
        this.setFieldIfDifferent<long>(ref _rgnotifnum, value, ColumnNames.RGNOTIFNUM);
      }
    }
    public long readinggroupnum
    {
      get{ return _readinggroupnum;}

      set
      {
        this.setFieldIfDifferent<long>(ref _readinggroupnum, value, ColumnNames.READINGGROUPNUM);
      }
    }
    public long daysdelinquent
    {
      get{ return _daysdelinquent;}

      set
      {
        this.setFieldIfDifferent<long>(ref _daysdelinquent, value, ColumnNames.DAYSDELINQUENT);
      }
    }
    public string additionaltext
    {
      get{ return _additionaltext;}

      set
      {
        this.setFieldIfDifferent<string>(ref _additionaltext, value, ColumnNames.ADDITIONALTEXT);
      }
    }
    public long vbscriptnum
    {
      get{ return _vbscriptnum;}

      set
      {
        this.setFieldIfDifferent<long>(ref _vbscriptnum, value, ColumnNames.VBSCRIPTNUM);
      }
    }
    public long flags
    {
      get{ return _flags;}

      set
      {
        this.setFieldIfDifferent<long>(ref _flags, value, ColumnNames.FLAGS);
      }
    }

    /// <summary>
    /// Computed on first read and then cached; typeof(rgdelinqnotif).Name gives "rgdelinqnotif",
    /// the same text that initTableDef passes as the table name.
    /// </summary>
    public static string TableName
    {
        get
        {
          if( _tableName == null )
          {
            _tableName = typeof(rgdelinqnotif).Name;
          }
          return _tableName;
        }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each field is passed by reference, so the mapper reaches the fields directly, without
      // going through the property setters or setFieldIfDifferent.
      builder.SetMapAction(objectMapper => {
        objectMapper.MapColumn( ref _rgnotifnum, Columns.RGNOTIFNUM );
        objectMapper.MapColumn( ref _readinggroupnum, Columns.READINGGROUPNUM );
        objectMapper.MapColumn( ref _daysdelinquent, Columns.DAYSDELINQUENT );
        objectMapper.MapColumn( ref _additionaltext, Columns.ADDITIONALTEXT );
        objectMapper.MapColumn( ref _vbscriptnum, Columns.VBSCRIPTNUM );
        objectMapper.MapColumn( ref _flags, Columns.FLAGS );
      } );
    }

    /// <summary>
    /// Keeps any key already present. A new object with rgnotifnum 0 gets a key from
    /// GenerateLegacyKey for the given data source, while one set to 42 stays 42. A second call
    /// after a key has been assigned does nothing.
    /// </summary>
    public override void SetMaxnumKey( string dataSourceName )
    {
          // MaxNum 'rgnotifnum' generated the maxnum key for file 'RGDELINQNOTIF', table 'rgdelinqnotif', key columns 'rgnotifnum'.
          if (rgnotifnum == (long)0) 
          {
              rgnotifnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.RGNotifNum );
          }
    }
    public override bool UseNonStandardKeyGeneration
    {
        get
        {
          return false;
        }
    }
    public rgdelinqnotif()
    {
    }
    /// <summary>
    /// Each Property string names the private field behind its column, so renaming a field means
    /// changing its string here as well.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      //use this to initialize the table def. This way we can use it both to initialize the static object and to serialize the object when it's called from .net framework
  
      ColumnDefinition[] columns = new ColumnDefinition[6];
      columns[0] = new ColumnDefinition("rgnotifnum",DataType.Integer); 
      columns[0].Property = "_rgnotifnum";
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      // This is the only column with a nonzero MaxNumKey, which matches rgnotifnum being the one
      // column that SetMaxnumKey generates.
      columns[0].MaxNumKey = 297;
      columns[1] = new ColumnDefinition("readinggroupnum",DataType.Integer); 
      columns[1].Property = "_readinggroupnum";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("daysdelinquent",DataType.Integer); 
      columns[2].Property = "_daysdelinquent";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      // Fixed-width character column of length 255, backing the string field _additionaltext.
      columns[3] = new ColumnDefinition("additionaltext",DataType.FIXED,255L); 
      columns[3].Property = "_additionaltext";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      columns[4] = new ColumnDefinition("vbscriptnum",DataType.Integer); 
      columns[4].Property = "_vbscriptnum";
      columns[4].IsPrimary = false;
      columns[4].IsIdentity = false;
      columns[4].MaxNumKey = 0;
      columns[5] = new ColumnDefinition("flags",DataType.Integer); 
      columns[5].Property = "_flags";
      columns[5].IsPrimary = false;
      columns[5].IsIdentity = false;
      columns[5].MaxNumKey = 0;

      IndexDefinition[] indexes = new IndexDefinition[2];
      // The key index rgdelinqnotif1 is marked unique, while rgdelinqnotif2 indexes
      // readinggroupnum and is not marked unique here.
      indexes[0] = new IndexDefinition("rgdelinqnotif1", new ColumnDefinition[]{columns[0]}, DbSpace.HSIQUEUE);
      indexes[0].IsUnique = true;
      indexes[1] = new IndexDefinition("rgdelinqnotif2", new ColumnDefinition[]{columns[1]}, DbSpace.HSIQUEUE);

      return new TableDefinition("rgdelinqnotif", columns, indexes, DbSpace.HSIQUEUE, typeof(rgdelinqnotif), "dranerel");
    }

  }

}
