/*
 * Maps a table of two integer columns, parsefilenum and processingflag, onto a DataObject for the
 * Meldanix.Data layer. A static table definition, built when the type is first initialised, holds
 * the column and index metadata. The Columns class creates typed column handles against that
 * definition. InitializeColumns binds those handles to the backing fields, and the property
 * setters write through setFieldIfDifferent.
 */
using System;



using Meldanix.Data;


namespace FenteLor
{
  [Serializable]
  public sealed class keyupdprocessingext
      : DataObject
  {
    private long _parsefilenum;
    private long _processingflag;

    protected internal override TableDefinition GetTableDefinition() => _tableDef;

    public static class Columns
    {
      public static readonly IntegerColumn PARSEFILENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARSEFILENUM, _tableDef);
      public static readonly IntegerColumn PROCESSINGFLAG = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.PROCESSINGFLAG, _tableDef);

      public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {
                PARSEFILENUM,
                PROCESSINGFLAG
              });
    }
  
    public static class ColumnNames
    {
      public const string PARSEFILENUM = "parsefilenum";
      public const string PROCESSINGFLAG = "processingflag";
    }

    public  long parsefilenum
    {
      get 
      {
        return _parsefilenum;
      }
      set
      {  
          setFieldIfDifferent<long>(ref _parsefilenum, value, nameof(parsefilenum));
      }
    }

    public  long processingflag
    {
      get 
      {
        return _processingflag;
      }
      set
      {  
          setFieldIfDifferent<long>(ref _processingflag, value, nameof(processingflag));
      }
    }

    private static string _tableName = null;
    public static string TableName 
    { 
        get
        {
              if (_tableName == null)
              {
                  // The name is computed on first read and cached; it matches the
                  // "keyupdprocessingext" name given to the TableDefinition.
                  _tableName = typeof(keyupdprocessingext).Name;
              }

              return _tableName;
        }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
         // Each backing field is passed by ref, and the Property strings in initTableDef name
         // these same two fields.
         objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
         objectMapper.MapColumn(ref _processingflag, Columns.PROCESSINGFLAG);
      });
    }

    /// <summary>
    /// The body is empty; every column has MaxNumKey 0 and none is primary or identity.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {    
    
    }
    
    public override bool UseNonStandardKeyGeneration
    {
        get { return false; }
    }
        

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    internal static TableDefinition initTableDef()
    {
      // The column order matters, because the index below picks its column by position.
      ColumnDefinition[] cols = new ColumnDefinition[]
      {
        new ColumnDefinition("parsefilenum", DataType.Integer) {Property="_parsefilenum",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
        new ColumnDefinition("processingflag", DataType.Integer) {Property="_processingflag",IsPrimary=false,IsIdentity=false,MaxNumKey=0}
      };

      IndexDefinition[] indexes = new IndexDefinition[] 
      {
        new IndexDefinition("keyupdprocessingext1", new ColumnDefinition[1]{cols[0]}, DbSpace.Data)
      };

      return new TableDefinition("keyupdprocessingext", cols, indexes, DbSpace.Data,typeof(keyupdprocessingext), "dranerel");
    }

    }

}
